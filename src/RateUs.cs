/*
 * Persistent singleton that opens a native rate dialog on demand or at a chosen gameplay count,
 * and records rating or declining in PlayerPrefs so later requests show a thank-you message
 * instead.
 */
using UnityEngine;

public class RateUs : MonoBehaviour {

	private static RateUs _instance;	
	[SerializeField] private string iOSAppID = string.Empty;
	[SerializeField] private string androidAppID = string.Empty;
	[HideInInspector] public int gameplayNumber;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;

			DontDestroyOnLoad (gameObject);
		}
		else {
			// Destroying any later copy at once keeps SharedInstance on the first one, which
			// survives scene loads.
			DestroyImmediate (gameObject);
		}
	}

	public static RateUs SharedInstance
	{
		get
		{
			return _instance;
		}
	}

	public bool ShowRateUsAtLevel(int levelNumber)
	{
        
		// Example: with gameplayNumber 5, ShowRateUsAtLevel(5) opens the dialog and returns true
		// unless isRated is 1.
		if (gameplayNumber.Equals (levelNumber) &&
			PlayerPrefs.GetInt ("isRated", 0) == 0) {
			this.ShowRateUs ();
			return true;
		}

		return false;
	}

	public void ShowRateUs()
	{
		if (PlayerPrefs.GetInt ("isRated", 0) == 1) {
			new MobileNativeMessage ("Thanks for Support!", "You already have rated.");
			return;
		}

		MobileNativeRateUs rateAlert = new MobileNativeRateUs ("Like this game?", "Please rate to support future updates!");
		rateAlert.SetAppleId (iOSAppID);
		rateAlert.SetAndroidAppUrl ("market://details?id=" + androidAppID);

		rateAlert.OnComplete += OnRatePopUpClose;

		rateAlert.Start ();
	}

	void OnRatePopUpClose (MNDialogResult result) {
		switch (result) {
		case MNDialogResult.RATED:
			Debug.Log ("Rate Option picked");
			PlayerPrefs.SetInt ("isRated", 1);
			break;
		// Remind leaves isRated at 0, so the dialog can be offered again later.
		case MNDialogResult.REMIND:
			Debug.Log ("Remind Option picked");
			break;
		case MNDialogResult.DECLINED:
			Debug.Log ("Declined Option picked");
			PlayerPrefs.SetInt ("isRated", 1);
			break;
		}
	}
}
