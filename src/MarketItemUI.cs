/*
 * Drives one market row for a case. Init reads the case template, the rank lock and the base
 * price. SetAmount scales the price by a purchase quantity and decides whether the player can
 * afford it. OnButtonClicked then charges the player and grants cases from those stored values, so
 * Init must run before SetAmount and both before a purchase. A type of 3 switches the row to a
 * second variant of the case: an "_s" sprite, the second price entry, a negated case id and a flag
 * passed to the detail dialog.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class MarketItemUI : MonoBehaviour
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private Text title;
    [SerializeField] private Text desc;
    [SerializeField] private Text buy;
    [SerializeField] private Text buyPrice;
    [SerializeField] private Image imgLock;
    [SerializeField] private Image imgButton;

    private static Vector2 titlePosLocked = new Vector2(61, 23);
    private static Vector2 titlePosUnlocked = new Vector2(61, 0);

    private bool isUnlocked;
    private bool hasMoney;
    private float basePrice;
    private float totalPrice;
    private int count;
    private CaseTemplate caseTemp;
    private int type;

    public void Init(CaseTemplate caseTemplate, int type)
    {
        this.type = type;
        caseTemp = caseTemplate;
        // The row is unlocked once the player's rank value reaches the case's unlock level.
        isUnlocked = Singleton<PlayerData>.Instance.Rank.Value >= caseTemp.unlLevel;
        title.text = caseTemp.names[Util.currLangIdx];
        if (type == 3)
        {
            imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetCaseSprite(caseTemp.image + "_s");
        }
        else
        {
            imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetCaseSprite(caseTemp.image);
        }
        imgIcon.SetNativeSize();
        buy.enabled = isUnlocked;
        buyPrice.enabled = isUnlocked;
        imgLock.enabled = !isUnlocked;
        if (type == 3)
        {
            basePrice = caseTemp.price[1];
        }
        else
        {
            basePrice = caseTemp.price[0];
        }

        if (!isUnlocked)
        {
            // Market sprite 1 marks a locked row; SetAmount uses 0 for an affordable row and 2 for
            // an unaffordable one.
            imgButton.sprite = Singleton<ResourcesManager>.Instance.GetMarketSprite(1);
            // Locked rows place the title at y 23 instead of 0 and enable the unlock-rank
            // description.
            title.rectTransform.anchoredPosition = titlePosLocked;
            desc.enabled = true;
            desc.text = string.Format(LocalizationManager.GetTranslation("Basic.UnlockAt"), LocalizationManager.GetTranslation("Rank." + caseTemplate.unlLevel));
        }
        else
        {
            title.rectTransform.anchoredPosition = titlePosUnlocked;
            desc.enabled = false;
        }
    }

    public void SetAmount(int count)
    {
        this.count = count;
        // For example, basePrice 2.5 and count 4 give a totalPrice of 10, which is both displayed
        // and compared with the player's money.
        totalPrice = basePrice * count;
        // Locked rows skip the price and affordability update, so hasMoney keeps its earlier
        // value; purchases are still blocked by isUnlocked.
        if (isUnlocked)
        {
            buyPrice.text = Util.GetFormattedMoney(totalPrice);
            hasMoney = Singleton<PlayerData>.Instance.MoneyValue >= totalPrice;
            if (hasMoney)
            {
                imgButton.sprite = Singleton<ResourcesManager>.Instance.GetMarketSprite(0);
                buyPrice.color = Util.COLOR_BUTTON_GREEN;
                buy.color = Util.COLOR_BUTTON_GREEN;
            }
            else
            {
                imgButton.sprite = Singleton<ResourcesManager>.Instance.GetMarketSprite(2);
                buyPrice.color = Util.COLOR_TEXT_GREY;
                buy.color = Util.COLOR_TEXT_GREY;
            }
        }
    }

    public void SetPosition(int col, int row)
    {
        // Grid layout of 475 units per column and 125 units downward per row, so col 1, row 2
        // lands at (475, -250).
        GetComponent<RectTransform>().anchoredPosition = new Vector2(col * 475f, row * -125f);
    }

    public void OnButtonClicked()
    {
        // Special pattern cases send the player to the shop screen without checking the lock or
        // the price.
        if (caseTemp is SpecialPatternCaseTemplate)
        {
            Singleton<SceneManager>.Instance.GetActiveSceneScreenManager().ChangeScreen(ScreenManager.ScreenType.Shop);
        }
        else if (isUnlocked && hasMoney)
        {
            // The price is deducted as a negative money change and shown as negative floating text
            // at the pointer before the cases are added.
            Singleton<PlayerData>.Instance.ChangeMoney(-totalPrice, PlayerData.MoneyTypeEarn.Other);
            Singleton<ClicksTextController>.Instance.ShowTextPointerPos(Util.GetFormattedMoney(totalPrice), ClicksTextController.COLOR_MONEY_NEG);
            if (type == 3)
            {
                Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(-caseTemp.id, count, false, true);
            }
            else
            {
                Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(caseTemp.id, count, false, true);
            }
            EventManager.Broadcast(EVENT.MARKET_BUY);
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        }
        else
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuNegative);
        }
    }

    public void OnDetailClicked()
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        BaseSceneManager<GameSceneManager>.Instance.DialogManager.ShowCaseDetail(caseTemp, false, type == 3);
    }
}
