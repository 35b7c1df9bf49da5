/*
 * Drives two modal NGUI dialogs from one singleton: a message box and an input box. The message
 * box has up to two buttons and an optional background, progress bar and loading icon; the input
 * box has one or two text fields. Display methods fill the widgets, store the caller's callback
 * and hide every other UIRoot. Button handlers close the dialog, restore those roots, then invoke
 * the stored callback with true for accept or submit and false for cancel. Submission goes through
 * CheckForShake, which shakes the box instead while a field still shows the default prompt. A
 * coroutine sends mailing-list sign-ups to a web script and reports the outcome through the
 * message box.
 */
using UnityEngine;
using System.Collections;
using System;

public class ClientInteraction : MonoBehaviour {

	private static ClientInteraction instance;
	/// <summary>
	/// Resolved lazily from the static ThisGameObject, which Awake sets. Before this component's
	/// Awake has run, ThisGameObject is null and the lookup fails. After that, the cached reference
	/// is returned.
	/// </summary>
	public static ClientInteraction Instance
	{
		get
		{
			if (instance == null)
			{
				instance = ThisGameObject.GetComponent<ClientInteraction>();
			}
			return instance;
		}
	}
	public UILabel TitleLabel;
	public UILabel MessageLabel;
	public UILabel MessageCancelButtonLabel;
	public UILabel MessageAcceptButtonLabel;
	public GameObject ClientCancelButton;
	public GameObject ClientAcceptButton;
	public GameObject ClientMessageRoot;
	public GameObject MessageBackGround;
	/// <summary>
	/// DisplayClientInputBox resets this to false, and CheckForShake sets it to true once it
	/// decides to submit; while it is true the default-prompt check is skipped.
	/// </summary>
	[HideInInspector]
	public bool ReadyToSubmit;
	public UILabel InputBoxTitle;
	public UILabel InputBoxField1;
	public UILabel InputBoxField2;
	public UILabel InputBox1;
	public UILabel InputBox2;
	public Transform ShakehintPos;
	public Transform ShakeStartPos;
	public GameObject InputBoxRoot;
	/// <summary>
	/// True while the shake tween runs and cleared by SetShakeFalse through the tween's oncomplete
	/// callback; while set, CheckForShake shakes again instead of submitting.
	/// </summary>
	bool ShakeActive;
		public GameObject Progressbar;
		public GameObject ProgressbarSlider;
		/// <summary>
		/// Set by other code; Update copies it into the slider's x scale every frame, so 0.5 gives
		/// an x scale of 0.5.
		/// </summary>
		[HideInInspector]
		public float ProgressBarMeter;
		public GameObject LoadingIcon;
		public Camera clientInteractionCamera;
		/// <summary>
		/// Both positions come from Awake. The cancel button's scene placement is the two-button
		/// spot, and the one-button spot is 0.45 units further right, e.g. x 1.0 becomes 1.45.
		/// </summary>
		private Vector3 cancelButtonOneButtonPosition;
		private Vector3 cancelButtonTwoButtonPosition;
		/// <summary>
		/// Every UIRoot found in the scene; SetOtherGUICams toggles all of them except OurUICamera,
		/// the root under this object.
		/// </summary>
		private UIRoot[] UICameras;
		private UIRoot OurUICamera;

		/// <summary>
		/// Hides both dialogs first; UICameras is still null at that point, so SetOtherGUICams does
		/// nothing. The 0.2 second wait means roots that appear within that time are included in
		/// the list.
		/// </summary>
		IEnumerator Start()
		{
			CancelClientMessage();
			CancelInputBox();
			yield return new WaitForSeconds(0.2f);
			UICameras = FindObjectsOfType(typeof(UIRoot)) as UIRoot[];
			OurUICamera = GetComponentInChildren<UIRoot>();
		}

		/// <summary>
		/// Rebuilds the root list on each scene load, then again 0.1 seconds later so roots that
		/// appear shortly after the load are also captured.
		/// </summary>
		IEnumerator OnLevelWasLoaded()
		{
			UICameras = FindObjectsOfType(typeof(UIRoot)) as UIRoot[];
			yield return new WaitForSeconds(0.1f);
			UICameras = FindObjectsOfType(typeof(UIRoot)) as UIRoot[];
		}
		
