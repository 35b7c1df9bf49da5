/*
 * Holds game-wide settings, the chosen game name and the wheel touch sounds, reached through a
 * static Instance.
 */
using UnityEngine;

public class GameBehaviour : MonoBehaviour {
	/// <summary>
	/// Every name except DalraRix has the same value as Toms4x4, so a check against any of them
	/// also matches Toms4x4.
	/// </summary>
	public enum enumGameName { Toms4x4, DalraRix, Lanrora = Toms4x4, O3d_Min = Toms4x4, Racer = Toms4x4, BullDozerRacing = Toms4x4, Skribble = Toms4x4, mainGameName = Toms4x4, JumpDrive = Toms4x4 };
	public enumGameName gameName = enumGameName.DalraRix;
	
	static GameObject ThisGameObject; //make sure to define this in awake
	
	//Variable for wheel touch sound.
		public AudioClip WheelTouchSoundGround;
		public AudioClip WheelTouchSoundMetal;
		public AudioClip WheelTouchSoundWood;
		public AudioClip WheelTouchSoundWater;

	
	private static GameBehaviour instance;//Reference to singleton instance
	public static GameBehaviour Instance
	{
		get
		{
			if(instance == null)
			{
				// Works only after Awake has set ThisGameObject. The component is then looked up
				// once and cached.
				instance = ThisGameObject.GetComponent<GameBehaviour>();
			}
		return instance;
		}
	}
	
	void Awake()
	{
		ThisGameObject = gameObject;
	}
	
}
