/*
 * Builds and saves the level list. Awake runs StartAfterGameEngineLoaded at once if GameEngine is
 * loaded, else on its GameEngineReady event. That reads the "Level Pack1" block from the
 * LevelPackSettings preference, splits it into lines, and AddLevels turns each comma-separated
 * line into a Level. Progress lives in PlayerPrefs keys built as "Level" plus name plus Active,
 * Star1, Star2 or Star3. Static helpers move from CurrentLevelIndex and step over a "Bonus" entry;
 * a Facebook post success unlocks the bonus level.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;
using System.Text.RegularExpressions;
public class Levels : MonoBehaviour
{
		/// <summary>
		/// Order matches the lines of the level block, so list indexes are the values kept in
		/// CurrentLevelIndex.
		/// </summary>
		public List<Level> LevelList = new List<Level> ();
		public static Level CurrentLevel;
		public static int CurrentLevelIndex;
		public static string LastLevelPlayed = string.Empty;
		private bool LoadedFirstLevelPack;
		private string[] LevelsArray;
		public static bool levelHasBeenSet;
		public static GameObject ThisGameObject;
		private static Levels instance;
		public static Levels Instance {
				get {
						if (instance == null)
						{
								instance = ThisGameObject.GetComponent<Levels>();
						}
						return instance;
				}
		}
		void Awake ()
		{
				ThisGameObject = gameObject;
				if (!GameEngine.Loaded) {
						GameEngine.GameEngineReady += StartAfterGameEngineLoaded;
			
				} else {
						StartAfterGameEngineLoaded (string.Empty);
				}
				FacebookRaldalia.FacebookPostSucceeded += ActivateBonusLevel;
		}
		/// <summary>
		/// Both static events are unsubscribed so they do not call into a destroyed instance.
		/// </summary>
		void OnDestroy ()
		{
				FacebookRaldalia.FacebookPostSucceeded -= ActivateBonusLevel;
				GameEngine.GameEngineReady -= StartAfterGameEngineLoaded;
		}

		/// <summary>
		/// Fields are 0 name, 1 forced-active flag, 2 description, 3 type, 4 dust flag, 5 required
		/// time, 6 environment; a line with fewer than seven fields throws on indexing.
		/// </summary>
		void AddLevels ()
		{
				bool FirstLevel = true;
				foreach (string str in LevelsArray) {
						Level level = Level.CreateLevel ();
                        string[] LevelInfo = Regex.Split(str, ",");
						level.LevelName = LevelInfo [0];
						level.LevelDescription = LevelInfo [2];
						level.LevelType = LevelInfo [3];
						if (LevelInfo [4] == "1") {
								level.EmitDust = true;
						}
						// Invariant culture makes "12.5" parse the same in every locale.
						level.RequiredTimeToComplete = float.Parse (LevelInfo [5], CultureInfo.InvariantCulture.NumberFormat);
						level.Environment = LevelInfo [6];
						LevelList.Add (level);
						// Until "LevelsSetUp" is 1, each level's stars are zeroed and only the
						// first parsed level is made active.
						if (PlayerPrefs.GetInt ("LevelsSetUp") != 1) {
								PlayerPrefs.SetInt ("Level" + level.LevelName + "Stars", 0);
				
								if (FirstLevel) {
										PlayerPrefs.SetInt ("Level" + level.LevelName + "Active", 1);
										FirstLevel = false;
								} else {
										PlayerPrefs.SetInt ("Level" + level.LevelName + "Active", 0);
								}
				

						}
						if (PlayerPrefs.GetInt ("Level" + level.LevelName + "Star1") == 1) {
								level.Star1 = true;
						}
						if (PlayerPrefs.GetInt ("Level" + level.LevelName + "Star2") == 1) {
								level.Star2 = true;
						}
						if (PlayerPrefs.GetInt ("Level" + level.LevelName + "Star3") == 1) {
								level.Star3 = true;
						}
						if (PlayerPrefs.GetInt ("Level" + level.LevelName + "Active") == 1) {
								level.Active = true;
						} else {
								level.Active = false;
						}
						// This override uses field 1 for this session only; it is not written to
						// PlayerPrefs.
						if (GameEngine.GetSettingBlock ("Force Active Levels") == "yes") {
								if (LevelInfo [1] == "1")
										level.Active = true;
								else
										level.Active = false;
						}
						CurrentLevelIndex = 0;
						PlayerPrefs.SetInt ("CurrentLevelIndex", CurrentLevelIndex);
				}
				// Every loop pass stores 0, so whenever the block had any line this reads 0 and
				// CurrentLevel starts as the first level.
				CurrentLevelIndex = PlayerPrefs.GetInt ("CurrentLevelIndex");
				CurrentLevel = LevelList [CurrentLevelIndex];
				if (PlayerPrefs.GetInt ("LevelsSetUp") != 1) {
						PlayerPrefs.SetInt ("LevelsSetUp", 1);
				}
		}
	
		public void StartAfterGameEngineLoaded (string something)
		{
				string LevelPackSettings = PlayerPrefs.GetString ("LevelPackSettings");
				string LevelsBlock = GameEngine.GetSettingBlock ("Level Pack1", LevelPackSettings);
				StartAfterGameEngine (string.Empty, LevelsBlock);
		}
		/// <summary>
		/// Splits on "\n" only, so text with "\r\n" line ends keeps a "\r" at the end of field 6.
		/// </summary>
		public void StartAfterGameEngine (string SomeString, string LevelsBlock)
		{
				LevelsArray = Regex.Split (LevelsBlock, "\n");
				AddLevels ();
		}

		/// <summary>
		/// Example: index 4, entry 5 of type "Bonus", eight levels: returns entry 6's Active; a
		/// Bonus with nothing after it returns false.
		/// </summary>
		public static bool NextLevelIsActive ()
		{
				//If there is a next level and it's not a bonus level
				if (CurrentLevelIndex + 1 < Instance.LevelList.Count && Instance.LevelList [CurrentLevelIndex + 1].LevelType != "Bonus")
						return Instance.LevelList [CurrentLevelIndex + 1].Active;
				//If there is a next level and it's a bonus level
				else if (CurrentLevelIndex + 2 < Instance.LevelList.Count && Instance.LevelList [CurrentLevelIndex + 1].LevelType == "Bonus")
						return Instance.LevelList [CurrentLevelIndex + 2].Active;
				else {
						Debug.Log ("No More Levels");
						return false;
				}
		}

		/// <summary>
		/// Unlocks in memory and in PlayerPrefs; past a Bonus entry, the level after it is unlocked
		/// and the bonus prompt shown, while the Bonus entry itself stays as it was.
		/// </summary>
		public static void ActivateNextLevel ()
		{
				//If there is a next level and it's not a bonus level
				if (CurrentLevelIndex + 1 < Instance.LevelList.Count && Instance.LevelList [CurrentLevelIndex + 1].LevelType != "Bonus") {
						Instance.LevelList [CurrentLevelIndex + 1].Active = true;
						PlayerPrefs.SetInt ("Level" + Instance.LevelList [CurrentLevelIndex + 1].LevelName + "Active", 1);
				}
				//If there is a next level and it's a bonus level
				if (CurrentLevelIndex + 2 < Instance.LevelList.Count && Instance.LevelList [CurrentLevelIndex + 1].LevelType == "Bonus") {
						
						Instance.LevelList [CurrentLevelIndex + 2].Active = true;
						PlayerPrefs.SetInt ("Level" + Instance.LevelList [CurrentLevelIndex + 2].LevelName + "Active", 1);
						Instance.DisplayYoutubeClientMessage ();
				}
		}
	
		/// <summary>
		/// Shown only while the SharingOnFaceBook preference is not 1; the dialog's answer goes to
		/// PostLinkToFAcebook.
		/// </summary>
		public void DisplayYoutubeClientMessage ()
		{
				if (PlayerPrefs.GetInt ("SharingOnFaceBook") != 1) {
						
						ClientInteraction.Instance.DisplayClientMessage ("Bonus Level!", "To activate this level please share Ridgeline 4x4 Mountain Park\r\non facebook by clicking the share button below.", false, true, "Later", "Share", PostLinkToFAcebook, true);
				}
		}
		/// <summary>
		/// Marks list index 6 active in memory only, then rebuilds the level buttons through
		/// NewLevelPack; it needs at least seven levels.
		/// </summary>
		public void ActivateBonusLevel (string Something)
		{
				Debug.Log ("ActivateLevel7");
				Instance.LevelList [6].Active = true;
				NewLevelPack.Instance.DestroyOldLevels ();
				NewLevelPack.Instance.InstantiateNewLevels ();
		}
		/// <summary>
		/// Posts and logs the GA event only when the player accepted.
		/// </summary>
		void PostLinkToFAcebook (bool accepted)
		{
				string shortDescription = GameEngine.GetSettingBlock ("Short Description");
				string FacebookLink = GameEngine.GetSettingBlock ("Facebook Link");
				string IconLink = GameEngine.GetSettingBlock ("Icon Link");
				if (accepted) {
						Debug.Log ("Posting Link To Facebook");
						GA.API.Design.NewEvent ("FreeTbucks:ShareOnFaceBook");
						FacebookRaldalia.PostLinkToFeed (GameEngine.GetSettingBlock ("App Name"), shortDescription, FacebookLink, "Click here to see it in action!", IconLink);
				}
		}
	
		/// <summary>
		/// Linear scan, so with duplicate names the last match wins; an unknown name leaves the
		/// current level as it was but still saves the index.
		/// </summary>
		public static void SetCurrentLevel (string LevelName)
		{
						levelHasBeenSet = true;
						bool LevelFound = false;
						for (int i=0; i<=Instance.LevelList.Count-1; i++) {
								if (Instance.LevelList [i].LevelName == LevelName) {
										CurrentLevel = Instance.LevelList [i];
										CurrentLevelIndex = i;
										LevelFound = true;
								}
						}
						if (!LevelFound) {
						}
						PlayerPrefs.SetInt ("CurrentLevelIndex", CurrentLevelIndex);
		}
	
		/// <summary>
		/// A next Bonus entry is skipped only while inactive; e.g. index 5 with inactive Bonus
		/// entry 6 returns entry 7's name.
		/// </summary>
		public static string NextLevelName ()
		{
				Debug.Log ("CurrentLevelIndex:" + CurrentLevelIndex);
				if (Instance.LevelList [CurrentLevelIndex + 1].LevelType == "Bonus" && !Instance.LevelList [CurrentLevelIndex + 1].Active)
						return Instance.LevelList [(CurrentLevelIndex + 1) + 1].LevelName;
				else
						return Instance.LevelList [(CurrentLevelIndex + 1)].LevelName;
		}
		/// <summary>
		/// The star setters write to CurrentLevel, so a level must already be current.
		/// </summary>
		public static void SetStar1 ()
		{
				CurrentLevel.Star1 = true;
				PlayerPrefs.SetInt ("Level" + CurrentLevel.LevelName + "Star1", 1);
		}
	
		public static void SetStar2 ()
		{
				CurrentLevel.Star2 = true;
				PlayerPrefs.SetInt ("Level" + CurrentLevel.LevelName + "Star2", 1);
		}
		public static void SetStar3 ()
		{
				CurrentLevel.Star3 = true;
				PlayerPrefs.SetInt ("Level" + CurrentLevel.LevelName + "Star3", 1);
		}
		/// <summary>
		/// CurrentLevel still refers to its old Level object after this.
		/// </summary>
		public void ClearLevelsList ()
		{
				LevelsArray = null;
				LevelList.Clear ();
		}
}
