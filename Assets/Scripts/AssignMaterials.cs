/*
 * Reskins a fixed set of road pieces in the scene for one of four terrain looks when ShouldAssign
 * is ticked, in the editor as well as in play mode. Update treats ShouldAssign as a one-shot
 * trigger. It looks up to three road roots by name and marks their descendants static. It then
 * picks one material per category (road side, dirt road, trees, rocks) from the terrain flags,
 * optionally roughens the dirt-track meshes, and writes the chosen materials onto each named child
 * renderer. SetStatic and RandomiseMesh are helpers called only from that pass.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class AssignMaterials : MonoBehaviour
{
	/// <summary>
	/// When true, the pass raises vertices of the dirt track's two side meshes and its dirt strip
	/// at random before materials are assigned.
	/// </summary>
	public bool RandomizeMeshes = false;
	/// <summary>
	/// One-shot trigger: Update clears it before doing the work, so ticking it in the inspector
	/// runs the pass once.
	/// </summary>
	public bool ShouldAssign = false;
	
	/// <summary>
	/// Terrain flags. More than one may be ticked; the last one checked in Update wins, in the
	/// order Snow, Grass, Dirt, Dessert.
	/// </summary>
	public bool Snow = false;
	public bool Grass = false;
	public bool Dirt = false;
	public bool Dessert = false;
	
	/// <summary>
	/// Four material sets, one per terrain flag; a set's fields are read only when its matching
	/// flag selects them.
	/// </summary>
	public Material RoadSideSnow;
	public Material RoadSideGrass;
	public Material RoadSideDirt;
	public Material RoadSideDessert;
	
	public Material DirtRoadSnow;
	public Material DirtRoadGrass;
	public Material DirtRoadDirt;
	public Material DirtRoadDessert;
	
	public Material TreesSnow;
	public Material TreesGrass;
	public Material TreesDirt;
	public Material TreesDessert;
	
	public Material RocksSnow;
	public Material RocksGrass;
	public Material RocksDirt;
	public Material RocksDessert;
	
	/// <summary>
	/// Because of ExecuteInEditMode, Update also runs in the editor, so the pass can be applied to
	/// a scene without entering play mode.
	/// </summary>
	void Update()
	{
		if (ShouldAssign)
		{
			// Cleared first, so the next Update does nothing until the box is ticked again.
			ShouldAssign = false;
			//get the parent objects to assign materials to
			GameObject RoadTar1Object = GameObject.Find("RoadTar1");
			Transform RoadSideRight1 		= null;
			Transform RoadSideLeft1 		= null;
			Transform BushLeft1 			= null;
			Transform BushLeft2 			= null;
			Transform BushLeft3 			= null;
			Transform BushLeft4 			= null;
			Transform BushLeft5 			= null;
			Transform BushLeft6 			= null;
			Transform BushRight1 			= null;
			Transform BushRight2 			= null;
			Transform BushRight3 			= null;
			Transform BushRight4 			= null;
			Transform BushRight5 			= null;
			Transform BushRight6 			= null;
			Transform rocks 				= null;
			Transform rocksRight 			= null;
			Transform rocksRightBig 		= null;
			Transform TreesLeft1 			= null;
			Transform TreesLeft2 			= null;
			Transform TreesLeft3 			= null;
			Transform TreesLeft4 			= null;
			Transform TreesLeft5 			= null;
						
			if (RoadTar1Object)
			{
				// Only the children and deeper descendants become static; the root object itself
				// is not changed.
				SetStatic(RoadTar1Object.transform);
				RoadSideRight1 	= RoadTar1Object.transform.Find("Side Objects/RoadSideRigt1");
				RoadSideLeft1 	= RoadTar1Object.transform.Find("Side Objects/RoadSideLeft1");
				BushLeft1 		= RoadTar1Object.transform.Find("Side Objects/BushLeft1");
				BushLeft2 		= RoadTar1Object.transform.Find("Side Objects/BushLeft2");
				BushLeft3 		= RoadTar1Object.transform.Find("Side Objects/BushLeft3");
				BushLeft4 		= RoadTar1Object.transform.Find("Side Objects/BushLeft4");
				BushLeft5 		= RoadTar1Object.transform.Find("Side Objects/BushLeft5");
				BushLeft6 		= RoadTar1Object.transform.Find("Side Objects/BushLeft6");
				BushRight1 		= RoadTar1Object.transform.Find("Side Objects/BushRight1");
				BushRight2 		= RoadTar1Object.transform.Find("Side Objects/BushRight2");
				BushRight3 		= RoadTar1Object.transform.Find("Side Objects/BushRight3");
				BushRight4 		= RoadTar1Object.transform.Find("Side Objects/BushRight4");
				BushRight5 		= RoadTar1Object.transform.Find("Side Objects/BushRight5");
				BushRight6 		= RoadTar1Object.transform.Find("Side Objects/BushRight6");
				rocks 			= RoadTar1Object.transform.Find("Side Objects/rocks");
				rocksRight 		= RoadTar1Object.transform.Find("Side Objects/rocksRight");
				rocksRightBig 	= RoadTar1Object.transform.Find("Side Objects/rocksRightBig");
				TreesLeft1 		= RoadTar1Object.transform.Find("Side Objects/TreesLeft1");
				TreesLeft2 		= RoadTar1Object.transform.Find("Side Objects/TreesLeft2");
				TreesLeft3 		= RoadTar1Object.transform.Find("Side Objects/TreesLeft3");
				TreesLeft4 		= RoadTar1Object.transform.Find("Side Objects/TreesLeft4");
				TreesLeft5 		= RoadTar1Object.transform.Find("Side Objects/TreesLeft5");
			}
			
			// RoadBelowBridge1 is optional in the same way, and only its two road-side pieces are
			// reskinned.
			GameObject RoadBelowBridge1Object = GameObject.Find("RoadBelowBridge1");
			Transform RoadBelowBridge1RoadSideRight1 		= null;
			Transform RoadBelowBridge1RoadSideLeft1 		= null;
			if (RoadBelowBridge1Object)
			{
				SetStatic(RoadBelowBridge1Object.transform);
				RoadBelowBridge1RoadSideRight1 	= RoadBelowBridge1Object.transform.Find("Side Objects/RoadSideRigt1");
				RoadBelowBridge1RoadSideLeft1 	= RoadBelowBridge1Object.transform.Find("Side Objects/RoadSideLeft1");
			}
			
			// Unlike the two roads above, RoadDirtTrack1 is looked up without a presence check,
			// and the statements below dereference it directly.
			GameObject RoadDirtTrack1Object = GameObject.Find("RoadDirtTrack1");
			SetStatic(RoadDirtTrack1Object.transform);
			Transform RoadDirtTrack1RoadSideRight1 		= RoadDirtTrack1Object.transform.Find("Side Objects/RoadSideRigt1");
			Transform RoadDirtTrack1RoadSideLeft1 		= RoadDirtTrack1Object.transform.Find("Side Objects/RoadSideLeft1");
			Transform RoadDirtTrack1RoadDirt1			= RoadDirtTrack1Object.transform.Find("Side Objects/RoadDirt1");
			Transform RoadDirtTrack1BushLeft1 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushLeft1");
			Transform RoadDirtTrack1BushLeft2 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushLeft2");
			Transform RoadDirtTrack1BushLeft3 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushLeft3");
			Transform RoadDirtTrack1BushLeft4 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushLeft4");
			Transform RoadDirtTrack1BushLeft5 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushLeft5");
			Transform RoadDirtTrack1BushLeft6 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushLeft6");
			Transform RoadDirtTrack1BushRight1 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushRight1");
			Transform RoadDirtTrack1BushRight2 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushRight2");
			Transform RoadDirtTrack1BushRight3 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushRight3");
			Transform RoadDirtTrack1BushRight4 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushRight4");
			Transform RoadDirtTrack1BushRight5 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushRight5");
			Transform RoadDirtTrack1BushRight6 			= RoadDirtTrack1Object.transform.Find("Side Objects/BushRight6");
			Transform RoadDirtTrack1rocks 				= RoadDirtTrack1Object.transform.Find("Side Objects/rocks");
			Transform RoadDirtTrack1rocksRight 			= RoadDirtTrack1Object.transform.Find("Side Objects/rocksRight");
			Transform RoadDirtTrack1rocksRightBig 		= RoadDirtTrack1Object.transform.Find("Side Objects/rocksRightBig");
			Transform RoadDirtTrack1TreesLeft1 			= RoadDirtTrack1Object.transform.Find("Side Objects/TreesLeft1");
			Transform RoadDirtTrack1TreesLeft2 			= RoadDirtTrack1Object.transform.Find("Side Objects/TreesLeft2");
			Transform RoadDirtTrack1TreesLeft3 			= RoadDirtTrack1Object.transform.Find("Side Objects/TreesLeft3");
			Transform RoadDirtTrack1TreesLeft4 			= RoadDirtTrack1Object.transform.Find("Side Objects/TreesLeft4");
			Transform RoadDirtTrack1TreesLeft5 			= RoadDirtTrack1Object.transform.Find("Side Objects/TreesLeft5");
			
			// These stay null when no terrain flag is ticked, and those nulls are then written to
			// every renderer below.
			Material newRoadSide = null;
			Material newRoadDirt = null;
			Material newTrees = null;
			Material newRocks = null;
			
			// The four checks are independent ifs, not else-ifs, so with Snow and Dirt both ticked
			// the Dirt set overwrites the Snow set.
			if(Snow)
			{
				newRoadSide = RoadSideSnow;
				newRoadDirt = DirtRoadSnow;
				newTrees = TreesSnow;
				newRocks = RocksSnow;
			}			
			if(Grass)
			{
				newRoadSide = RoadSideGrass;
				newRoadDirt = DirtRoadGrass;
				newTrees = TreesGrass;
				newRocks = RocksGrass;
			}
			if(Dirt)
			{
				newRoadSide = RoadSideDirt;
				newRoadDirt = DirtRoadDirt;
				newTrees = TreesDirt;
				newRocks = RocksDirt;
			}
			if(Dessert)
			{
				newRoadSide = RoadSideDessert;
				newRoadDirt = DirtRoadDessert;
				newTrees = TreesDessert;
				newRocks = RocksDessert;
			}
			// Meshes are roughened before materials are assigned. Each piece gets its own
			// multiplier, and only the dirt strip gets a collider built from its new shape.
			if(RandomizeMeshes == true)
			{
				RandomiseMesh(RoadDirtTrack1RoadSideRight1.gameObject,0.5f,false);
				RandomiseMesh(RoadDirtTrack1RoadSideLeft1.gameObject,1.0f,false);
				RandomiseMesh(RoadDirtTrack1RoadDirt1.gameObject,0.2f,true);
			}
			if(RoadTar1Object)
			{
				// RoadTarDual1 gets a MeshCollider only when it has none, so repeated passes do
				// not stack colliders.
				Transform RoadTarDual1 			= RoadTar1Object.transform.Find("Side Objects/RoadTarDual1");
				if(!RoadTarDual1.GetComponent<MeshCollider>())
					RoadTarDual1.gameObject.AddComponent<MeshCollider>();
			}
			
			//assign all the newly defined materials to the objects
			if(RoadTar1Object)
			{
				// Road sides take the road-side material, bushes and trees share the trees
				// material, and the three rock groups take the rocks material.
				RoadSideRight1.renderer.material 				= newRoadSide;
				RoadSideLeft1.renderer.material 				= newRoadSide;
				BushLeft1.renderer.material 					= newTrees;
				BushLeft2.renderer.material 					= newTrees;
				BushLeft3.renderer.material 					= newTrees;
				BushLeft4.renderer.material 					= newTrees;
				BushLeft5.renderer.material 					= newTrees;
				BushLeft6.renderer.material 					= newTrees;
				BushRight1.renderer.material 					= newTrees;
				BushRight2.renderer.material 					= newTrees;
				BushRight3.renderer.material 					= newTrees;
				BushRight4.renderer.material 					= newTrees;
				BushRight5.renderer.material 					= newTrees;
				BushRight6.renderer.material 					= newTrees;
				rocks.renderer.material 						= newRocks;
				rocksRight.renderer.material 					= newRocks;
				rocksRightBig.renderer.material 				= newRocks;
				TreesLeft1.renderer.material 					= newTrees;
				TreesLeft2.renderer.material 					= newTrees;
				TreesLeft3.renderer.material 					= newTrees;
				TreesLeft4.renderer.material 					= newTrees;
				TreesLeft5.renderer.material 					= newTrees;
			}
			
			if(RoadBelowBridge1Object)
			{	
				RoadBelowBridge1RoadSideRight1.renderer.material 				= newRoadSide;
				RoadBelowBridge1RoadSideLeft1.renderer.material 				= newRoadSide;
			}
			
			// The dirt track follows the same mapping as RoadTar1, plus the dirt-road material on
			// its RoadDirt1 strip.
			RoadDirtTrack1RoadSideRight1.renderer.material 				= newRoadSide;
			RoadDirtTrack1RoadSideLeft1.renderer.material 				= newRoadSide;
			RoadDirtTrack1RoadDirt1.renderer.material 					= newRoadDirt;
			RoadDirtTrack1RoadDirt1.renderer.material 					= newRoadDirt;
			RoadDirtTrack1BushLeft1.renderer.material 					= newTrees;
			RoadDirtTrack1BushLeft2.renderer.material 					= newTrees;
			RoadDirtTrack1BushLeft3.renderer.material 					= newTrees;
			RoadDirtTrack1BushLeft4.renderer.material 					= newTrees;
			RoadDirtTrack1BushLeft5.renderer.material 					= newTrees;
			RoadDirtTrack1BushLeft6.renderer.material 					= newTrees;
			RoadDirtTrack1BushRight1.renderer.material 					= newTrees;
			RoadDirtTrack1BushRight2.renderer.material 					= newTrees;
			RoadDirtTrack1BushRight3.renderer.material 					= newTrees;
			RoadDirtTrack1BushRight4.renderer.material 					= newTrees;
			RoadDirtTrack1BushRight5.renderer.material 					= newTrees;
			RoadDirtTrack1BushRight6.renderer.material 					= newTrees;
			RoadDirtTrack1rocks.renderer.material 						= newRocks;
			RoadDirtTrack1rocksRight.renderer.material 					= newRocks;
			RoadDirtTrack1rocksRightBig.renderer.material 				= newRocks;
			RoadDirtTrack1TreesLeft1.renderer.material 					= newTrees;
			RoadDirtTrack1TreesLeft2.renderer.material 					= newTrees;
			RoadDirtTrack1TreesLeft3.renderer.material 					= newTrees;
			RoadDirtTrack1TreesLeft4.renderer.material 					= newTrees;
			RoadDirtTrack1TreesLeft5.renderer.material 					= newTrees;
		}
	}
	
	/// <summary>
	/// Walks the hierarchy depth first: foreach over a Transform yields its direct children, and
	/// each child is marked static before the walk recurses into it.
	/// </summary>
	void SetStatic(Transform Parent)
	{
		foreach(Transform trans in Parent)
		{
			trans.gameObject.isStatic = true;
			SetStatic(trans);
		}
	}
	
	/// <summary>
	/// Raises each vertex by a random amount that grows with its distance from local x = 0. The
	/// factor is (|x| - 4) / 4 * Multiplier, clamped to 0..10, and y gains Random.Range(0, factor).
	/// </summary>
	void RandomiseMesh(GameObject SourceMesh,float Multiplier,bool AddCollider)
	{
		// This edits sharedMesh, so every object using the same mesh sees the change. Running the
		// pass again raises vertices further from their already raised heights.
		Mesh mesh = SourceMesh.GetComponent<MeshFilter>().sharedMesh;
    	Vector3[] vertices = mesh.vertices;
		
        // creates an offset at random
		for (int i=0; i < vertices.Length; i++)
		{
			// Example: x = 12 with Multiplier 0.5 gives (12 - 4) / 4 * 0.5 = 1, so y rises by up
			// to 1. Any vertex with |x| <= 4 gets 0 and stays where it is.
			float CalculatedMultiplier = Mathf.Abs(vertices[i].x) - 4f;
			CalculatedMultiplier /= 4f;
			CalculatedMultiplier *= Multiplier;
			
			// The clamp keeps the offset between 0 and 10, however far out the vertex is or
			// however large Multiplier is.
			if(CalculatedMultiplier > 10)
				CalculatedMultiplier = 10f;
			if(CalculatedMultiplier < 0)
				CalculatedMultiplier = 0f;
			
			vertices[i].y += Random.Range(0f,CalculatedMultiplier);
		}
        // assigns new offseted vertices to mesh
        mesh.vertices = vertices;
		// The collider is added after the vertices are written back, so it takes the roughened
		// shape; an existing collider is left as it is.
		if(AddCollider && !SourceMesh.GetComponent<MeshCollider>())
		{
			SourceMesh.AddComponent<MeshCollider>();
		}
	}
}