        /// <summary>
        /// Must run before any use of Instance or the display methods, since it sets ThisGameObject
        /// and both cancel button positions.
        /// </summary>
        void Awake()
        {
				ThisGameObject = this.gameObject;
                cancelButtonTwoButtonPosition = ClientCancelButton.gameObject.transform.position;
                cancelButtonOneButtonPosition = new Vector3(cancelButtonTwoButtonPosition.x + 0.45f, cancelButtonTwoButtonPosition.y, cancelButtonTwoButtonPosition.z);
        }

		private void UpdateProgressbarmeter()
		{
			Vector3 NewScale = ProgressbarSlider.gameObject.transform.localScale;
			NewScale.x = ProgressBarMeter;
			ProgressbarSlider.gameObject.transform.localScale = NewScale;
		}

		void Update()
		{
			UpdateProgressbarmeter();
		}

		/// <summary>
		/// Example: the box was opened with the default prompts and the user typed only into the
		/// first field, so InputBox2 still reads "You can type here"; ShakeActive becomes true, the
		/// box shakes and nothing is submitted. A hidden second field holds "Nothing", and custom
		/// prompts from the seven-argument overload never match this text, so neither blocks
		/// submission.
		/// </summary>
		public void CheckForShake()
		{
			if ((InputBox1.text == "You can type here" | InputBox2.text == "You can type here") && ReadyToSubmit == false)
			{
				Debug.Log("CheckForShake: " + InputBox1.text);
				Debug.Log("CheckForShake: " + InputBox2.text);
				ShakeActive = true;
			}
			if (ShakeActive == true)
			{
				ShakeClientInputBox();
				return;
			}
			ReadyToSubmit = true;
			SubmitInfo();
		}

		/// <summary>
		/// Submits at once, without the prompt check in CheckForShake.
		/// </summary>
		public void SubmitInfo()
		{
			ClientSubmitInputBoxPressed();
		}

		private void SetShakeFalse()
		{
			ShakeActive = false;
			Debug.Log("SetShakeFalse");
		}

		/// <summary>
		/// The tween shakes in local space for 0.2 seconds, ignoring Time.timeScale so it still
		/// runs while the game is paused, and calls SetShakeFalse on this object when it ends.
		/// </summary>
		private void ShakeClientInputBox()
		{
			InputBoxRoot.gameObject.SetActive(true);
			iTween.ShakePosition(InputBoxRoot.gameObject, iTween.Hash(
				"amount",
				new Vector3(10f, 50f, 0),
				"time",
				0.2f,
				"ignoretimescale",
				true,
				"islocal",
				true,
				"oncomplete",
				"SetShakeFalse",
				"OnCompleteTarget",
				gameObject
			));
			InputBoxRoot.gameObject.transform.localPosition = new Vector3(-18.62109f,304.7754f,0);
		}

		/// <summary>
		/// Uses "You can type here" as both prompts, which is the text CheckForShake treats as
		/// unfilled.
		/// </summary>
		public void DisplayClientInputBox(string Title, string Field1Text, string Field2Text, bool SecondFieldActive, Action<bool,string,string> methodToCallWhenButtonPressed)
		{
			DisplayClientInputBox(Title, Field1Text, Field2Text, "You can type here", "You can type here", SecondFieldActive, methodToCallWhenButtonPressed);
		}

		/// <summary>
		/// Shows the banner, hides the other roots, replaces any earlier callback and clears
		/// ReadyToSubmit before filling the fields. When the second field is off, its text is set
		/// to "Nothing", which the callback later receives as the second string.
		/// </summary>
		public void DisplayClientInputBox(string Title, string Field1Text,string Field2Text, string prompt1, string prompt2, bool SecondFieldActive, Action<bool,string,string> methodToCallWhenButtonPressed)
		{
			Advertising.ShowBanner();


			SetOtherGUICams(false);

			displayClientInputBoxButtonPressed = methodToCallWhenButtonPressed;
			ReadyToSubmit = false;

			if (SecondFieldActive)
			{
				InputBox2.text = prompt2;
				InputBoxField2.gameObject.SetActive(true);
				InputBox2.gameObject.transform.parent.gameObject.SetActive(true);
				InputBoxField2.text = Field2Text;
			} else {
				InputBoxField2.gameObject.SetActive(false);
				InputBox2.gameObject.transform.parent.gameObject.SetActive(false);
				InputBox2.text = "Nothing";
			} 

			InputBox1.text = prompt1;
			InputBoxRoot.gameObject.SetActive(true);
			InputBoxTitle.text = Title;
			InputBoxField1.text = Field1Text;
		}

