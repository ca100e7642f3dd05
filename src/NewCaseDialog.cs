/*
 * Announces cases just added to the inventory and offers to open them or, for ordinary cases, sell
 * them. Init looks up the case template by the absolute caseId and shows its name, icon and the
 * added count. It chooses the sound, card background and buttons by case type. Open passes the
 * template, a flag for a negative caseId and a case count to the active scene's dialog manager.
 * Sell removes the added cases, credits their price and shows it at the pointer. Each action ends
 * in the close path, which kills DOTween tweens with id 1 before hiding.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class NewCaseDialog : Dialog
{
    [SerializeField]
    private Text textTitle;
    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Image imgCard;
    [SerializeField]
    private Text textCount;
    [SerializeField]
    private Text textSell;
    [SerializeField]
    private GameObject goSellButton;
    [SerializeField]
    private GameObject goOpenButton;

    private int totalCount;
    private CaseTemplate caseTemp;
    private int caseId;
    private float price;
    private int newAdded;

    public void Init(int caseId, int totalCount, int newAdded)
    {
        this.caseId = caseId;
        this.newAdded = newAdded;
        this.totalCount = totalCount;

        // caseId can be negative; the field keeps the sign, which is passed on as a bool when
        // opening.
        caseTemp = Singleton<DatabaseManager>.Instance.GetCase(Mathf.Abs(caseId));

        textTitle.text = caseTemp.names[Util.currLangIdx];
        imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetCaseSprite(caseTemp.image);
        imgIcon.SetNativeSize();
        textCount.text = newAdded.ToString();

        // Pattern and value cases can't be sold here, and outside the game scene they can't be
        // opened from here either.
        if(caseTemp.caseType == CaseType.PatternCase || caseTemp.caseType == CaseType.ValueCase)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundDrop4);

            goSellButton.SetActive(false);
            imgCard.sprite = Singleton<ResourcesManager>.Instance.GetCardBigBg(6);

            if(Singleton<SceneManager>.Instance.ActiveScene != SceneManager.Scene.Game)
            {
                goOpenButton.SetActive(false);
            }
        }
        else
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundOpenCase);

            goSellButton.SetActive(true);
            // The sale price is half the first listed price per case; e.g. 3 new cases at price 4
            // sell for 6.
            price = newAdded * (caseTemp.price[0] / 2);
            textSell.text = string.Format(LocalizationManager.GetTranslation("Button.Sell.Format"), Util.GetFormattedMoney(price));

            imgCard.sprite = Singleton<ResourcesManager>.Instance.GetCardBigBg(2);
        }
    }

    protected override void OnBackPressedInternal()
    {
        DOTween.Kill(1);
        Hide();
    }

    public void OnClosePressed()
    {
        if (!stateActive)
            return;

        OnBackPressedInternal();
    }
    public void OnOpenPressed()
    {
        if (!stateActive)
            return;

        // Opens at most the configured maximum at once; e.g. with a maximum of 10 and 25 cases,
        // caseCount is 10 while totalCount 25 is still passed on.
        int maxOpens = GamesConfig.GetNumOfMaxCaseOpens();

        int caseCount = maxOpens;

        if (totalCount < maxOpens)
        {
            caseCount = totalCount;
        }

        Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowCaseOpen(new CaseOpen(caseTemp, caseId < 0), caseCount, totalCount);
        OnBackPressedInternal();
    }

    public void OnSellClicked()
    {
        if (!stateActive)
            return;

        // Only the newly added cases are sold, not the whole stack.
        Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(caseId, -newAdded, sell: true);
        Singleton<PlayerData>.Instance.ChangeMoney(price, PlayerData.MoneyTypeEarn.Other);
        Singleton<ClicksTextController>.Instance.ShowTextPointerPos(Util.GetFormattedMoney(price), ClicksTextController.COLOR_MONEY);
        OnBackPressedInternal();
    }
}
