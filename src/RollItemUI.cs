/*
 * Draws one slot of the roll strip: rarity backgrounds, icon, caption and a StatTrak marker. The
 * template overloads show decoys and draw a fresh pattern phase on each call. The WeaponItem and
 * StickerItem overloads look up the template by id and show a generated prize, taking the phase
 * from the item. Extraordinary weapons are masked by a generic rare sprite and caption unless
 * showSpecial is true. The position helpers change only x on the RectTransform cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class RollItemUI : MonoBehaviour
{
    [SerializeField] private Image imgBg;
    [SerializeField] private Image icon;
    [SerializeField] private Text text;
    [SerializeField] private Image special;
    [SerializeField] private Image imgBgBot;

    /// <summary>
    /// Cached in Awake, so the position helpers work only after Awake has run; CaseRollUI.Update
    /// uses them on every wrap.
    /// </summary>
    private RectTransform rect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    public void Init(WeaponTemplate wt, bool statrak, bool souvenir, bool showSpecial, string[] patterns)
    {
        imgBg.sprite = ResourcesManager.Instance.GetRaritySprite(wt.rarity);
        imgBgBot.sprite = ResourcesManager.Instance.GetRaritySpriteBottom(wt.rarity);
        // Special cases pass showSpecial true so their top items stay visible; otherwise
        // Extraordinary weapons appear only as the generic rare card, while the rarity backgrounds
        // above are still set.
        if (wt.rarity != (int)WeaponRarity.Extraordinary || showSpecial)
        {
            if (patterns == null)
            {
                icon.sprite = DatabaseManager.Instance.GetWeaponSprite(wt.image);
                if (statrak)
                {
                    // StatTrak wins over Souvenir when both flags are set; the caption puts the
                    // localized weapon type and the skin name on separate lines.
                    text.text = $"StatTrak | {ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]}";
                }
                else if (souvenir)
                {
                    text.text = $"Souvenir | {ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]}";
                }
                else
                {
                    text.text = $"{ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]}";
                }
                // The extra image marks only StatTrak, never souvenir.
                special.enabled = statrak;
            }
            else
            {
                // A phase is drawn on every call, so the same decoy template can show a different
                // phase each time it wraps.
                int currPhase = WeaponGenerator.GenerateWeaponPhase(wt, patterns);
                icon.sprite = DatabaseManager.Instance.GetWeaponSprite(wt.phases.images[currPhase]);
                if (statrak)
                {
                    text.text = $"StatTrak | {ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]} | {wt.phases.phaseNames[currPhase]}";
                }
                else if (souvenir)
                {
                    text.text = $"Souvenir | {ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]} | {wt.phases.phaseNames[currPhase]}";
                }
                else
                {
                    text.text = $"{ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]} | {wt.phases.phaseNames[currPhase]}";
                }
                special.enabled = statrak;
            }
        }
        else
        {
            // The masked card also hides the StatTrak marker.
            icon.sprite = DatabaseManager.Instance.GetWeaponRareSprite();
            text.text = $"{I2.Loc.LocalizationManager.GetTranslation("Item.SpecialRare")}";
            special.enabled = false;
        }
        // Runs after the sprite is chosen so the icon takes that sprite's pixel size.
        icon.SetNativeSize();
    }

    public void Init(WeaponItem weapon, bool showSpecial)
    {
        WeaponTemplate wt = DatabaseManager.Instance.GetWeapon(weapon.id);
        imgBg.sprite = ResourcesManager.Instance.GetRaritySprite(wt.rarity);
        imgBgBot.sprite = ResourcesManager.Instance.GetRaritySpriteBottom(wt.rarity);
        if (wt.rarity != (int)WeaponRarity.Extraordinary || showSpecial)
        {
            // A negative phaseIdx means the prize has no phase and uses the base image.
            if (weapon.phaseIdx >= 0)
            {
                icon.sprite = DatabaseManager.Instance.GetWeaponSprite(wt.phases.images[weapon.phaseIdx]);
                if (weapon.statrak)
                {
                    text.text = $"StatTrak | {ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]} | {wt.phases.phaseNames[weapon.phaseIdx]}";
                }
                else if (weapon.souvenier)
                {
                    text.text = $"Souvenir | {ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]} | {wt.phases.phaseNames[weapon.phaseIdx]}";
                }
                else
                {
                    text.text = $"{ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]} | {wt.phases.phaseNames[weapon.phaseIdx]}";
                }
                special.enabled = weapon.statrak;
            }
            else
            {
                icon.sprite = DatabaseManager.Instance.GetWeaponSprite(wt.image);
                if (weapon.statrak)
                {
                    text.text = $"StatTrak | {ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]}";
                }
                else if (weapon.souvenier)
                {
                    text.text = $"Souvenir | {ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]}";
                }
                else
                {
                    text.text = $"{ItemTypeString.ToString((ItemType)wt.weaponType)}\n{wt.skinNames[Util.currLangIdx]}";
                }
                special.enabled = weapon.statrak;
            }
        }
        else
        {
            icon.sprite = DatabaseManager.Instance.GetWeaponRareSprite();
            text.text = $"{I2.Loc.LocalizationManager.GetTranslation("Item.SpecialRare")}";
            special.enabled = false;
        }
        icon.SetNativeSize();
    }

    public void Init(StickerTemplate sticker)
    {
        imgBg.sprite = ResourcesManager.Instance.GetRaritySprite(sticker.rarity);
        imgBgBot.sprite = ResourcesManager.Instance.GetRaritySpriteBottom(sticker.rarity);
        icon.sprite = DatabaseManager.Instance.GetStickerSprite(sticker.image);
        icon.SetNativeSize();
        // Stickers never show the StatTrak marker, and they have no masked card.
        text.text = $"Sticker\n{sticker.names[Util.currLangIdx]}";
        special.enabled = false;
    }

    public void Init(StickerItem stickerItem)
    {
        // A prize sticker holds only an id, so the template is fetched for its art and name.
        StickerTemplate sticker = DatabaseManager.Instance.GetSticker(stickerItem.id);
        imgBg.sprite = ResourcesManager.Instance.GetRaritySprite(sticker.rarity);
        imgBgBot.sprite = ResourcesManager.Instance.GetRaritySpriteBottom(sticker.rarity);
        icon.sprite = DatabaseManager.Instance.GetStickerSprite(sticker.image);
        icon.SetNativeSize();
        text.text = $"Sticker\n{sticker.names[Util.currLangIdx]}";
        special.enabled = false;
    }

    public void SetAnchoredPos(float xPos)
    {
        rect.anchoredPosition = new Vector2(xPos, rect.anchoredPosition.y);
    }

    public void AddAnchoredPos(float dx)
    {
        // Only x changes; y stays where the layout placed it.
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + dx, rect.anchoredPosition.y);
    }
}
