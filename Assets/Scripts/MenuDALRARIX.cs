/*
 * Runs the main menu. Start plays the intro music, restores saved volumes and, after a five second
 * pause, tweens the camera to its home anchor, fills the product and level lists and loads the
 * about text. Arrow and button presses step a counter that moves the camera between four anchor
 * transforms. MoveCamWithSteeringWheel calls the same arrow methods when a drag passes its
 * threshold, and reads startRotation, which every camera move updates. Static MenuMode and
 * BumperMode strings hold the menu state, and the static level methods fade out the music and load
 * the chosen scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuDALRARIX : MonoBehaviour
{
	static GameObject ThisGameObject;
	static MenuDALRARIX instance;
	/// <summary>
	/// Resolves lazily from ThisGameObject, so it only works once Start has stored it.
	/// </summary>
	public static MenuDALRARIX Instance {
		get { if(instance == null) { instance = ThisGameObject.GetComponent<MenuDALRARIX>(); } return instance; }
	}
	
	VehicleEngine engine;
	string SavedMenuMode = "Home";
	public static string MenuMode = "Home";
	public static string ModeBeforeStore = "Home";
	/// <summary>
	/// Busy while a bumper-driven index change is settling; SetBumperModeDoneAfterDelay returns it
	/// to Done 0.25 s later.
	/// </summary>
	public static string BumperMode = "Done";
	/// <summary>
	/// Camera step counter shared by both arrow methods: 0 and ±4 mean the home anchor CamHintRot4,
	/// 1 and -3 mean CamHintRot1, 2 and -2 mean CamHintRot2, and 3 and -1 mean CamHintRot3.
	/// </summary>
	int PressedCount;
	
	public GameObject AboutLableClippedPanel;
	public UILabel AboutLable;
	
	public GameObject StoreKitProducts;
	
	int LevelSelectIndex;
	int ProductIndex;
	
	public GameObject playerItemPrefabWhite;
	public GameObject playerItemPrefabBlack;
	public GameObject playerItemPrefab;
	
	/// <summary>
	/// Set by IntroMusic; it is null until the intro starts, which MusicSliderValueChanged checks
	/// for.
	/// </summary>
	public static AudioSource Music;
	
	public UISlider MusicSlider;
	public UISlider EffectsSlider;
	float TimeOfLastInput;
	
	public GameObject StarPrefab;
	public GameObject BonusRoundPrefab;
	
	public GameObject MainCam;
	public Transform CamHintRot1;
	public Transform CamHintRot2;
	public Transform CamHintRot3;
	public Transform CamHintRot4;
	public GameObject SwipeHint;
	public GameObject HintArrows;
	public Transform ArrowasHintPos;
	public Transform SwipeHintPos;
	
	public GameObject MainMenu;
	public GameObject CreditsMenu;
	public GameObject LevelSelectClippedPanel;
	public GameObject StartAdventureClippedPanel;
	
	bool LevelPackButtonAllreadyPressed;
	
	public Camera SteeringWheelCam;
	
	[HideInInspector]
	public GameObject StorekitScript;
	public GameObject OuyaButtons;
	public GameObject OuyaAButton;
	public GameObject OuyaAButtonClone;
	public GameObject OuyaOButtonClone;
	public GameObject OuyaOButton;
	float fromValue;
	
	/// <summary>
	/// Chooses which slider the AdjustSlider methods step, either "Music" or "FX".
	/// </summary>
	string SliderToAdjust = "Music";
	
	/// <summary>
	/// Plays the intro once, polls every frame until it has stopped, then replaces Music with the
	/// looping track.
	/// </summary>
	IEnumerator IntroMusic ()
	{
		Music = GameEngine.PlaySound("Action SceneIntro",false,true,1f,1f,false,true,false,true);
		
		while(Music.isPlaying){
			yield return true;
		}
		
		Music = GameEngine.PlaySound("Action SceneLoop",false,true,1f,1f,true,true,false,true);
	}
	
	IEnumerator Start ()
	{
		// Stored before the first yield, so Instance calls from other scripts can resolve from
		// here on.
		ThisGameObject = gameObject;
		
		yield return new WaitForSeconds(0.1f);
		
		SplineController splineController = Camera.main.GetComponent<SplineController>();
		splineController.StartSpline();
		
		// StartCoroutine runs IntroMusic up to its first yield at once, so Music is already
		// assigned when its volume is set below.
		StartCoroutine(IntroMusic());
		
		PressedCount = 0;
		SteeringWheelCam.enabled = false;
		
		// PlayerPrefs.GetFloat returns 0 for a missing key, so on a first run both sliders start
		// at zero.
		float MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
		GameEngine.MusicVolume = MusicVolume;
		
		float FXVolume = PlayerPrefs.GetFloat("FXVolume");
		
		// The track plays at half the stored level, while MusicSliderValueChanged later applies
		// the slider value unscaled.
		MenuDALRARIX.Music.volume = GameEngine.MusicVolume*0.5f;
		
		MusicSlider.value = MusicVolume;
		EffectsSlider.value = FXVolume;
		
		yield return new WaitForSeconds(5f);
		
		SteeringWheelCam.enabled = true;
		
		MainMenuTweens();
		DisplayProducts.Instance.DisplayTheProducts();
		
		LevelSelectClippedPanel.gameObject.GetComponent<UIScrollView>().horizontalScrollBar.value = 1f;
		
		StartAdventureClippedPanel.GetComponent<UIScrollView>().ResetPosition();
		StartAdventureClippedPanel.GetComponent<UIScrollView>().horizontalScrollBar.value = 0.5f;
		
		// Levels are rebuilt in this order: clear the list, destroy the old level objects, reload,
		// then instantiate. LevelPackOneButtonPressed repeats the same sequence.
		Levels.Instance.ClearLevelsList();
		
		NewLevelPack.Instance.DestroyOldLevels();
		
		Levels.Instance.StartAfterGameEngineLoaded(string.Empty);
		NewLevelPack.Instance.InstantiateNewLevels();
		
		PlayerPrefs.SetInt("LevelPackOneLoaded",1);
		AssignAboutText();
		
		// Steering drags start from the home anchor's yaw, which is where MainMenuTweens sends the
		// camera.
		MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot4.transform.eulerAngles.y;
	}
	
	/// <summary>
	/// Sends the camera to the home anchor over 2 s and slides the swipe and arrow hints into place
	/// over 5 s.
	/// </summary>
	void MainMenuTweens ()
	{
		iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot4.transform,"time",2f));
		iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot4.transform,"time",2f));
		
		SwipeHint.gameObject.SetActive(true);
		iTween.MoveTo(SwipeHint.gameObject,iTween.Hash("position",SwipeHintPos.transform,"time",5f));
		
		HintArrows.gameObject.SetActive(true);
		iTween.MoveTo(HintArrows.gameObject,iTween.Hash("position",ArrowasHintPos.transform,"time",5f));
	}
	
	void SwitchCreditsMenuOn ()
	{
		MainMenu.gameObject.SetActive(false);
		CreditsMenu.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Advances the camera one step, then rebuilds the level list the same way Start does.
	/// </summary>
	void LevelPackOneButtonPressed ()
	{
		NextMenuButtonPressed();
		
		Levels.Instance.ClearLevelsList();
		
		NewLevelPack.Instance.DestroyOldLevels();
		
		Levels.Instance.StartAfterGameEngineLoaded(string.Empty);
		NewLevelPack.Instance.InstantiateNewLevels();
	}
	
	/// <summary>
	/// Asks GameEngine to fade and destroy the earlier swish over 0.2 s before playing a new one.
	/// </summary>
	void PlayCameraSound ()
	{
		GameEngine.FadeOutAndDestroySound("Swish 02",0.2f);
		GameEngine.PlaySound("Swish 02",false,true,1f,1f,false,true,true,true);
	}
	
	/// <summary>
	/// True while button presses move the camera. A drag in MoveCamWithSteeringWheel sets it false,
	/// and its release handling only runs while it is false.
	/// </summary>
	[HideInInspector]
	public bool UsingButtons = true;
	
	public void NextMenuButtonPressed ()
	{
		UsingButtons = true;
		NextArrowPressed();
	}
	
	public void PreviousMenuButtonPressed ()
	{
		UsingButtons = true;
		PreviousArrowPressed();
	}
	
	void ResetBool ()
	{
		UsingButtons = false;
	}
	
	/// <summary>
	/// Steps the counter down, moves the camera over 3 s to the anchor that value maps to, and
	/// points startRotation at that anchor's yaw. The ifs are not chained, so a branch that resets
	/// the counter to 0 also lets the final 0 branch run. For example, going from -3 to -4 resets
	/// the counter to 0, then plays the sound again, re-targets CamHintRot4 and resets the credits
	/// scroll bar.
	/// </summary>
	public void PreviousArrowPressed ()
	{
		PressedCount -= 1;
		
		if(PressedCount == 1) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot1.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot1.transform,"time",3f));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot1.transform.eulerAngles.y;
		}
		if(PressedCount == 2) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot2.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot2.transform,"time",3f));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot2.transform.eulerAngles.y;
		}
		if(PressedCount == 3) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot3.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot3.transform,"time",3f));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot3.transform.eulerAngles.y;
		}
		if(PressedCount == 4) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot4.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot4.transform,"time",3f));
			
			PressedCount = 0;
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot4.transform.eulerAngles.y;
		}
		if(PressedCount == -1) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot3.transform,"time",3f));
			// Stepping back from home to -1 moves in 1 s and then calls SwitchCreditsMenuOn, which
			// swaps the main menu for the credits menu.
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot3.transform,"time",1f,"OnCompleteTarget",gameObject,"OnComplete","SwitchCreditsMenuOn"));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot3.transform.eulerAngles.y;
		}
		if(PressedCount == -2) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot2.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot2.transform,"time",3f));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot2.transform.eulerAngles.y;
		}
		if(PressedCount == -3) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot1.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot1.transform,"time",3f));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot1.transform.eulerAngles.y;
		}
		if(PressedCount == -4) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot4.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot4.transform,"time",3f));
			
			PressedCount = 0;
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot4.transform.eulerAngles.y;
		}
		// Reached by stepping back from 1 or after a reset above; returning home also resets the
		// credits scroll position.
		if(PressedCount == 0) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot4.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot4.transform,"time",3f));
			PressedCount = 0;
			
			ResetCreditsScrollBar();
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot4.transform.eulerAngles.y;
		}
		Debug.Log(PressedCount);
	}
	
	/// <summary>
	/// Mirror of PreviousArrowPressed: counting up from 0 visits CamHintRot1, CamHintRot2,
	/// CamHintRot3 and then home, where 4 resets the counter to 0.
	/// </summary>
	public void NextArrowPressed ()
	{
		PressedCount += 1;
		
		if(PressedCount == 1) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot1.transform,"time",3f));
			// The first step forward from home moves in 1 s and then shows the credits menu.
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot1.transform,"time",1f,"OnCompleteTarget",gameObject,"OnComplete","SwitchCreditsMenuOn"));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot1.transform.eulerAngles.y;
		}
		if(PressedCount == 2) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot2.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot2.transform,"time",3f));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot2.transform.eulerAngles.y;
		}
		if(PressedCount == 3) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot3.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot3.transform,"time",3f));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot3.transform.eulerAngles.y;
		}
		if(PressedCount == 4) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot4.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot4.transform,"time",3f));
			
			PressedCount = 0;
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot4.transform.eulerAngles.y;
		}
		if(PressedCount == -1) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot3.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot3.transform,"time",3f));
			// Coming forward from -2 to -1 lands on CamHintRot3 and resets the credits scroll
			// position.
			ResetCreditsScrollBar();
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot3.transform.eulerAngles.y;
		}
		if(PressedCount == -2) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot2.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot2.transform,"time",3f));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot2.transform.eulerAngles.y;
		}
		if(PressedCount == -3) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot1.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot1.transform,"time",3f));
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot1.transform.eulerAngles.y;
		}
		if(PressedCount == -4) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot4.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot4.transform,"time",3f));
			
			PressedCount = 0;
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot4.transform.eulerAngles.y;
		}
		if(PressedCount == 0) {
			PlayCameraSound();
			iTween.RotateTo(MainCam.gameObject,iTween.Hash("rotation",CamHintRot4.transform,"time",3f));
			iTween.MoveTo(MainCam.gameObject,iTween.Hash("position",CamHintRot4.transform,"time",3f));
			
			ResetCreditsScrollBar();
			
			MoveCamWithSteeringWheel.Instance.startRotation = CamHintRot4.transform.eulerAngles.y;
		}
		Debug.Log(PressedCount);
	}
	
	/// <summary>
	/// Resets the scroll view, then puts the about text at a fixed scroll bar position.
	/// </summary>
	void ResetCreditsScrollBar ()
	{
		AboutLableClippedPanel.GetComponent<UIScrollView>().ResetPosition();
		AboutLableClippedPanel.GetComponent<UIScrollView>().verticalScrollBar.value = 0.2972431f;
	}
	
	void AssignAboutText ()
	{
		// The about label shows the "Long Description" setting block.
		AboutLable.text = GameEngine.GetSettingBlock("Long Description");
		ResetCreditsScrollBar();
	}
	
	void SetModeUpgrade ()
	{
		MenuMode = "Upgrade";
	}
	
	void LevelSelectAButtonPressed ()
	{
		Menu.BumperMode = "Busy";
	}
	
	/// <summary>
	/// Sets the level chosen in LevelSelect as current and loads the scene named from its number;
	/// for example, 3 loads "Level3".
	/// </summary>
	public static void LevelSelectValueChanged ()
	{
		Levels.SetCurrentLevel(LevelSelect.LevelToLoad);
		
		LoadLevel("Level"+LevelSelect.LevelToLoad);
	}
	
	/// <summary>
	/// Fades the music to silence over 4 s, shows a loading message, and fades to black over 3 s
	/// while the scene loads.
	/// </summary>
	public static void LoadLevel (string Level)
	{
		GameEngine.FadeSoundVolume(Music,0f,4f,true);
		
		ClientInteraction.Instance.DisplayClientMessage("Loading...",string.Empty,false,false,string.Empty,string.Empty,null,false,false,true,true,false);
		LevelLoadFade.FadeAndLoadLevel(Level,Color.black,3f);
	}
	
	public void MusicSliderValueChanged ()
	{
		// Slider changes made before Music exists are neither applied nor saved.
		if(Music != null) {
			Music.volume = MusicSlider.value;
			PlayerPrefs.SetFloat("MusicVolume",MusicSlider.value);
		}
	}
	
	void CreditsScrollBoxScrollDown ()
	{
	}
	
	void CreditsScrollBoxScrollUp ()
	{
	}
	
	/// <summary>
	/// Moves the level selection one step right, stopping at the last entry of
	/// Levels.Instance.LevelList; with 5 levels the index stays at most 4. Only a real move marks
	/// BumperMode Busy for 0.25 s, but the highlight call runs either way, at the edge with the
	/// same previous and next index.
	/// </summary>
	void AdjustLevelsRight ()
	{
		int Previous = LevelSelectIndex;
		if(LevelSelectIndex < Levels.Instance.LevelList.Count-1) {
			BumperMode = "Busy";
			
			LevelSelectIndex++;
			
			StartCoroutine(SetBumperModeDoneAfterDelay());
		}
		
		HightlightLevelSelection(Previous,LevelSelectIndex);
	}

	void HightlightLevelSelection (int Previous,int Next)
	{
	}
	void AdjustLevelsLeft ()
	{
		int Previous = LevelSelectIndex;
		if(LevelSelectIndex > 0) {
			BumperMode = "Busy";
			
			LevelSelectIndex--;
			
			StartCoroutine(SetBumperModeDoneAfterDelay());
		}
		
		HightlightLevelSelection(Previous,LevelSelectIndex);
	}

	
	IEnumerator SetBumperModeDoneAfterDelay ()
	{
		yield return new WaitForSeconds(0.25f);
		BumperMode = "Done";
	}
	
	/// <summary>
	/// Steps the slider chosen by SliderToAdjust down by 0.01 per call.
	/// </summary>
	void AdjustSliderDown ()
	{
		if(SliderToAdjust == "Music" && MusicSlider.sliderValue >= 0f) {
			MusicSlider.sliderValue -= 0.01f;
		}
		if(SliderToAdjust == "FX" && EffectsSlider.sliderValue >= 0f) {
			EffectsSlider.sliderValue -= 0.01f;
		}
	}
	
	/// <summary>
	/// Steps the slider chosen by SliderToAdjust up by 0.01 per call.
	/// </summary>
	void AdjustSliderUp ()
	{
		if(SliderToAdjust == "Music" && MusicSlider.sliderValue <= 1f) {
			MusicSlider.sliderValue += 0.01f;
		}
		if(SliderToAdjust == "FX" && EffectsSlider.sliderValue <= 1f) {
			EffectsSlider.sliderValue += 0.01f;
		}
	}
	
	public void EffectsSliderValueChanged ()
	{
		// Saves the effects level on every change, with no check like the one the music slider
		// has.
		PlayerPrefs.SetFloat("FXVolume",EffectsSlider.value);
	}
	
	void SetModeCredits ()
	{
		MenuMode = "Credits";
	}
	
	void SetModeSettings ()
	{
		MenuMode = "Settings";
	}
	
	void SetModeHome ()
	{
		MenuMode = "Home";
	}
	
	void SetModeBusy ()
	{
		MenuMode = "Busy";
	}
	
	void SetModeLevelSelect ()
	{
		MenuMode = "LevelSelect";
	}
	
	void BumperModeDone ()
	{
		BumperMode = "Done";
	}
	
	/// <summary>
	/// Moves the product index up while it is below AllButtons.Count-2, so with 5 buttons it stops
	/// at 3; each move marks BumperMode Busy for 0.25 s.
	/// </summary>
	void AdjustProductsUp ()
	{
		int Previous = ProductIndex;
		if(ProductIndex < DisplayProducts.AllButtons.Count-2) {
			BumperMode = "Busy";
			
			ProductIndex++;
			
			StartCoroutine(SetBumperModeDoneAfterDelay());
		}
	}
	
	void NewsLetterSignup ()
	{
	}
}
