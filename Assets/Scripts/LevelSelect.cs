/*
 * A level button: it labels itself "Level " plus Levelname and, when pressed, stores that name and
 * routes it by game, to MenuDALRARIX for DalraRix or to a level index for Lanrora.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour
{
		public UILabel LevelNamelbl;
		public static string LevelToLoad;
		public UILabel Discriptionlbl;
		public string Discription;
	
		public string Levelname = "1";
		void Start ()
		{
				LevelNamelbl.text = "Level " + Levelname;
				Discriptionlbl.text = Discription;
		}
		void MyLevelSelectPressed ()
		{
				LevelToLoad = Levelname;
				if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix){
						MenuDALRARIX.LevelSelectValueChanged ();
				}
				if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.Lanrora) {
						// Levelname "3" gives index 2; a non-numeric name makes int.Parse throw.
						Levels.CurrentLevelIndex = int.Parse (Levelname) - 1;//if not DalraRix set the level select button pressed as current levelIndex.
						Menu.LevelButtonPressed ();
				}
		}
		
		void PromtBonusLevelActivation ()
		{
				Levels.Instance.DisplayYoutubeClientMessage ();
		}
}
