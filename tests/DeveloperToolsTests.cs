/*
 * Runs the developer tools that Level 1 holds in debug mode, flipping their boolean fields with
 * "set path component field value" commands and sending mouse messages. It then checks the blocks'
 * saved transforms, the dragged crate, the roads' dressing and the terrain's deformation.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// The developer tools (job 19) in Level 1 as `--debug` builds it, under DeveloperTools.
public class DeveloperToolsTests : EngineTest
{
    [Fact]
    public void SaveRestoreTransformsLogsAndRestoresTheBlocks()
    {
        StartLevelOne(debugMode: true);
        Transform block = GameObject.Find("DeveloperTools/Blocks/Block0").transform;
        Do("set DeveloperTools/Blocks SaveRestoreTransforms LogTransforms true", "step");
        // Each block is logged as name;instance id;position;rotation quaternion; with CRLF between
        // blocks. So Block0 at (0,0,10) with no rotation reads "0,0,10;0,0,0,1;", and Block1
        // follows it.
        Assert.True(Logged("Block0;" + block.gameObject.GetInstanceID() + ";0,0,10;0,0,0,1;\r\nBlock1;"));

        // Block2 must then sit at (0,2,10), turned 45 degrees about y; the two-decimal precision
        // allows for float rounding.
        Do("set DeveloperTools/Blocks SaveRestoreTransforms RestoreNow true", "wait 1");   // the scene's saved "Tower"
        Transform top = GameObject.Find("DeveloperTools/Blocks/Block2").transform;
        Assert.Equal(new Vector3(0f, 2f, 10f), top.position);
        Assert.Equal(45f, top.eulerAngles.y, 2);
    }

    [Fact]
    public void SaveRestoreTransformsWritesAndReadsPointDecimalsUnderACommaCulture()
    {
        StartLevelOne(debugMode: true);
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();   // as French writes numbers
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = "\u00A0";
        CultureInfo before = CultureInfo.CurrentCulture;
        // CurrentCulture is changed for this thread and put back in finally, so a failing assert
        // does not pass the comma culture on to the next test.
        CultureInfo.CurrentCulture = comma;
        try
        {
            GameObject.Find("DeveloperTools/Blocks/Block1").transform.position = new Vector3(2.5f, 0f, 10f);
            Do("set DeveloperTools/Blocks SaveRestoreTransforms LogTransforms true", "step");
            // Under the comma culture 2.5 must still be written with a point, since commas already
            // separate the coordinates. The restore that follows must read point decimals back.
            Assert.True(Logged(";2.5,0,10;0,0,0,1;"));
            Do("set DeveloperTools/Blocks SaveRestoreTransforms RestoreNow true", "wait 1");
            Assert.Equal(45f, GameObject.Find("DeveloperTools/Blocks/Block2").transform.eulerAngles.y, 2);
        }
        finally { CultureInfo.CurrentCulture = before; }
    }

    [Fact]
    public void DragTransformHighlightsTheCrateAndDragsItWithThePointer()
    {
        StartLevelOne(debugMode: true);
        GameObject crate = GameObject.Find("DeveloperTools/Crate");
        Do("send DeveloperTools/Crate OnMouseEnter");
        Assert.Equal(Color.blue, crate.renderer.material.color);
        Do("send DeveloperTools/Crate OnMouseExit");
        Assert.Equal(Color.white, crate.renderer.material.color);

        // The crate's screen point is taken before and after the drag. The pointer is pressed on
        // the crate, OnMouseDown starts the drag, and a 100-pixel move right over one step must
        // carry the crate those 100 pixels at the same depth. The final "mouse 0 0 0" lets go.
        Vector3 start = Camera.main.WorldToScreenPoint(crate.transform.position);
        Do("mouse " + start.x + " " + start.y + " 1", "send DeveloperTools/Crate OnMouseDown", "mouse " + (start.x + 100f) + " " + start.y + " 1", "step", "mouse 0 0 0");
        Vector3 end = Camera.main.WorldToScreenPoint(crate.transform.position);
        Assert.Equal(start.x + 100f, end.x, 2);
        Assert.Equal(start.z, end.z, 3);
    }

    [Fact]
    public void RoadsAreRoughenedAndDressedAndTheTerrainDeforms()
    {
        StartLevelOne(debugMode: true);
        GameObject dirt = GameObject.Find("DeveloperTools/RoadDirtTrack1/Side Objects/RoadDirt1");
        // InRange is inclusive, so the first vertex must lie between 0.0001 and 0.5: the dirt mesh
        // is raised off flat, but not far.
        Assert.InRange(dirt.GetComponent<MeshFilter>().sharedMesh.vertices[0].y, 0.0001f, 0.5f);
        Assert.NotNull(dirt.GetComponent<MeshCollider>());

        // With Snow, RandomizeMeshes and ShouldAssign set, one step must dress the road: snow tree
        // material on the bushes, static rocks and roughened side meshes. The first vertex's
        // height is kept to compare after the wait.
        Do("set DeveloperTools AssignMaterials Snow true", "set DeveloperTools AssignMaterials RandomizeMeshes true", "set DeveloperTools AssignMaterials ShouldAssign true", "step");
        Transform road = GameObject.Find("DeveloperTools/RoadDirtTrack1").transform;
        float roughened = road.Find("Side Objects/RoadSideRigt1").GetComponent<MeshFilter>().sharedMesh.vertices[0].y;
        Do("wait 1");   // assigned once, not again each frame
        Assert.Equal(roughened, road.Find("Side Objects/RoadSideRigt1").GetComponent<MeshFilter>().sharedMesh.vertices[0].y);
        Assert.Same(GameObject.Find("DeveloperTools").GetComponent<AssignMaterials>().TreesSnow, road.Find("Side Objects/BushLeft1").renderer.material);
        Assert.True(road.Find("Side Objects/rocks").gameObject.isStatic);
        // Assigning again with Grass must leave RoadTarDual1 with just one MeshCollider, so a
        // repeated assignment adds no second one.
        Do("set DeveloperTools AssignMaterials Grass true", "set DeveloperTools AssignMaterials ShouldAssign true", "step");
        Assert.Single(GameObject.Find("DeveloperTools/RoadTar1/Side Objects/RoadTarDual1").GetComponents<MeshCollider>());

        GameObject.Find("DeveloperTools").GetComponent<TerrainDeformationTest>().enabled = true;
        Do("step");
        TerrainData data = Terrain.activeTerrain.terrainData;
        // GetHeights takes x, y, width and height and returns [height, width], so reading eighth +
        // 1 samples makes index eighth valid. For a heightmap 513 samples wide, eighth is 64 and a
        // 65 by 65 block is read. The deformed corner must be non-zero near its origin, while the
        // sample exactly one eighth across stays at 0.
        int eighth = data.heightmapWidth / 8;
        float[,] heights = data.GetHeights(0, 0, eighth + 1, eighth + 1);
        Assert.NotEqual(0f, heights[0, 0] + heights[eighth - 1, eighth - 1]);
        Assert.Equal(0f, heights[eighth, eighth]);
    }
}
