/*
 * Settings window for sound and music mute, music volume, language, the Facebook state and a
 * hidden cheat panel. Start loads saved audio and language state into the controls. OnEnable
 * updates the Facebook parts each time the window opens. The language setters all funnel into
 * OnLocChanged, which saves the flag and redraws localized text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISettings : UIBaseWindow
{
	public Toggle soundToggle;
	public Slider soundSlider;
	public Toggle musicToggle;
	public Slider musicSlider;
	public GameObject goldDNANewIco;
	public GameObject betaReward1Button;
	/// <summary>
	/// Counts sound toggle clicks; reset to zero in Start.
	/// </summary>
	private int soundPressed;

	public GameObject cheatPanel;
	public Text locRegion;
	public GameObject fbLoginButton;
	public Text userIDText;
	public Text versionText;
	public GameObject userIdCopyButton;
	public GameObject fbInfoFrame;
	public Text debugText;

	/// <summary>
	/// Never reset, so it keeps counting across openings of the window.
	/// </summary>
	private int cheatsEnablerClicked = 0;

	void Start()
	{
		cheatPanel.SetActive(false);
		// A toggle that is on means muted, matching the saved flags.
		soundToggle.isOn = GameController.instance._dataManager.soundMuted;
		musicToggle.isOn = GameController.instance._dataManager.musicMuted;
		// Volume is stored as 0 to 1 and shown on a 0 to 10 slider; OnMusicSliderChanged scales
		// back, so slider 7 saves 0.7.
		musicSlider.value = GameController.instance._dataManager.musicVolume * 10;
		// The volume slider is locked while music is muted.
		musicSlider.interactable = musicToggle.isOn ? false : true;
		locRegion.text = Evolution.Localizator.locString;
		RefreshMiniLocWidgets();
		betaReward1Button.SetActive(false);
		soundPressed = 0;
		versionText.text = Evolution.Localizator.GetLoc("sys_version") + " " + Application.version.ToString();
	}

	public override void OnEnable()
	{
		fbInfoFrame.SetActive(PersistentDataManager.Instance.FBInfo.isLoggedIn);
		// The id line and its copy button appear only when logged in with a non-empty user id.
		if (PersistentDataManager.Instance.FBInfo.isLoggedIn && !string.IsNullOrEmpty(PersistentDataManager.Instance.FBInfo.userId))
		{
			userIDText.text = "Id: " + PersistentDataManager.Instance.FBInfo.userId;
			userIdCopyButton.SetActive(true);
		}
		else
		{
			userIDText.text = string.Empty;
			userIdCopyButton.SetActive(false);
		}
		fbLoginButton.SetActive(!PersistentDataManager.Instance.FBInfo.isLoggedIn);
		base.OnEnable();
	}

	public void OnCheatsEnablerClick()
	{
		cheatsEnablerClicked++;
		// From the 16th click on, every click re-enables the panel and logs the activation again.
		if (cheatsEnablerClicked >= 16)
		{
			GameController.instance._uiIngame.settingsButton.SetActive(true);
			cheatPanel.SetActive(true);
			AnalyticsManager.Log.CheatActivated();
		}
	}

	public void GetBetaReward1()
	{
		// Grants 100 gems and saves the collected flag so the reward is recorded.
		GameController.instance.AddGems(100);
		betaReward1Button.SetActive(false);
		GameController.instance._dataManager.betaReward1Collected = true;
	}

	public void OnSoundToggleClick()
	{
		// Saves the toggle value, then ToggleMute flips SoundManager's own state without being
		// passed that value.
		GameController.instance._dataManager.soundMuted = soundToggle.isOn;
		SoundManager.Instance.ToggleMute();
		soundPressed++;

		if (soundPressed >= 6 && !GameController.instance._dataManager.betaReward1Collected)
		{
		}
	}

	public void OnMusicToggleClick()
	{
		GameController.instance._dataManager.musicMuted = musicToggle.isOn;
		musicSlider.interactable = musicToggle.isOn ? false : true;
		SoundManager.Instance.ToggleMusic();
	}

	public void OnMusicSliderChanged()
	{
		// Slider value × 0.1 is both saved and applied, e.g. 4 → 0.4.
		GameController.instance._dataManager.musicVolume = 0.1f * musicSlider.value;
		SoundManager.Instance.SetMusicVolume(GameController.instance._dataManager.musicVolume);
	}


	//localization
	public void SetLocRu()
	{
		// Each language setter saves the choice, switches the localizer and then refreshes through
		// OnLocChanged.
		GameController.instance._dataManager.locSetup = LocaleType.RU;
		Evolution.Localizator.SetLoc(SystemLanguage.Russian);
		OnLocChanged();
	}
	public void SetLocEn()
	{
		GameController.instance._dataManager.locSetup = LocaleType.EN;
		Evolution.Localizator.SetLoc(SystemLanguage.English);
		OnLocChanged();
	}
	public void SetLocDe()
	{
		GameController.instance._dataManager.locSetup = LocaleType.DE;
		Evolution.Localizator.SetLoc(SystemLanguage.German);
		OnLocChanged();
	}
	public void SetLocFr()
	{
		GameController.instance._dataManager.locSetup = LocaleType.FR;
		Evolution.Localizator.SetLoc(SystemLanguage.French);
		OnLocChanged();
	}
	public void SetLocPt()
	{
		GameController.instance._dataManager.locSetup = LocaleType.PT;
		Evolution.Localizator.SetLoc(SystemLanguage.Portuguese);
		OnLocChanged();
	}


	private void OnLocChanged()
	{
		GameController.instance._dataManager.isLocChanged = true;
		RefreshMiniLocWidgets();
		RefreshStrings();
		// The version line is rebuilt because its label comes from the localizer.
		versionText.text = Evolution.Localizator.GetLoc("sys_version") + " " + Application.version.ToString();
	}

	private void RefreshMiniLocWidgets()
	{
		// FindObjectsOfTypeAll also returns inactive objects, so hidden widgets get the new
		// language too.
		var _widgets = Resources.FindObjectsOfTypeAll(typeof(LocMiniWidget));
		foreach (LocMiniWidget widget in _widgets)
		{
			widget.RefreshString();
		}
	}

	private void RefreshStrings()
	{
		GameController.instance._uiIngame.RefreshCoinsPSValue();
		GameController.instance._uiIngame.uiEvoPedia.RefreshWidgets();
	}

	public void ShowResetWorldWindow()
	{
		// Opening the reset window clears the new-item marker before this window hides.
		goldDNANewIco.SetActive(false);
		GameController.instance._uiIngame.uiResetWorld.Show();
		Hide();
	}

	public void OnDebugButtonPressed()
	{
		string result = string.Empty;
		// Shows the length of the creature array and of the saved world data.
		result = "creaturesArray.Length = " + GameController.instance.creaturesArray.Length.ToString();
		result += "\n worldData.Length = " + PersistentDataManager.Instance.worldData.Length.ToString();
		debugText.text = result;
	}

	public void OnCopyIdButtonPressed()
	{
		UniClipboard.SetText(PersistentDataManager.Instance.FBInfo.userId);
	}

	public void OnResetSaveButtonPressed()
	{
		PersistentDataManager.Instance.ResetSavedData();
	}

	public void OnFbConnectPressed()
	{
		FacebookManager.instance.InitiateFBLogin();
	}

}
