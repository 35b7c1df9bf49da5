/*
 * Every frame, fills the active terrain's heightmap with random heights from 0 to 1, starting at
 * sample 0,0.
 */
using UnityEngine;

[System.Serializable]
public class TerrainDeformationTest : MonoBehaviour
{
	private Terrain terrain;
	public int resolution;
	public bool doAll;
	
	public TerrainDeformationTest()
	{
	resolution = 513;


	}
	
	public void Start ()
	{
		terrain= Terrain.activeTerrain;
	}
	
	public void Update ()
	{
		
	
		TerrainData data = terrain.terrainData;
		
	
		
		int width = data.heightmapWidth;
		
	
		int height = data.heightmapHeight;
		
	
		if (doAll==false) 
		{			
	// Unless doAll is set, only an eighth of each side is written: integer division turns 513
	// samples into 64, giving a 64 by 64 patch.
	width /= 8;	
	height /= 8;
		}
		
		float[,] array= new float[height,width];
		
		for (int i=0; i<height; i++)
		{
 			for (int j=0; j<width; j++)	
			{
  				array[i,j]=UnityEngine.Random.value;
			}
}

	data.SetHeights(0,0,array);
	
	}
}
