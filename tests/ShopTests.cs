/*
 * Checks the shop dialog's tabs and drop-info dialogs, and purchases answered by StandInStore.
 * Unpaid answers grant nothing and log no purchase event. Paid ones grant premium, no-ads or
 * cases, hide the buy button and are saved without a quit. xUnit builds one instance per test, so
 * Dispose resets AnswerPaid after every test.
 */
using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The shop, with the billing stand-in answering unpaid, and paid only where a test says so.
/// </summary>
public class ShopTests : IDisposable
{
    public void Dispose()
    {
        StandInStore.AnswerPaid = false;
    }

    private static void OpenShop()
    {
        Play.Start();
        World.Do("tap GameSceneManager.OnShopClicked");
        World.Do("wait 1");
    }

    private static bool BuyButtonShown(Component row)
    {
        // Inactive children are searched too, so a hidden buyButton is still found; First throws
        // if the row has none.
        return row.GetComponentsInChildren<UnityEngine.UI.Button>(true).First(b => b.name == "buttonBuy").gameObject.activeSelf;
    }

    [Fact]
    public void ShopTabsDropInfoAndUnpaidPurchasesGrantNothing()
    {
        OpenShop();
        string shown = World.Do("show ShopDialog");
        Assert.Contains("itemPremium/textTitle: Premium", shown);
        Assert.Contains("textTitle: No Ads", shown);

        World.Do("tap ShopDialog.OnSideMenuBtnClicked 1");
        World.Do("wait 1");
        Assert.Contains("textTitle: Legendary Box", World.Do("show ShopDialog"));
        // On tab 1 the fourth row is the Legendary Box.
        World.Do("tap ShopItemUI#3.OnInfoPressed");
        World.Do("wait 1");
        shown = World.Do("show CaseDetailDialog");
        Assert.Contains("textTitle: Legendary Box", shown);
        Assert.Contains("text: AWP | Dragon Lore", shown);
        World.Do("key escape");
        World.Do("wait 1");
        World.Do("tap ShopPremiumItemUI.OnDropInfoPressed");
        World.Do("wait 1");
        Assert.Contains("textTitle: Doppler Case / Ruby Case / Legendary Box", World.Do("show CaseDetailDialog"));
        World.Do("key escape");
        World.Do("wait 1");

        // Buy is pressed on both tabs while payments answer unpaid.
        World.Do("tap ShopItemUI#3.OnBuyPressed");
        World.Do("tap ShopDialog.OnSideMenuBtnClicked 0");
        World.Do("wait 1");
        World.Do("tap ShopItemUI#3.OnBuyPressed");
        World.Do("tap ShopPremiumItemUI.OnBuyPressed");
        World.Do("wait 1");
        PlayerData data = PlayerData.Instance;
        Assert.False(data.PremiumMember.Value);
        Assert.False(data.NoAds.Value);
        Assert.Empty(data.Inventory.Cases);
        Assert.DoesNotContain(FB.LoggedEvents, e => e.StartsWith("fb_mobile_purchase"));
        Assert.Contains("itemPremium/textTitle: Premium", World.Do("show ShopDialog"));
        Assert.True(BuyButtonShown(World.Get<ShopItemUI>(3)));
    }

    [Fact]
    public void APaidPurchaseGrantsPremiumNoAdsOrCasesAndSavesThem()
    {
        OpenShop();
        StandInStore.AnswerPaid = true;
        World.Do("tap ShopPremiumItemUI.OnBuyPressed");
        World.Do("wait 1");
        PlayerData data = PlayerData.Instance;
        Assert.True(data.PremiumMember.Value);
        Assert.Contains("itemPremium/textTitle: Premium (owned)", World.Do("show ShopDialog"));
        Assert.False(BuyButtonShown(World.Get<ShopPremiumItemUI>()));
        // Premium comes with three cases.
        Assert.Equal(new[] { 5001, 5005, 7003 }, data.Inventory.Cases.Keys.OrderBy(k => k));

        ShopItemUI noAds = World.Get<ShopItemUI>(3);
        // On tab 0 the fourth row is No Ads; the second row's pack adds another 5001 case.
        World.Do("tap ShopItemUI#3.OnBuyPressed");
        World.Do("tap ShopItemUI#1.OnBuyPressed");
        World.Do("wait 1");
        Assert.True(data.NoAds.Value);
        Assert.False(BuyButtonShown(noAds));
        Assert.Equal(2, data.Inventory.Cases[5001]);
        // Three paid purchases log three purchase events.
        Assert.Equal(3, FB.LoggedEvents.Count(e => e.StartsWith("fb_mobile_purchase")));

        // Granted purchases are saved at once: a crash now loses nothing.
        World.Restart();
        Assert.True(PlayerData.Instance.PremiumMember.Value);
        Assert.True(PlayerData.Instance.NoAds.Value);
        Assert.Equal(2, PlayerData.Instance.Inventory.Cases[5001]);
    }
}