		/// <summary>
		/// Shared by submit and cancel; it only deactivates the box, so the labels keep the entered
		/// text for the callback.
		/// </summary>
		private void CancelInputBox()
		{
			InputBoxRoot.gameObject.SetActive(false);
			SetOtherGUICams(true);
			Advertising.HideBanner();
		}

		public void CancelClientMessage()
		{
			SetOtherGUICams(true);
			ClientMessageRoot.gameObject.SetActive(false);
			Advertising.HideBanner();
		}

		/// <summary>
		/// The box is closed before the callback runs, so a callback that opens another dialog is
		/// not hidden afterwards; the callback gets true and both field texts.
		/// </summary>
		private void ClientSubmitInputBoxPressed()
		{
			CancelInputBox();
			if (displayClientInputBoxButtonPressed != null)
			{
				displayClientInputBoxButtonPressed(true, this.InputBox1.text, this.InputBox2.text);
			} else {
				Debug.Log("No Subcribtions To This Event(ClientCancelInputBoxPressed)");
			}
		}

		/// <summary>
		/// Same as submit but passes false, still with the current field texts.
		/// </summary>
		private void ClientCancelInputBoxPressed()
		{
			CancelInputBox();
			if (displayClientInputBoxButtonPressed != null)
			{
				displayClientInputBoxButtonPressed(false, this.InputBox1.text, this.InputBox2.text);
			} else {
				Debug.Log("No Subcribtions To This Event(ClientCancelInputBoxPressed)");
			}
		}
		
		/// <summary>
		/// Closes the message box before invoking the callback with true, so the callback may open
		/// a new message.
		/// </summary>
		private void ClientAcceptButtonPressed()
		{
			CancelClientMessage();
			if (clientMessageButtonPressed != null)
			{
				clientMessageButtonPressed(true);
			} else {
				Debug.Log("No Subcribtions To This Event(ClientMessageAcceptButtonPressed)");
			}
		}
		
		/// <summary>
		/// Closes the input box too, but reports only to the message callback, with false.
		/// </summary>
		private void ClientCancelButtonPressed()
		{
            CancelClientMessage();
            CancelInputBox();
			if (clientMessageButtonPressed != null)
			{
				clientMessageButtonPressed(false);
			} else {
				Debug.Log("No Subcribtions To This Event(ClientMessageCancelButtonPressed)");
			}
		}

		/// <summary>
		/// Defaults: other GUI hidden and the banner not forced.
		/// </summary>
		public void DisplayClientMessage(string Title, string MessageToDisplay, bool CancelButton, bool twoButtons, string cancelButtonName, string acceptButtonName, Action<bool> methodWhenButtonPressed, bool DisplayBackGround, bool DisplayProgressbar, bool DisplayLoadingIcon)
		{
			DisplayClientMessage(Title, MessageToDisplay, CancelButton, twoButtons, cancelButtonName, acceptButtonName, methodWhenButtonPressed, DisplayBackGround, DisplayProgressbar, DisplayLoadingIcon, true, false);
		}

		public void DisplayClientMessage(string Title, string MessageToDisplay, bool CancelButton, bool twoButtons, string cancelButtonName, string acceptButtonName, Action<bool> methodWhenButtonPressed, bool DisplayBackGround, bool DisplayProgressbar, bool DisplayLoadingIcon, bool TurnOtherGUIOff)
		{
			DisplayClientMessage(Title, MessageToDisplay, CancelButton, twoButtons, cancelButtonName, acceptButtonName, methodWhenButtonPressed, DisplayBackGround, DisplayProgressbar, DisplayLoadingIcon, TurnOtherGUIOff, false);
		}

		public void DisplayClientMessage(string Title, string MessageToDisplay, bool CancelButton, bool twoButtons, string cancelButtonName, string acceptButtonName, Action<bool> methodWhenButtonPressed, bool DisplayBackGround)
		{
			DisplayClientMessage(Title, MessageToDisplay, CancelButton, twoButtons, cancelButtonName, acceptButtonName, methodWhenButtonPressed, DisplayBackGround, false, false, true, false);
		}

