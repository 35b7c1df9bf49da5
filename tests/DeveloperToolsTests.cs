using UnityEngine;
using Xunit;

/// The editor-side tools, on objects as a level holds them.
public class DeveloperToolsTests : EngineTest
{
    [Fact]
    public void SaveRestoreTransformsLogsAndRestoresChildren()
    {
        var root = new GameObject("Blocks");
        var block = new GameObject("Block");
        block.transform.parent = root.transform;
        block.transform.position = new Vector3(1f, 2f, 3f);
        var tool = root.AddComponent<SaveRestoreTransforms>();
        var log = new System.Collections.Generic.List<string>();
        Debug.LogWritten += log.Add;
        tool.LogTransforms = true;
        EngineHost.Step();
        Debug.LogWritten -= log.Add;
        Assert.StartsWith("Block;" + block.GetInstanceID() + ";1,2,3;0,0,0,1;", log.Find(l => l.StartsWith("Block;")));

        tool.TransformNames = new System.Collections.Generic.List<string> { "Start" };
        tool.Transforms = new System.Collections.Generic.List<string> { "Block;0;5,0,0;0,0.7071068,0,0.7071068;\r\n" };
        tool.TransformToRestore = "Start";
        tool.RestoreNow = true;
        EngineHost.Advance(1f);
        Assert.Equal(new Vector3(5f, 0f, 0f), block.transform.position);
        Assert.Equal(90f, block.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void DragTransformHighlightsAndFollowsThePointer()
    {
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        var crate = new GameObject("Crate", typeof(MeshRenderer), typeof(BoxCollider), typeof(DragTransform));
        crate.transform.position = new Vector3(0f, 0f, 10f);
        EngineHost.Step();
        crate.SendMessage("OnMouseEnter");
        Assert.Equal(Color.blue, crate.renderer.material.color);
        crate.SendMessage("OnMouseExit");
        Assert.Equal(Color.white, crate.renderer.material.color);

        Input.mousePosition = camera.camera.WorldToScreenPoint(crate.transform.position);
        Input.SetMouseButton(0, true);
        crate.SendMessage("OnMouseDown");
        Input.mousePosition += new Vector3(100f, 0f, 0f);
        EngineHost.Step();
        Input.SetMouseButton(0, false);
        Assert.True(crate.transform.position.x > 0.5f);
        Assert.Equal(10f, crate.transform.position.z, 3);
    }

    [Fact]
    public void TerrainDeformationFillsAnEighthOfTheHeightmap()
    {
        var terrain = new GameObject("Terrain", typeof(Terrain)).GetComponent<Terrain>();
        new GameObject("Tools", typeof(TerrainDeformationTest));
        EngineHost.Step();
        float[,] heights = terrain.terrainData.GetHeights(0, 0, 33, 33);
        Assert.NotEqual(0f, heights[0, 0] + heights[3, 3]);
        Assert.Equal(0f, heights[4, 4]);
        Assert.Equal(0f, heights[32, 32]);
    }

    static GameObject Verge(string name, Transform parent)
    {
        var part = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
        part.transform.parent = parent;
        part.GetComponent<MeshFilter>().sharedMesh.vertices = new[] { new Vector3(-40f, 0f, 0f), new Vector3(2f, 0f, 0f) };
        return part;
    }

    [Fact]
    public void AssignMaterialsDressesTheRoadsSideObjects()
    {
        foreach (string road in new[] { "RoadTar1", "RoadDirtTrack1" })
        {
            var side = new GameObject("Side Objects");
            side.transform.parent = new GameObject(road).transform;
            foreach (string name in Scenes.SideObjects) Verge(name, side.transform);
        }
        var assign = new GameObject("Tools").AddComponent<AssignMaterials>();
        assign.TreesSnow = new Material((Shader)null) { name = "TreesSnow" };
        assign.Snow = assign.ShouldAssign = assign.RandomizeMeshes = true;
        EngineHost.Step();
        Transform dirtTrack = GameObject.Find("RoadDirtTrack1").transform;
        Assert.Same(assign.TreesSnow, dirtTrack.Find("Side Objects/BushLeft1").renderer.material);
        Assert.True(dirtTrack.Find("Side Objects/rocks").gameObject.isStatic);
        Assert.NotNull(dirtTrack.Find("Side Objects/RoadDirt1").GetComponent<MeshCollider>());
    }

    [Fact]
    public void RandomiseTerrainRaisesTheVergesOutsideTheRoad()
    {
        Random.seed = 7;
        GameObject road = Verge("RoadDirt1", null);
        road.AddComponent<RandomiseTerrain>();
        EngineHost.Step();
        Vector3[] vertices = road.GetComponent<MeshFilter>().sharedMesh.vertices;
        Assert.InRange(vertices[0].y, 0.0001f, 10f);
        Assert.InRange(vertices[1].y, -0.25f, 0f);
        Assert.NotNull(road.GetComponent<MeshCollider>());
    }
}
