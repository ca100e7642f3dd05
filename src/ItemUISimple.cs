/*
 * Fills one item card from either a weapon template (with an optional souvenir prefix, pattern
 * phase and drop chance) or a sticker template, and forwards taps to the container given through
 * SetCallerObj. Init records the data, pattern index and special flag that OnClick later checks
 * and passes on, so an Init call must come before any click is handled.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Card for one weapon skin or sticker. The owner set through SetCallerObj receives clicks.
/// </summary>
public class ItemUISimple : MonoBehaviour
{

   
   
    [SerializeField] Image imgBg;
    [SerializeField] Image imgBg2;
    [SerializeField] Text text;
    [SerializeField] Image imgIcon;
    [SerializeField] Text textProbability;

    /// <summary>
    /// Null until SetCallerObj runs; OnClick dereferences it without a check.
    /// </summary>
    ITemplateContainer parentObject;
    ScriptableObject data;
    bool showSpecial;
    /// <summary>
    /// A value of -1 means no phase, so the base skin name and image are used; any other value
    /// indexes both wt.phases.phaseNames and wt.phases.images.
    /// </summary>
    int patternIdx;

    public void Init(WeaponTemplate wt, bool souvenir, bool showSpecial, int patternIdx, float  probability)
    {
        this.patternIdx = patternIdx;

        data = wt;
        this.showSpecial = showSpecial;

        imgBg.sprite = Singleton<ResourcesManager>.Instance.GetRaritySprite(wt.rarity);
        imgBg2.sprite = Singleton<ResourcesManager>.Instance.GetRaritySpriteBottom(wt.rarity);

        // Zero or negative hides the chance; otherwise "P2" formats the fraction as a percentage
        // with two decimals, e.g. 0.0523 shows as about 5.23%.
        if (probability > 0)
        {
            textProbability.text = probability.ToString("P2");
        }
        else
        {
            textProbability.text = string.Empty;
        }

        // An extraordinary weapon shown without showSpecial gets a generic label and the shared
        // rare sprite, and the early return keeps its real name and image from being written.
        if (wt.rarity == (int)WeaponRarity.Extraordinary && !showSpecial)
        {
            text.text = LocalizationManager.GetTranslation("Item.SpecialRare");
            imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetWeaponRareSprite();
            imgIcon.SetNativeSize();
            return;
        }

        if (patternIdx == -1)
        {
            if (souvenir)
            {
                text.text = "Souvenir | " + ItemTypeString.ToString((ItemType)wt.weaponType) + "\n" + wt.skinNames[Util.currLangIdx];
            }
            else
            {
                text.text = ItemTypeString.ToString((ItemType)wt.weaponType) + "\n" + wt.skinNames[Util.currLangIdx];
            }

            imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetWeaponSprite(wt.image);
            imgIcon.SetNativeSize();
        }
        else
        {
            if (souvenir)
            {
                text.text = "Souvenir | " + ItemTypeString.ToString((ItemType)wt.weaponType) + "\n" + wt.skinNames[Util.currLangIdx] + " | " + wt.phases.phaseNames[patternIdx];
            }
            else
            {
                text.text = ItemTypeString.ToString((ItemType)wt.weaponType) + "\n" + wt.skinNames[Util.currLangIdx] + " | " + wt.phases.phaseNames[patternIdx];
            }

            imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetWeaponSprite(wt.phases.images[patternIdx]);
            imgIcon.SetNativeSize();
        }
     
    }

    public void Init(StickerTemplate st)
    {
        data = st;

        imgBg.sprite = Singleton<ResourcesManager>.Instance.GetRaritySprite(st.rarity);
        imgBg2.sprite = Singleton<ResourcesManager>.Instance.GetRaritySpriteBottom(st.rarity);
        text.text = "Sticker\n" + st.names[Util.currLangIdx];
        textProbability.text = string.Empty;
        imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetStickerSprite(st.image);
        imgIcon.SetNativeSize();
    }

    public void SetCallerObj(ITemplateContainer parentObj)
    {
        parentObject = parentObj;
    }

    /// <summary>
    /// Taps on the masked extraordinary weapon card are swallowed, so the container never learns
    /// which hidden item sits behind it.
    /// </summary>
    public void OnClick()
    {
        if (data is WeaponTemplate && (data as WeaponTemplate).rarity == (int)WeaponRarity.Extraordinary && !showSpecial)
        {
            return;
        }

        parentObject.OnItemClicked(data, patternIdx);
    }

    
	
}