		public void DisplayClientMessage(string Title, string MessageToDisplay, bool CancelButton, bool twoButtons, string cancelButtonName, string acceptButtonName, Action<bool> methodWhenButtonPressed)
		{
			DisplayClientMessage(Title, MessageToDisplay, CancelButton, twoButtons, cancelButtonName, acceptButtonName, methodWhenButtonPressed, false);
		}

		/// <summary>
		/// Gives a single button labelled "Close" when CancelButton is true, with no accept button,
		/// no callback, and other GUI hidden.
		/// </summary>
		public void DisplayClientMessage(string Title, string MessageToDisplay, bool CancelButton)
		{
			DisplayClientMessage(Title, MessageToDisplay, CancelButton, false, "Close", String.Empty, null, false, false, false, true, false);
		}

        /// <summary>
        /// Set in Awake and read by Instance; holds the object carrying this component.
        /// </summary>
        public static GameObject ThisGameObject;

        /// <summary>
        /// The banner appears when requested or whenever any button is shown. twoButtons overrides
        /// CancelButton: the cancel button is shown and moved to the two-button spot even if
        /// CancelButton is false. With both false no button is shown, so only code calling
        /// CancelClientMessage closes the message, as AddEmailViaPHPScript does. The stored
        /// callback is replaced on every call, and null clears it.
        /// </summary>
        public void DisplayClientMessage(string Title, string MessageToDisplay, bool CancelButton, bool twoButtons, string cancelButtonName, string acceptButtonName, Action<bool> methodWhenButtonPressed, bool DisplayBackGround, bool DisplayProgressbar, bool DisplayLoadingIcon, bool TurnOtherGUIOff, bool showAdvertisingBanner)
        {
            if (showAdvertisingBanner || CancelButton || twoButtons)
            { Advertising.ShowBanner(); }

            if (TurnOtherGUIOff)
            {
                SetOtherGUICams(false);
            }
            clientMessageButtonPressed = methodWhenButtonPressed;
            if (CancelButton)
            {
                ClientCancelButton.gameObject.SetActive(true);
                MessageCancelButtonLabel.text = cancelButtonName;
            }
            else
            {
                ClientCancelButton.gameObject.SetActive(false);
            }
            if (twoButtons)
            {
                ClientCancelButton.gameObject.SetActive(true);
                MessageCancelButtonLabel.text = cancelButtonName;
                ClientAcceptButton.gameObject.SetActive(true);
                MessageAcceptButtonLabel.text = acceptButtonName;
                ClientCancelButton.gameObject.transform.position = cancelButtonTwoButtonPosition;
            }
            else
            {
                ClientCancelButton.gameObject.transform.position = cancelButtonOneButtonPosition;
                ClientAcceptButton.gameObject.SetActive(false);
            }
            if (DisplayBackGround)
            {
                MessageBackGround.gameObject.SetActive(true);
            }
            else
            {
                MessageBackGround.gameObject.SetActive(false);
            }
            if (DisplayProgressbar)
            {
                Progressbar.gameObject.SetActive(true);
            }
            else
            {
                Progressbar.gameObject.SetActive(false);
            }
            if (DisplayLoadingIcon)
            {
                LoadingIcon.gameObject.SetActive(true);
            }
            else
            {
                LoadingIcon.gameObject.SetActive(false);
            }
            ClientMessageRoot.gameObject.SetActive(true);
            MessageLabel.text = MessageToDisplay;
            TitleLabel.text = Title;
        }

		/// <summary>
		/// Runs the request as a coroutine on the singleton, so static callers need no
		/// MonoBehaviour of their own.
		/// </summary>
		public static void AddEmailToMailingList(string FirstName, string LastName, string Email, string Source)
		{
			Instance.StartCoroutine(Instance.AddEmailViaPHPScript(FirstName, LastName, Email, Source));
		}

		/// <summary>
		/// Sends a single space as the last name and "Newsletter" as the source, which selects the
		/// coin reward on success.
		/// </summary>
		public void twoFieldPromptTextEntered(string Name, string Email)
		{
			AddEmailToMailingList(Name, " ", Email, "Newsletter");
		}

