// Adds the developer tools to a level when the player runs with --debug, as they sit in the editor's
// scenes: a row of blocks whose transforms SaveRestoreTransforms logs and restores (its saved layout
// "Tower"), a crate to drag with the mouse (DragTransform), the roads whose side objects
// AssignMaterials dresses and RandomiseTerrain roughens, the terrain deformation test (off until
// enabled), and a block (MoveObject) and a cube (AdjustCube) that holding U raises.
using UnityEngine;

public static partial class Scenes
{
    public static readonly string[] SideObjects =
    {
        "RoadSideRigt1", "RoadSideLeft1", "RoadDirt1", "RoadTarDual1", "rocks", "rocksRight", "rocksRightBig",
        "BushLeft1", "BushLeft2", "BushLeft3", "BushLeft4", "BushLeft5", "BushLeft6",
        "BushRight1", "BushRight2", "BushRight3", "BushRight4", "BushRight5", "BushRight6",
        "TreesLeft1", "TreesLeft2", "TreesLeft3", "TreesLeft4", "TreesLeft5"
    };

    static void AddDeveloperTools()
    {
        GameObject tools = Obj("DeveloperTools");
        Transform blocks = Obj("Blocks", tools.transform, typeof(SaveRestoreTransforms)).transform;
        for (int i = 0; i < 3; i++) Obj("Block" + i, blocks).transform.position = new Vector3(i * 2f, 0f, 10f);
        SaveRestoreTransforms layouts = blocks.GetComponent<SaveRestoreTransforms>();
        layouts.TransformNames.Add("Tower");   // a layout saved from LogTransforms: the blocks stacked, the top one turned
        layouts.Transforms.Add("Block0;0;0,0,10;0,0,0,1;\r\nBlock1;0;0,1,10;0,0,0,1;\r\nBlock2;0;0,2,10;0,0.3826834,0,0.9238795;\r\n");
        layouts.TransformToRestore = "Tower";
        Fill(layouts);

        GameObject crate = Obj("Crate", tools.transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(DragTransform));
        crate.transform.position = new Vector3(0f, 1f, 15f);

        foreach (string road in new[] { "RoadTar1", "RoadDirtTrack1" })
        {
            Transform side = Obj("Side Objects", Obj(road, tools.transform).transform).transform;
            foreach (string name in SideObjects)
                Obj(name, side, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>().sharedMesh.vertices =
                    new[] { new Vector3(-8f, 0f, 0f), new Vector3(-5f, 0f, 0f), new Vector3(5f, 0f, 0f), new Vector3(8f, 0f, 0f) };
        }
        Fill(Add<AssignMaterials>(tools));
        Add<RandomiseTerrain>(GameObject.Find("DeveloperTools/RoadDirtTrack1/Side Objects/RoadDirt1"));
        Add<TerrainDeformationTest>(tools).enabled = false;
        Obj("MovingBlock", tools.transform, typeof(MeshRenderer), typeof(MoveObject));
        Obj("AdjustedCube", tools.transform, typeof(MeshRenderer), typeof(AdjustCube));
    }
}
