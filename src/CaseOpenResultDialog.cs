/*
 * Shows opened items one at a time, as a weapon or sticker card with wear, float bar, stickers,
 * price and info text, and offers sell, convert-to-chips, move and share actions. Init fills the
 * step list and shows the first item. Each action handler resolves the current item and then calls
 * OnNextClicked, which either shows the next item or hides the dialog after the last one. currItem
 * is shared state: every button acts on whichever item InitData showed last.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;

public class CaseOpenResultDialog : Dialog
{
    [SerializeField]
    Text tFloat = null;
    [SerializeField]
    Text tWear = null;
    [SerializeField]
    Text tPrice = null;

    [SerializeField]
    Image imgIcon = null;
    [SerializeField]
    Image imgStatrak = null;
    [SerializeField]
    Text tWeaponName = null;

    [SerializeField]
    Image imgBg1 = null;
    [SerializeField]
    Image rectFloatSlider = null;
    [SerializeField]
    Image imgFloat = null;
    [SerializeField]
    GameObject goMoveBtn = null;
    [SerializeField]
    GameObject goToChips = null;
    [SerializeField]
    Text textSellBtn = null;
    [SerializeField]
    Text textChipsBtn = null;

    [SerializeField]
    GameObject goNoStickers = null;
    [SerializeField]
    GameObject goStickers = null;
    [SerializeField]
    Text textInfo = null;
    [SerializeField]
    Text textInfoVal = null;
    [SerializeField]
    Text textStickerSlots = null;
    [SerializeField]
    Image[] imgStickers = null;
    [SerializeField]
    Text[] textStickersPlus = null;
    
    /// <summary>
    /// currStep indexes into items; totalSteps is items.Length, or 1 for the single-item overload,
    /// where items stays null.
    /// </summary>
    int currStep;
    int totalSteps;
    Item[] items;

    Item currItem;

    /// <summary>
    /// The array must not be empty, because items[0] is read at once.
    /// </summary>
    public void Init(Item[] items)
    {
        this.items = items;
        totalSteps = items.Length;
        currStep = 0;

        InitData(items[currStep]);
    }

    /// <summary>
    /// With totalSteps 1, the first OnNextClicked hides the dialog and never reads the null items
    /// array.
    /// </summary>
    public void Init(Item item)
    {
        this.items = null;
        totalSteps = 1;
        currStep = 0;

        InitData(item);
    }

    /// <summary>
    /// Fills every card widget for a weapon or a sticker, then sets the chip and move buttons for
    /// both kinds. An item that is neither type skips straight to the button setup.
    /// </summary>
    void InitData(Item item)
    {
        currItem = item;
        if (item is WeaponItem)
        {
            Singleton<AudioManager>.Instance.PlayDropSound(item.rarity);

            var weaponItem = (WeaponItem)item;
            var weaponTemplate = Singleton<DatabaseManager>.Instance.GetWeapon(weaponItem.id);

            imgFloat.enabled = true;
            rectFloatSlider.enabled = true;

            imgBg1.sprite = Singleton<ResourcesManager>.Instance.GetCardBigBg(weaponTemplate.rarity);
            Util.SetWeaponImage(weaponItem, weaponTemplate, imgIcon);
            Util.SetWeaponNameAndIcon(weaponItem, weaponTemplate, tWeaponName, imgStatrak);

            // The wear and float texts are hidden only when both wear limits are negative; the
            // float bar below is still sized in that case.
            if (weaponTemplate.maxWear < 0 && weaponTemplate.minWear < 0)
            {
                tWear.enabled = false;
                tFloat.enabled = false;
            }
            else
            {
                tWear.enabled = true;
                tWear.text = Util.GetWeaponWearShort(weaponItem.floatVal);
                tFloat.enabled = true;
                tFloat.text = weaponItem.floatVal.ToString("N8");
            }
            // The bar gives each wear band 53.6 units, so full bands below idx add idx*53.6 and
            // the current band adds floatVal/border*53.6. For example, with idx 1, a border of
            // 0.15 and a float of 0.12, the width is 53.6 + 0.8*53.6 = 96.48.
            int idx = Util.GetWeaponWearIdx(weaponItem.floatVal);
            float localSize = (1f - ((Util.GetWeaponWearBorders(idx) - weaponItem.floatVal) / Util.GetWeaponWearBorders(idx))) * 53.6f;
            rectFloatSlider.rectTransform.sizeDelta = new Vector2(idx*53.6f + localSize, rectFloatSlider.rectTransform.sizeDelta.y);

            tPrice.text = Util.GetFormattedMoney(weaponItem.price + weaponItem.stickerPrice);

            // The slot count comes from the weapon type, and it decides whether the sticker area
            // or the no-stickers panel is shown.
            var stickerSlot = GamesConfig.StickerSlots(Singleton<DatabaseManager>.Instance.GetWeapon(weaponItem.id).weaponType);
            goStickers.SetActive(stickerSlot > 0);
            goNoStickers.SetActive(stickerSlot == 0);
            int countStickers = 0;
            // Applied stickers fill the first slots with their sprites, and the remaining slots up
            // to textStickersPlus.Length show the plus marker. Both arrays are indexed in step, so
            // they need the same length.
            if (weaponItem.stickers != null)
            {
                countStickers = weaponItem.stickers.Length;

                for (int i = 0; i < countStickers; i++)
                {
                    textStickersPlus[i].enabled = false;
                    imgStickers[i].enabled = true;
                    imgStickers[i].sprite = Singleton<DatabaseManager>.Instance.GetStickerSprite(Singleton<DatabaseManager>.Instance.GetSticker(weaponItem.stickers[i]).image);
                }
                for (int i = countStickers; i < textStickersPlus.Length; i++)
                {
                    textStickersPlus[i].enabled = true;
                    imgStickers[i].enabled = false;
                }
            }
            else
            {
                for (int i = 0; i < textStickersPlus.Length; i++)
                {
                    textStickersPlus[i].enabled = true;
                    imgStickers[i].enabled = false;
                }
            }

            // The slot title is a format string that receives applied and available counts, such
            // as 2 of 4.
            textStickerSlots.text = stickerSlot == 0 ? string.Empty : string.Format(LocalizationManager.GetTranslation("CaseDetail.StickerTitle"), countStickers, stickerSlot);

            textInfo.text = LocalizationManager.GetTranslation("CaseDetail.InfoWeap");
            textInfoVal.text = string.Format(LocalizationManager.GetTranslation("CaseDetail.Weapon"), LocalizationManager.GetTranslation("Rarity." + weaponItem.rarity)) + "\n";

            // When stickers add value, the info text splits the price into its weapon and sticker
            // parts, and the sell button shows their sum.
            if (weaponItem.stickerPrice > 0)
            {
                textInfoVal.text += weaponItem.floatVal.ToString("N8") + "\n" + Util.GetFormattedMoney(weaponItem.price) + " + " + Util.GetFormattedMoney(weaponItem.stickerPrice) +
                    " ( " + LocalizationManager.GetTranslation("InvFiter.Stickers") + " )";
                var price = item.price + weaponItem.stickerPrice;
                textSellBtn.text = string.Format(LocalizationManager.GetTranslation("Button.Sell.Format"), Util.GetFormattedMoney(price));
            }
            else
            {
                textSellBtn.text = string.Format(LocalizationManager.GetTranslation("Button.Sell.Format"), Util.GetFormattedMoney(item.price));
                textInfoVal.text += weaponItem.floatVal.ToString("N8") + "\n" + Util.GetFormattedMoney(weaponItem.price);
            }
        }
        else if (item is StickerItem)
        {
            Singleton<AudioManager>.Instance.PlayDropSound(item.rarity);

            var stickerItem = (StickerItem)item;
            var stickerTemplate = Singleton<DatabaseManager>.Instance.GetSticker(stickerItem.id);
            imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetStickerSprite(stickerTemplate.image);
            imgIcon.SetNativeSize();
            imgStatrak.enabled = false;
            tWeaponName.text = "Sticker | " + stickerTemplate.names[Util.currLangIdx];
            tWear.enabled = false;
            tFloat.enabled = false;
            imgFloat.enabled = false;
            rectFloatSlider.enabled = false;

            imgBg1.sprite = Singleton<ResourcesManager>.Instance.GetCardBigBg(stickerTemplate.rarity);

            tPrice.text = Util.GetFormattedMoney(stickerItem.price);

            goStickers.SetActive(false);
            goNoStickers.SetActive(true);
            textStickerSlots.text = string.Empty;
            textInfo.text = LocalizationManager.GetTranslation("CaseDetail.InfoStick");
            textInfoVal.text = string.Format(LocalizationManager.GetTranslation("CaseDetail.Sticker"), LocalizationManager.GetTranslation("Rarity." + stickerItem.rarity));
            textInfoVal.text += "\n" + Util.GetFormattedMoney(stickerItem.price);

            textSellBtn.text = string.Format(LocalizationManager.GetTranslation("Button.Sell.Format"), Util.GetFormattedMoney(item.price));
        }

        // The chip value is the money value times 100, truncated by the int cast, so a total of
        // 1.235 gives 123 chips. This matches what OnChangeCoinsClicked grants.
        if (GamesConfig.IsGamblingUnlocked())
        {
            goToChips.gameObject.SetActive(true);

            if (item is WeaponItem)
            {
                textChipsBtn.text = string.Format(LocalizationManager.GetTranslation("Button.ToChips.Format"),
                    Util.GetFormattedCoins((int)((item.price + ((WeaponItem)item).stickerPrice) * 100)));
            }
            else
            {
                textChipsBtn.text = string.Format(LocalizationManager.GetTranslation("Button.ToChips.Format"),
                    Util.GetFormattedCoins((int)(item.price * 100)));
            }
        }
        else
        {
            goToChips.gameObject.SetActive(false);
        }
        // Moving is only offered when a single item is shown, which keeps currItem unchanged by
        // the OnNextClicked call that follows the move.
        goMoveBtn.gameObject.SetActive(totalSteps == 1 && GamesConfig.GetCategoryFeature(1).IsUnlocked());
    }

    /// <summary>
    /// Only empty slots react, since filled slots have their image enabled. Clicking one on a
    /// weapon card closes this dialog and opens the sticker-apply dialog for the current item.
    /// </summary>
    public void OnStickerItemClicked(int idx)
    {
        if (imgStickers[idx].enabled) return;

        if (currItem is WeaponItem)
        {
            // Kills the DOTween tweens with id 0 before hiding, as the close path in OnNextClicked
            // also does.
            DOTween.Kill(0, false);
            Hide();
            Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowApplySticker((WeaponItem)currItem);
        }
    }

    /// <summary>
    /// Back behaves like Next, so it walks through the remaining items before closing.
    /// </summary>
    protected override void OnBackPressedInternal()
    {
        OnNextClicked();
    }

    public void OnNextClicked()
    {
        if (!stateActive) return;

        currStep++;
        // Moves to the next item while any remain; after the last one it stops the tweens and
        // hides.
        if (currStep < totalSteps)
        {
            InitData(items[currStep]);
        }
        else
        {
            DOTween.Kill(0, false);
            Hide();
        }
    }

    /// <summary>
    /// Credits the item's price plus any sticker value as money, shows it as floating text, removes
    /// the item from inventory, then moves on.
    /// </summary>
    public void OnSellClicked()
    {
        if (!stateActive) return;

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        double costReward = currItem.price;
        if (currItem is WeaponItem)
        {
            costReward += ((WeaponItem)currItem).stickerPrice;
        }
        Singleton<PlayerData>.Instance.ChangeMoney((float)costReward, PlayerData.MoneyTypeEarn.Other);
        Singleton<ClicksTextController>.Instance.ShowTextPointerPos(Util.GetFormattedMoney(costReward), ClicksTextController.COLOR_MONEY, false, 0);
        Singleton<PlayerData>.Instance.Inventory.RemoveWeapon(currItem);
        OnNextClicked();
    }

    public void OnMoveClicked()
    {
        if (!stateActive) return;
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        // The callback reads the currItem field when it runs, not when it is created; this lines
        // up only because moving is limited to single-item showings.
        Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowMoveItemsDialog(currItem.category, (int cat) =>
        {
            currItem.category = cat;
            EventManager.Broadcast(EVENT.INV_SKINS);
        });
        OnNextClicked();
    }

    /// <summary>
    /// Converts the item into chips at 100 per money unit, truncating the fraction, removes it from
    /// inventory, then advances.
    /// </summary>
    public void OnChangeCoinsClicked()
    {
        if (!stateActive) return;

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

        double costReward = currItem.price + (currItem is WeaponItem ? ((WeaponItem)currItem).stickerPrice : 0);
        Singleton<PlayerData>.Instance.ChangeCoins((int)(costReward * 100), true);
        Singleton<PlayerData>.Instance.Inventory.RemoveWeapon(currItem);
        OnNextClicked();
    }

    /// <summary>
    /// Starts the screenshot-share coroutine on the Casino scene manager when that scene is active,
    /// and on the game scene manager otherwise.
    /// </summary>
    public void OnShareClicked()
    {
        if (Singleton<SceneManager>.Instance.ActiveScene == SceneManager.Scene.Casino)
        {
            StartCoroutine(BaseSceneManager<CasinoSceneManager>.Instance.ShareScreenshot(string.Empty));
        }
        else
        {
            StartCoroutine(BaseSceneManager<GameSceneManager>.Instance.ShareScreenshot(string.Empty));
        }
    }
}
