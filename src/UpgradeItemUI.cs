using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of the upgrades screen for one upgrade: icon, title, description, level, value now and at the
/// next level, and the buy button with the price. The owning screen handles the purchase.
/// </summary>
public class UpgradeItemUI : MonoBehaviour
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private Text textTitle;
    [SerializeField] private Text textDesc;
    [SerializeField] private Text textLevel;
    [SerializeField] private Text textValue;
    [SerializeField] private Text textPrice;
    [SerializeField] private Image imgButton;

    private UpgradeItem upgrade;
    private UpgradesScreen parentObj;

    /// <summary>
    /// A locked upgrade shows its unlock rank as the description and hides the price.
    /// </summary>
    public void Init(UpgradeItem upgrade, UpgradesScreen parentObj)
    {
        this.upgrade = upgrade;
        this.parentObj = parentObj;

        bool unlocked = upgrade.IsUnlocked();
        bool maxed = upgrade.currLevel >= upgrade.maxLevel;

        imgIcon.sprite = upgrade.GetImage();
        textTitle.text = upgrade.GetTitle();
        textDesc.text = upgrade.GetDesc();
        textLevel.text = string.Format(LocalizationManager.GetTranslation("Upgrades.Level"), upgrade.currLevel, upgrade.maxLevel);

        // For example "0.05 > 0.07" before the max level and "0.1" at it.
        if (maxed)
        {
            textValue.text = upgrade.GetCurrentValue().ToString("0.####");
        }
        else
        {
            textValue.text = upgrade.GetCurrentValue().ToString("0.####") + " > " + upgrade.GetValueAtLevel(upgrade.currLevel + 1).ToString("0.####");
        }

        textPrice.enabled = unlocked;
        textPrice.text = upgrade.GetCurrentPriceStr();
        imgButton.sprite = Singleton<ResourcesManager>.Instance.GetUpgradeBtnSprite(unlocked, !maxed && Singleton<PlayerData>.Instance.MoneyValue >= upgrade.GetCurrentPrice());
    }

    public void OnBuyClicked()
    {
        parentObj.OnUpgradeClicked(upgrade);
    }
}
