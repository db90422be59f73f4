/*
 * Runs as a single persistent object that, every frame, watches the Escape key, shows or hides the
 * loading screen, and advances ServerManager's pending connections. The loading screen stays up
 * while ServerManager has pending or initial connections or FacebookManager is logging in. It also
 * plays sound effects through one AudioSource added in Awake, loads JSON from Resources, and
 * offers login-UI and platform helpers. Awake must run before anything calls PlaySfx, because the
 * audio source is created there.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using SimpleJSON;

public class GlobalManager : MonoBehaviour
{
	public static GlobalManager instance;

	public bool isDebugMode;
	public string appName;
	public int maxTotalRelatedMoviesToShow = 10;
	public int maxDetailsCounterToShowAd = 7;
	public int currentDetailsCounter;
	public TimeSpan timeSpanFromUtcToJakarta;

	public bool isKeyPressed;

	public AudioSource audioSource;
	public AudioClip sfxConfirm;	
	public AudioClip sfxCorrect;
	public AudioClip sfxWrong;
	public AudioClip sfxBack;

	void Awake()
	{
		// A second copy, such as one in a reloaded scene, destroys itself and returns early, so
		// the first object keeps instance and its state.
		if (instance != null && instance != this)
		{
			Destroy (this.gameObject);
			return;
		}
		else
		{
			instance = this;
		}

		DontDestroyOnLoad (this.gameObject);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// A fixed seven-hour offset that other code can read only after Awake has run.
		timeSpanFromUtcToJakarta = new TimeSpan (7,0,0);
		// Created here at runtime, so PlaySfx relies on Awake having run first.
		audioSource = gameObject.AddComponent<AudioSource> ();
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		GetInput ();
		DisplayLoadingScreen ();

		// Connection data is only advanced while at least one connection is pending.
		if (ServerManager.instance.GetConnectionListCount () > 0) 
		{		
			ServerManager.instance.UpdateConnectionData ();
		}
	}

	void DisplayLoadingScreen()
	{
		bool isDisplayLoading = ((ServerManager.instance.GetConnectionListCount() > 0) ||
			(ServerManager.instance.GetInitialConnectionListCount() > 0)) || 
			(FacebookManager.instance.isLogginIn == true);

		MenuManager.instance.goLoadingScreen.SetActive (isDisplayLoading);
	}

	void GetInput()
	{
		// The back action fires on release, and only after a matching press, so holding Escape
		// gives one back action per press.
		if (Input.GetKeyDown (KeyCode.Escape) && !isKeyPressed)
		{
			isKeyPressed = true;
		}
		if (Input.GetKeyUp (KeyCode.Escape) && isKeyPressed)
		{
			isKeyPressed = false;

			TopBarManager.instance.SelectBackButton ();
		}
	}

	#region SFX_CALLERS
	public void PlayConfirmSfx()
	{
		PlaySfx (sfxConfirm);
	}

	public void PlayCorrectSfx()
	{
		PlaySfx (sfxCorrect);
	}

	public void PlayWrongSfx()
	{
		PlaySfx (sfxWrong);
	}

	public void PlayBackSfx()
	{
		PlaySfx (sfxBack);
	}
	#endregion

	public void PlaySfx(AudioClip theClip)
	{
		audioSource.clip = theClip;
		audioSource.PlayOneShot (theClip);
	}

	public void CheckAndUpdateFacebookLoggedIn(GameObject theLoginGo, UILabel theTextName, GameObject theReferralGo, UILabel theTextReferral)
	{
		bool isLoggedin = FacebookManager.instance.IsLoggedIn();

		theLoginGo.SetActive (!isLoggedin);
		theTextName.gameObject.SetActive (isLoggedin);
		// The referral object needs both a login and a non-empty user name, yet the label text is
		// set either way.
		theReferralGo.SetActive (isLoggedin && !string.IsNullOrEmpty (UserManager.instance.userName));
		MiscHelper.instance.ChangeText (theTextReferral, UserManager.instance.userName);

	}

	public bool IsDebuggedOnPc()
	{
		// This reads the singleton's flag, not this object's own.
		return (Application.platform == RuntimePlatform.OSXEditor && instance.isDebugMode == true);
	}

	public bool IsInternetConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public string LoadJsonString(string fileName)
	{
		TextAsset json = (TextAsset)Resources.Load (fileName);
		if (json != null) {
			return json.text;
		} else {
			// A missing resource yields an empty string, which LoadJsonNode then hands to the
			// parser.
			return string.Empty;
		}
	}

	public JSONNode LoadJsonNode(string fileName, ref string loadedString)
	{						
		loadedString = LoadJsonString (fileName);
		JSONNode contentNode = JSON.Parse(loadedString);

		// On a parse failure an error is logged and null is returned, so callers must check for
		// null; loadedString still holds the raw text.
		if (contentNode == null) 
		{
			Debug.LogError ("ERROR : failed to parse dictionary.");
			return null;
		}

		return contentNode;
	}

	IEnumerator GetWwwContent(string url)
	{
		WWW www = new WWW (url);

		yield return www;
		if (instance.isDebugMode) 
		{
			Debug.Log ("www.text : " + www.text);
		}
	}

	public string ReturnMacAddress()
	{
		string macAddr = string.Empty;
		return macAddr;
	}
}