        /// <summary>
        /// Source is not sent to the server; it only selects the follow-up after a "Success" reply.
        /// The wait message has no buttons, leaves other GUI visible and is closed once the request
        /// finishes. A transport error, or any reply other than exactly "Success", is shown as an
        /// error with an Ok button. A successful reply with another source shows nothing. The
        /// newsletter reward is read from a setting with int.Parse, which throws if that setting is
        /// not an integer.
        /// </summary>
        public System.Collections.IEnumerator AddEmailViaPHPScript(string FirstName, string LastName, string Email, string Source)
        {
            Instance.DisplayClientMessage("Please wait..", "Connecting to server.", false, false, string.Empty, string.Empty, null, false, false, false, false, false);
            Debug.Log("Contacting server");
            // Each value is URL-escaped and sent in the query string of a GET request.
            string post_url = GameEngine.GetSettingBlock("Web Root") + "Mailinglist/Addnew.php?FirstName=" + WWW.EscapeURL(FirstName) + "&LastName=" + WWW.EscapeURL(LastName) + "&Email="+ WWW.EscapeURL(Email);
            Debug.Log(post_url);
            // Create a download object to get the result.
            WWW hs_post = new WWW(post_url);
            yield return hs_post; // Wait until the download is done
            Instance.CancelClientMessage();
        
            Debug.Log(hs_post.text);
			if(hs_post.error != null)
			{

				ClientInteraction.Instance.DisplayClientMessage("Error",hs_post.error,true,false,"Ok",string.Empty,null,true,false,false,true,true);
			} else {
				if(hs_post.text == "Success")
				{
                    if (Source == "Facebook")
                    {
                        GA.API.Design.NewEvent("Facebook:LoginCompleted");
                        PlayerPrefs.SetInt("FacebookLoginCompleted", 1);
                    }
                    if (Source == "Newsletter")
                    {

                        Coins.AddCoins(int.Parse(GameEngine.GetSettingBlock("Sign up for Newsletter Reward")));
                        GA.API.Design.NewEvent("NewsletterSignup:Completed");
                        PlayerPrefs.SetInt("NewsletterSignupCompleted", 1);
					}
				} else {
					ClientInteraction.Instance.DisplayClientMessage("Error",hs_post.text,true,false,"Ok",string.Empty,null,true,false,false,true,true);
				}
			}
        }

        /// <summary>
        /// The GA event is sent only once, guarded by a PlayerPrefs flag, but the dialog shows on
        /// every call. Exit is the cancel button, so it reports false and quits; Continue reports
        /// true and only closes the message.
        /// </summary>
        public static void DisplayDeviceNotCapable()
        {
            if(PlayerPrefs.GetInt("DeviceFailureSent")!=1)
            {
                PlayerPrefs.SetInt("DeviceFailureSent",1);
                GA.API.Design.NewEvent("DeviceFailure:"+SystemInfo.deviceModel);
            }
            Instance.DisplayClientMessage("Device not capable", "This device (" + SystemInfo.deviceModel + ") does not have sufficient specifications to run " + GameEngine.GetSettingBlock("App Name") + " smoothly. Please exit or continue at your own discretion.", true, true, "Exit", "Continue", Instance.DeviceNotCapableContinue, true, false, false, true, false);
        }

        /// <summary>
        /// Application.Quit has no effect when running in the editor.
        /// </summary>
        private void DeviceNotCapableContinue(bool continueClicked)
        {
            if (continueClicked == false)
            {
                Application.Quit();
            }
        }

        /// <summary>
        /// Does nothing until UICameras has been filled. It skips this object's own root and any
        /// entries whose objects have been destroyed.
        /// </summary>
        private void SetOtherGUICams(bool state)
        {
            if (UICameras != null)
            {
                foreach (UIRoot UICamera in UICameras)
                {
                    if (UICamera != OurUICamera)
                    {
                        if (UICamera != null)
                        {
                            NGUITools.SetActive(UICamera.gameObject, state);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One callback slot per dialog; each Display call overwrites it, so only the latest caller
        /// is notified.
        /// </summary>
        private Action<bool> clientMessageButtonPressed;
        private Action<bool,string,string> displayClientInputBoxButtonPressed;
}
