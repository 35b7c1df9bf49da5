// Stand-ins for UnityEngine.Terrain and TerrainData: the draw settings as plain values and a real
// heightmap of normalised heights.
namespace UnityEngine
{
    /// <summary>
    /// Terrain.activeTerrain returns the first enabled Terrain on an active game object, or null;
    /// TerrainData keeps a 33 by 33 height grid and clamps written heights to 0..1.
    /// </summary>
    public class Terrain : Behaviour
    {
        public TerrainData terrainData = new TerrainData();
        public float detailObjectDistance = 80f, detailObjectDensity = 1f, heightmapPixelError = 5f;
        public int heightmapMaximumLOD;
        public bool castShadows = true;

        public static Terrain activeTerrain
        {
            get
            {
                foreach (GameObject go in EngineHost.AllGameObjects())
                {
                    Terrain t = go.GetComponent<Terrain>();
                    if (t != null && go.activeInHierarchy && t.enabled) return t;
                }
                return null;
            }
        }
    }

    public class TerrainData : Object
    {
        float[,] heights = new float[33, 33];

        public int heightmapWidth { get { return heights.GetLength(1); } }
        public int heightmapHeight { get { return heights.GetLength(0); } }

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            var part = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) part[y, x] = heights[yBase + y, xBase + x];
            return part;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            for (int y = 0; y < values.GetLength(0) && yBase + y < heightmapHeight; y++)
                for (int x = 0; x < values.GetLength(1) && xBase + x < heightmapWidth; x++)
                    heights[yBase + y, xBase + x] = System.Math.Clamp(values[y, x], 0f, 1f);
        }
    }
}
