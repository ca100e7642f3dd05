/*
 * Static helpers that turn gameplay, monetization and ad events into Facebook app events. Each
 * call builds a fresh parameter dictionary. Most send a value of 1, but LogCaseOpen sends its
 * count. LogIAP also records a Facebook purchase and sends an af_purchase rich event to AppsFlyer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

using CodeStage.AntiCheat.ObscuredTypes;

public static class Analytics
{
	/// <summary>
	/// The reward is sent as the enum member name, so renaming a LuckyWheel.Type member changes the
	/// reported value.
	/// </summary>
	public static void LogLuckyWheel(LuckyWheel.Type type, bool freeSpin)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Reward"] = type.ToString();
		eventParams["FreeSpin"] = freeSpin;

		FB.LogAppEvent(
			"GpLuckyWheel", 1,
			eventParams
			);
	}

	/// <summary>
	/// Rank travels as an int, while the placement string is passed through unchanged.
	/// </summary>
	public static void LogRate(string placement, int rankValue)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Placement"] = placement;
		eventParams["Rank"] = rankValue;

		FB.LogAppEvent(
			"GpRate", 1,
			eventParams
			);
	}

	/// <summary>
	/// Only the product name goes into the Facebook parameters; the price and currency are separate
	/// arguments to LogPurchase.
	/// </summary>
	public static void LogIAP(string productName, float priceAmount, string priceCurrency)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Product"] = productName;

		FB.LogPurchase(priceAmount, priceCurrency, eventParams);

        #region AF Genuine Revenue
        //AF Genuine Revenue
        string eventname = "af_purchase";
        // AppsFlyer takes string values only, so a separate string dictionary is built for it.
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
		eventValue.Add("af_content_type", productName);
		// InvariantCulture keeps a dot as the decimal separator on comma locales; for example,
		// 4.99 is sent as "4.99", not "4,99".
		eventValue.Add("af_revenue", priceAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
		eventValue.Add("af_currency", priceCurrency);
		AppsFlyer.trackRichEvent(eventname, eventValue);
		#endregion
	}

	/// <summary>
	/// Shares the MonVideoAd event name with LogNoVideo; only the Success flag tells a completed
	/// video from an unavailable one.
	/// </summary>
	public static void LogVideoCompleted(VIDEO_LOCATION location)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Success"] = true;
		eventParams["Location"] = location.ToString();

		FB.LogAppEvent(
			"MonVideoAd", 1,
			eventParams
			);
	}

	/// <summary>
	/// Called by AdsManager when no rewarded video is loaded, before the error dialog is shown.
	/// </summary>
	public static void LogNoVideo(VIDEO_LOCATION location)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Success"] = false;
		eventParams["Location"] = location.ToString();

		FB.LogAppEvent(
			"MonVideoAd", 1,
			eventParams
			);
	}

	/// <summary>
	/// Location is always the fixed text "MenuClick", whatever screen led to the interstitial.
	/// </summary>
	public static void LogInterstitial()
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Success"] = true;
		eventParams["Location"] = "MenuClick";

		FB.LogAppEvent(
			"MonInterstitial", 1,
			eventParams
			);
	}

	/// <summary>
	/// Sends the rank reached after the change, not the previous one.
	/// </summary>
	public static void LogRankUp(int newRank)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Rank"] = newRank;

		FB.LogAppEvent(
			"GpRankUp", 1,
			eventParams
			);
	}

	/// <summary>
	/// The quest type goes as its enum name, and the slot as a number.
	/// </summary>
	public static void LogQuestCompleted(QuestTemplate.Type type, int slot)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Type"] = type.ToString();
		eventParams["Slot"] = slot;

		FB.LogAppEvent(
			"GpQuestComplete", 1,
			eventParams
			);
	}

	/// <summary>
	/// Here "Type" holds the free-form upgrade name passed by the caller.
	/// </summary>
	public static void LogUpgrade(string name, int level)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Type"] = name;
		eventParams["Level"] = level;

		FB.LogAppEvent(
			"GpUpgrade", 1,
			eventParams
			);
	}
	
	/// <summary>
	/// The float reward and int level are boxed into the object dictionary as they are.
	/// </summary>
	public static void LogDefuse(int level, float reward)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Reward"] = reward;
		eventParams["Level"] = level;

		FB.LogAppEvent(
			"GpDefuse", 1,
			eventParams
			);
	}

	public static void LogFlappy(int score, float reward)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Reward"] = reward;
		eventParams["Score"] = score;

		FB.LogAppEvent(
			"GpFlappy", 1,
			eventParams
			);
	}
	
	/// <summary>
	/// Reported under GpClickerMoney with the tap count and the money earned.
	/// </summary>
	public static void LogClicker(int taps, float reward)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Reward"] = reward;
		eventParams["Taps"] = taps;

		FB.LogAppEvent(
			"GpClickerMoney", 1,
			eventParams
			);
	}

	private static Dictionary<string, int> dictLuckyWheel = new Dictionary<string, int>();
	private static Dictionary<string, int> dictCases = new Dictionary<string, int>();
	private static Dictionary<string, int> dictGames = new Dictionary<string, int>();
	private static Dictionary<string, int> dictCasino = new Dictionary<string, int>();
	private static Dictionary<string, int> dictAds = new Dictionary<string, int>();
	private static Dictionary<string, int> dictUpgrades = new Dictionary<string, int>();
	private static int tradeUpCount = 0;
	
	public static void LogGameplay(string gameType)
	{
	}

	/// <summary>
	/// One event per finished casino round, with the game name and a win flag.
	/// </summary>
	public static void LogCasino(string gameType, bool win)
    {
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Type"] = gameType;
		eventParams["Win"] = win;
		FB.LogAppEvent("GpCasinoGame", 1, eventParams);
	}
	
	public static void LogPromoCodeUsed(string promoCode)
	{
	}

	/// <summary>
	/// Count is the value summed by Facebook, so opening 5 cases at once logs one event worth 5
	/// rather than five events.
	/// </summary>
	public static void LogCaseOpen(int caseId, int count, bool fastOpen)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Id"] = caseId;
		eventParams["FastOpen"] = fastOpen;

		FB.LogAppEvent(
			"GpCaseOpen", count,
			eventParams
			);
	}

	/// <summary>
	/// Rarity is the raw int level, not a name.
	/// </summary>
	public static void LogTradeUp(int rarity)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["Rarity"] = rarity;

		FB.LogAppEvent(
			"GpTradeUp", 1,
			eventParams
			);
	}

	public static void PostData()
	{

	}

	/// <summary>
	/// These member names are sent as the Location parameter, so renaming one changes the reported
	/// analytics value.
	/// </summary>
	public enum VIDEO_LOCATION
	{
		LuckyWheel,
		SkinQuest,
		BoostFlappy,
		BoostDefuse,
		OfflineIncome,
		SkinsJackpot,
		UserRename
	}
}
