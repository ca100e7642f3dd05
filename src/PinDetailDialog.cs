/*
 * Shows one pin set: its title with the owned count against the set size, a row per pin, and a
 * reward button. Init stores the template and subscribes to PINUSE so the view rebuilds whenever a
 * pin is used; closing unsubscribes. InitData reads the owned count, grows and reuses the pool of
 * rows, and sets the reward button. The button is hidden once the reward is collected, green Claim
 * when every pin is owned, and red otherwise. Claiming pays the reward once, marks the set
 * collected and hides the button.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PinDetailDialog : Dialog
{
    [SerializeField]
    private RectTransform rectContent;
    [SerializeField]
    private Image imgTitle;
    [SerializeField]
    private Text textTitle;
    [SerializeField]
    private PinWeaponUI prefabItem;
    [SerializeField]
    private Image imgButtonReward;
    [SerializeField]
    private Text textReward;

    private PinTemplate pinTemplate;
    /// <summary>
    /// Number of owned pins of this set as last read by InitData; OnClaimPressed checks against it.
    /// </summary>
    private int count;
    private List<PinWeaponUI> weapons = new List<PinWeaponUI>();

    protected override void OnBackPressedInternal()
    {
        if (!stateActive)
            return;

        // Every Init adds the handler, so both close paths remove it before hiding.
        EventManager.RemoveHandler(EVENT.PINUSE, OnPinUsed);
        Hide();
    }

    public void OnClosePressed()
    {
        OnBackPressedInternal();
    }

    public void Init(PinTemplate pinTemplate)
    {
        this.pinTemplate = pinTemplate;
        EventManager.AddHandler(EVENT.PINUSE, OnPinUsed);

        InitData();
    }

    private void OnPinUsed()
    {
        InitData();
    }

    private void InitData()
    {
        count = Singleton<PlayerData>.Instance.Pins.GetPinsCount(pinTemplate.id);
        // Example: owning 3 of 5 pins fills the title with the set name, 3 and 5.
        textTitle.text = string.Format(LocalizationManager.GetTranslation("PinDialog.Title"), pinTemplate.name, count , pinTemplate.pins.Length);

        imgTitle.sprite = Singleton<ResourcesManager>.Instance.GetPinSprite(pinTemplate.id);
        imgTitle.SetNativeSize();

        // Rows are only ever added and are reused across templates. Only the first pins.Length
        // rows are re-initialised; the rest, left from a larger set, are hidden.
        if(weapons.Count < pinTemplate.pins.Length)
        {
            for (int i = weapons.Count; i < pinTemplate.pins.Length; i++)
            {
                weapons.Add(Instantiate(prefabItem, rectContent));
            }
        }

        for (int i = 0; i < pinTemplate.pins.Length; i++)
        {
            weapons[i].Init(pinTemplate.id, pinTemplate.pins[i]);
        }
        for (int i = 0; i < weapons.Count; i++)
        {
            weapons[i].gameObject.SetActive(i < pinTemplate.pins.Length);
        }

        if(!Singleton<PlayerData>.Instance.Pins.IsCollected(pinTemplate.id))
        {
            imgButtonReward.gameObject.SetActive(true);

            // Only the colour and text change; the button can still be pressed, and OnClaimPressed
            // does its own count check.
            if (count == pinTemplate.pins.Length)
            {
                Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textReward, imgButtonReward);
                textReward.text = LocalizationManager.GetTranslation("Common.Claim") + " " + Util.GetFormattedMoney(pinTemplate.reward);

            }
            else
            {
                Util.SetButtonColor(Util.COLOR_BUTTON_RED, textReward, imgButtonReward);
                textReward.text = string.Format(LocalizationManager.GetTranslation("Common.Reward"), Util.GetFormattedMoney(pinTemplate.reward));
            }
        }
        else
        {
            imgButtonReward.gameObject.SetActive(false);
        }
    }

    public void OnClaimPressed()
    {
        if (!stateActive)
            return;

        // An incomplete set ignores the press.
        if (count < pinTemplate.pins.Length)
            return;
        
        // The collected check prevents a second payout for the same set.
        if(!Singleton<PlayerData>.Instance.Pins.IsCollected(pinTemplate.id))
        {
            Singleton<PlayerData>.Instance.Pins.AddToCollected(pinTemplate.id);
            Singleton<PlayerData>.Instance.ChangeMoney(pinTemplate.reward, PlayerData.MoneyTypeEarn.Other);
            Singleton<ClicksTextController>.Instance.ShowTextPointerPos(Util.GetFormattedMoney(pinTemplate.reward), ClicksTextController.COLOR_MONEY);
            imgButtonReward.gameObject.SetActive(false);
        }
    }
}
