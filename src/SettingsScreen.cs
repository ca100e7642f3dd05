/*
 * Side menu selects one of three panels, general settings (0), cloud save (2) and promo code (4),
 * while indices 1 and 3 open the profile dialog and the rate link without changing the selected
 * tab. Init and OnSideMenuBtnClicked both set panel visibility from currIdx and then call
 * InitScreen to fill the chosen panel. The other handlers play a sound, then flip a stored
 * preference and refresh its indicator or open an external page. Navigation and back are blocked
 * while cloud save is working.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : BaseScreen
{
	[SerializeField] private SideMenuText sideMenu;
	
	[SerializeField] private GameObject goSettins;
	[SerializeField] private CloudSaveUI goCloudSave;
	
	[SerializeField] private GameSettings settings;

	[SerializeField] private PromoCodeUI promoCode;

	[SerializeField] private Image imgSounds;
	[SerializeField] private Image imgPowerSaver;
	[SerializeField] private Image imgNotifications;
	
	[SerializeField] private Text textCredits;
	[SerializeField] private Text textLogin;
	[SerializeField] private Image imgButtonLogin;
	
	[SerializeField] private Text textAppodealBtn;
	
	[SerializeField] private Text textUserID;

	[SerializeField] private GameObject goRestorePurchases;

	[SerializeField] private GameObject goBtnNotifications;

	/// <summary>
	/// Selected panel index; persists between visits, so Init reopens that panel.
	/// </summary>
	private int currIdx;

	protected override string GetTitle()
	{
		return "Game Settings";
	}

	protected override void Init()
	{
		sideMenu.Init(currIdx, -20f, 0, -1);

		goSettins.SetActive(currIdx == 0);
		promoCode.gameObject.SetActive(currIdx == 4);
		goCloudSave.gameObject.SetActive(currIdx == 2);

		InitScreen();
	}

	private void InitScreen()
	{
		if (currIdx == 0)
		{
			// Indicators are reread from stored values each time this panel is filled, so they
			// match changes made elsewhere.
			imgSounds.enabled = Singleton<PlayerData>.Instance.Sound.Value;
			imgPowerSaver.enabled = Singleton<PlayerData>.Instance.PowerSaver.Value;
			imgNotifications.enabled = Singleton<PlayerData>.Instance.Notifications.Value;

			textCredits.text = $"Case Chase - Simulator for CS:GO\n{settings.developerName}\nv{settings.versionName}";

			// The label offers the opposite of the stored consent: the opt-out text when consent
			// is true, the opt-in text otherwise.
			textAppodealBtn.text =
				ObscuredPrefs.GetBool(AdsManager.KEY_CONSENT)
					? LocalizationManager.GetTranslation("Settings.AdsOut")
					: LocalizationManager.GetTranslation("Settings.AdsIn");
			
			textUserID.text = Singleton<FirebaseController>.Instance.GetFirebaseUserID();
			
			goRestorePurchases.SetActive(false);
            
			goBtnNotifications.SetActive(true);
		}
		else if (currIdx == 2)
		{
			goCloudSave.Init();
		}
		else if (currIdx == 4)
		{
			promoCode.Init();
		}
	}

	public void OnSideMenuBtnClicked(int index)
	{
		// All side-menu clicks are ignored while the cloud save panel reports work in progress.
		if (goCloudSave.isWorking)
		{
			return;
		}
		
		if (index == sideMenu.ActiveIdx)
		{
			return;
		}

		// Indices 1 and 3 are actions, not panels: they return before the highlight or currIdx
		// change, so the current panel stays shown.
		if (index == 1)
		{
			BaseSceneManager<GameSceneManager>.Instance.DialogManager.ShowProfileDialog();
			return;
		}

		if (index == 3)
		{
			OnRatePressed();
			return;
		}
		
		sideMenu.OnButtonClick(index);

		currIdx = index;

		goSettins.SetActive(currIdx == 0);
		
		promoCode.gameObject.SetActive(currIdx == 4);
		goCloudSave.gameObject.SetActive(currIdx == 2);

		InitScreen();
	}

    public override bool OnBackPressed()
    {
	    // Back is refused while cloud save is working.
	    if (goCloudSave.isWorking)
	    {
		    return false;
	    }
        
        return true;
    }

    public void OnRatePressed()
	{
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

		// Logs the source screen and player rank, opens the rating URL and stores a flag under
		// DialogManager.KEY_RATE.
		Analytics.LogRate("Settings", Singleton<PlayerData>.Instance.Rank.Value);

		Util.OpenRateURL();
		
		PlayerPrefs.SetInt(DialogManager.KEY_RATE, 1);
	}

	public void OnChangeLogClicked()
	{
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

		Application.OpenURL("https://docs.example/changelog");
	}

	public void OnSoundsPressed()
	{
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

		Singleton<PlayerData>.Instance.Sound.Toggle();

		imgSounds.enabled = Singleton<PlayerData>.Instance.Sound.Value;
	}

	public void OnPowersaverPressed()
	{
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
		Singleton<PlayerData>.Instance.PowerSaver.Toggle();
		imgPowerSaver.enabled = Singleton<PlayerData>.Instance.PowerSaver.Value;

		// Power saver caps the frame rate at 30, otherwise 60; the change applies at once.
		if (Singleton<PlayerData>.Instance.PowerSaver.Value)
		{
			Application.targetFrameRate = 30;
		}
		else
		{
			Application.targetFrameRate = 60;
		}
	}

	public void OnRestorePurchasesClicked()
	{
		Singleton<SceneManager>.Instance.IAP.RestorePurchasesOnlyIOS();
	}

	public void OnNotificationsPressed()
	{
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

		Singleton<PlayerData>.Instance.Notifications.Toggle();

		imgNotifications.enabled = Singleton<PlayerData>.Instance.Notifications.Value;

		// Turning notifications off also removes any already scheduled ones; turning them on
		// schedules nothing here.
		if (!Singleton<PlayerData>.Instance.Notifications.Value)
		{
			Singleton<NotificationManager>.Instance.RemoveAllNotifications();
		}
	}

	public void OnFacebookLikePressed()
	{
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

		Application.OpenURL("https://social.example/game-page");
		
		// Records the visit to the social page under DialogManager.KEY_COMMUNITY.
		PlayerPrefs.SetInt(DialogManager.KEY_COMMUNITY, 1);
	}

	public void OnInstagramPressed()
	{
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

		Application.OpenURL("https://photos.example/studio-page");
	}

	public void OnPrivacyPressed()
	{
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
		
		Application.OpenURL("https://docs.example/privacy-policy");
	}

	public void OnAppodealClicked()
	{
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
		
		bool hasConsent = ObscuredPrefs.GetBool(AdsManager.KEY_CONSENT);

		// Flips the stored ads consent, then relabels the button from the new value and shows a
		// dialog about the change.
		ObscuredPrefs.SetBool(AdsManager.KEY_CONSENT, !hasConsent);

		textAppodealBtn.text =
			ObscuredPrefs.GetBool(AdsManager.KEY_CONSENT)
				? LocalizationManager.GetTranslation("Settings.AdsOut")
				: LocalizationManager.GetTranslation("Settings.AdsIn");
		
		BaseSceneManager<GameSceneManager>.Instance.DialogManager.ShowInfo(
			LocalizationManager.GetTranslation("Settings.Ads.Title"), 
			LocalizationManager.GetTranslation("Settings.Ads.Message"), 
			TextAnchor.MiddleCenter);
	}

	public void OnTOSPressed()
	{
		
	}

	public void OnReportBugClicked()
	{
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

		Application.OpenURL("https://forms.example/bug-report");
	}
	
	public void OnInviteClicked()
	{
		
	}
	
	public void OnInviteClickedFB()
	{
		
	}
}
