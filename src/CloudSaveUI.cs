/*
 * Drives the cloud save panel: the Facebook login state decides which controls and hint text are
 * shown, and the save and load buttons call PlayerData's cloud methods. Each button first checks a
 * cooldown deadline, kept as UTC ticks in ObscuredPrefs and copied into fields, and then the
 * shared isWorking flag, so only one cloud request runs at a time. Init must run first to read the
 * deadlines and set the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;
using System;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class CloudSaveUI : MonoBehaviour
{
	[SerializeField] Text textDesc = null;
	[SerializeField] Text textLogin = null;
	[SerializeField] Image imgButtonLogin = null;
	[SerializeField] GameObject goSave = null;
	[SerializeField] GameObject goLoad = null;

	bool isLoggedIn;
	public bool isWorking;

	/// <summary>
	/// Keys for the next allowed load and save times; a missing key reads as -1, which means no
	/// cooldown.
	/// </summary>
	const string KEY_LOADTIME = "cldsve";
	const string KEY_SAVETIME = "cldloud";
	long nextLoadTime;
	long nextSaveTime;

	public void Init()
	{
		isLoggedIn = Facebook.Unity.FB.IsLoggedIn;
		isWorking = false;
		SetUI();

		nextSaveTime = ObscuredPrefs.GetLong(KEY_SAVETIME, -1);
		nextLoadTime = ObscuredPrefs.GetLong(KEY_LOADTIME, -1);
	}

	void SetUI()
	{
		SetFacebookButton(isLoggedIn);
		goSave.SetActive(isLoggedIn);
		goLoad.SetActive(isLoggedIn);
		if (isLoggedIn)
			textDesc.text = LocalizationManager.GetTranslation("Cloud.Tip");
		else
			textDesc.text = LocalizationManager.GetTranslation("Cloud.ConnectFB");
	}

	void SetFacebookButton(bool loggedIn)
	{
		if (loggedIn)
		{
			textLogin.text = LocalizationManager.GetTranslation("Button.LogoutFb");
			Util.SetButtonColor(Util.COLOR_BUTTON_RED, textLogin, imgButtonLogin);
		}
		else
		{
			textLogin.text = LocalizationManager.GetTranslation("Button.LoginFb");
			Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textLogin, imgButtonLogin);
		}
	}

	public void OnFacebookLoginPressed()
	{
		if (isWorking) return;
		if (!Facebook.Unity.FB.IsLoggedIn)
		{
			// The panel changes only if the SDK reports a login when the callback runs; a failed
			// or cancelled login leaves the panel as it was.
			FacebookManager.Instance.Login((result) =>
			{
				if (Facebook.Unity.FB.IsLoggedIn)
				{
					isLoggedIn = true;
					SetUI();
					FacebookManager.Instance.LoginCallback(result);
				}
			});
		}
		else
		{
			FacebookManager.Instance.LogOut();
			isLoggedIn = false;
			SetUI();
		}
	}

	public void OnSavePressed()
	{
		if (nextSaveTime > 0)
		{
			// The remaining time is the deadline minus now, both in ticks. For example, a deadline
			// 90 minutes ahead shows as 1 h 30 min 0 s, while a deadline already passed gives
			// negative ticks and the save goes ahead.
			TimeSpan timeLeft = new TimeSpan(nextSaveTime - DateTime.UtcNow.Ticks);

			Debug.Log(timeLeft.Hours + ": " + timeLeft.Minutes + ":" + timeLeft.Seconds);
			if (timeLeft.Ticks > 0)
			{

				textDesc.text = string.Format(LocalizationManager.GetTranslation("Cloud.SaveTime"), timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
				return;
			}

		}

		// The cooldown message is shown even while a request is running; only after that check
		// does isWorking block a second request.
		if (isWorking) return;

		isWorking = true;

		textDesc.text = LocalizationManager.GetTranslation("Cloud.SaveWait");
		PlayerData.Instance.SaveToCloud((result) =>
		{
			isWorking = false;
			if (result)
			{
				// A successful save blocks loading for 6 hours and further saves for 3 hours; the
				// fields are read back from the prefs so they match what was stored.
				ObscuredPrefs.SetLong(KEY_LOADTIME, DateTime.UtcNow.AddHours(6).Ticks);
				nextLoadTime = ObscuredPrefs.GetLong(KEY_LOADTIME, -1);

				ObscuredPrefs.SetLong(KEY_SAVETIME, DateTime.UtcNow.AddHours(3).Ticks);
				nextSaveTime = ObscuredPrefs.GetLong(KEY_SAVETIME, -1);

				textDesc.text = LocalizationManager.GetTranslation("Cloud.SaveSucc");
			}
			else
				textDesc.text = LocalizationManager.GetTranslation("Cloud.SaveFail");
		});
	}

	public void OnLoadPressed()
	{
		if (nextLoadTime > 0)
		{
			TimeSpan timeLeft = new TimeSpan(nextLoadTime - DateTime.UtcNow.Ticks);

			Debug.Log(timeLeft.Hours + ": " + timeLeft.Minutes + ":" + timeLeft.Seconds);
			if (timeLeft.Ticks > 0)
			{

				textDesc.text = string.Format(LocalizationManager.GetTranslation("Cloud.LoadTime"), timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
				return;
			}

		}

		if (isWorking) return;
		isWorking = true;
		textDesc.text = LocalizationManager.GetTranslation("Cloud.LoadWait");
		// Loading does not change either cooldown; a null result counts as failure and nothing is
		// applied.
		PlayerData.Instance.LoadFromCloud((data) =>
		{
			isWorking = false;
			if (data != null)
			{
				PlayerData.Instance.SetLoadedDataFromCloud(data);
				textDesc.text = LocalizationManager.GetTranslation("Cloud.LoadSucc");
			}
			else
				textDesc.text = LocalizationManager.GetTranslation("Cloud.LoadFail");
		});
	}
}
