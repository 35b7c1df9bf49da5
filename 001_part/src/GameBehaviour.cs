using UnityEngine;

public class GameBehaviour : MonoBehaviour {
	public enum enumGameName { Toms4x4, DalraRix };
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
