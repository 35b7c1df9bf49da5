/*
 * Prepares a level: it resets the coin count, picks the test spawn point when setting "Alternative
 * Spawn Posistion" is "yes", spawns the vehicle there, records the level as last played and hands
 * the vehicle to the camera, HUD and end trigger.
 */
using UnityEngine;

public class LevelGameEngine : MonoBehaviour
{
		public bool SkipSplineAndStartGame;
		public Material RoadSideSnow;
		private Transform SpawnPos;
		void Start ()
		{
				Levels.CurrentLevel.Coins = 0;

				if (GameEngine.GetSettingBlock ("Alternative Spawn Posistion") == "yes")
						SpawnPos = GameObject.Find ("Terrain/SpawnPosTest").transform;
				else
						SpawnPos = GameObject.Find ("Terrain/SpawnPos").transform;
				// Assigned before InstantiateVehicle, in the same order LevelBehavior.Start uses.
				Vehicles.VehicleTransform = SpawnPos;
				Vehicles.InstantiateVehicle ();
				Levels.LastLevelPlayed = Levels.CurrentLevel.LevelName;
				SmoothFollow.Car = Vehicles.CurrentVehicleGO.rigidbody;
				SmoothFollow.target = Vehicles.CurrentVehicleGO.transform.Find ("CameraTarget");
				SmoothFollow.ShouldFollow = true;
				Hud.Car = Vehicles.CurrentVehicleGO;
				EndCollider.Car = Vehicles.CurrentVehicleGO;
		}
}
