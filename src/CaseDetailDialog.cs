using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists what one case, or several cases together, can drop, as cards with the chance of each
/// drop. Clicking a card opens the price table of that item.
/// </summary>
public class CaseDetailDialog : Dialog, ITemplateContainer
{
    [SerializeField]
    private Text textTitle;
    [SerializeField]
    private Image imgCase;
    [SerializeField]
    private Text textInfo;
    [SerializeField]
    private Text textCount;
    [SerializeField]
    private RectTransform contentParent;
    [SerializeField]
    private ItemUISimple itemPrefab;
    [SerializeField]
    private PriceDetailPopup pricePopup;

    private List<ItemUISimple> items = new List<ItemUISimple>();
    private CaseTemplate[] caseTemps;
    private bool souvenir;

    /// <summary>
    /// One case; showSpecial reveals the hidden rarity-6 drops.
    /// </summary>
    public void Init(CaseTemplate caseTemp, bool sell, bool souvenir, bool showSpecial)
    {
        InitCases(new CaseTemplate[] { caseTemp }, souvenir, showSpecial);
    }

    /// <summary>
    /// Several cases in one list, with their rarity-6 drops hidden.
    /// </summary>
    public void Init(CaseTemplate[] caseTemps, bool sell, bool souvenir)
    {
        InitCases(caseTemps, souvenir, false);
    }

    private void InitCases(CaseTemplate[] caseTemps, bool souvenir, bool showSpecial)
    {
        this.caseTemps = caseTemps;
        this.souvenir = souvenir;
        pricePopup.Disable();

        string title = string.Empty;
        for (int i = 0; i < caseTemps.Length; i++)
        {
            title += (i > 0 ? " / " : string.Empty) + caseTemps[i].names[Util.currLangIdx];
        }
        // Souvenir cases use the souvenir name, image and price, as CaseOpen does.
        if (souvenir)
        {
            title = LocalizationManager.GetTranslation("CaseType.Souvenir") + " | " + title;
        }
        textTitle.text = title;
        imgCase.sprite = Singleton<DatabaseManager>.Instance.GetCaseSprite(caseTemps[0].image + (souvenir ? "_s" : string.Empty));
        imgCase.SetNativeSize();

        int idx = 0;
        bool stickers = false;
        for (int i = 0; i < caseTemps.Length; i++)
        {
            if (caseTemps[i].caseType == CaseType.Sticker)
            {
                stickers = true;
                for (int a = 0; a < caseTemps[i].items.Length; a++)
                {
                    GetItem(idx).Init(Singleton<DatabaseManager>.Instance.GetSticker(caseTemps[i].items[a]));
                    idx++;
                }
            }
            else
            {
                idx = InitWeapons(caseTemps[i], idx, showSpecial);
            }
        }

        for (int i = idx; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        textInfo.text = LocalizationManager.GetTranslation(stickers ? "CaseDetail.InfoStick" : "CaseDetail.InfoWeap");
        textCount.text = string.Format(LocalizationManager.GetTranslation(stickers ? "CaseDetail.Sticker" : "CaseDetail.Weapon"), idx);
    }

    /// <summary>
    /// Adds one card per weapon of the case from card idx on and returns the next free index.
    /// Hidden rarity-6 weapons share one card that carries their summed chance.
    /// </summary>
    private int InitWeapons(CaseTemplate caseTemp, int idx, bool showSpecial)
    {
        float[] chances = GetChances(caseTemp);
        int rareIdx = -1;
        float rareChance = 0;

        for (int a = 0; a < caseTemp.items.Length; a++)
        {
            WeaponTemplate wt = Singleton<DatabaseManager>.Instance.GetWeapon(caseTemp.items[a]);
            if (wt.rarity == (int)WeaponRarity.Extraordinary && !showSpecial)
            {
                rareChance += chances[a];
                if (rareIdx >= 0)
                {
                    GetItem(rareIdx).Init(wt, souvenir, false, -1, rareChance);
                    continue;
                }
                rareIdx = idx;
            }
            GetItem(idx).Init(wt, souvenir, showSpecial, -1, rareIdx == idx ? rareChance : chances[a]);
            idx++;
        }
        return idx;
    }

    /// <summary>
    /// Chance of each item as a fraction. Table cases give it in percent per item. Other cases
    /// draw a rarity tier with the upgrade-weighted roll of CaseOpen, then an item of that tier
    /// evenly.
    /// </summary>
    private float[] GetChances(CaseTemplate caseTemp)
    {
        float[] chances = new float[caseTemp.items.Length];
        float[] table = null;
        if (caseTemp is SpecialCaseTemplate && !(caseTemp as SpecialCaseTemplate).likeNormalCase)
            table = (caseTemp as SpecialCaseTemplate).probabilities;
        else if (caseTemp is SpecialPatternCaseTemplate)
            table = (caseTemp as SpecialPatternCaseTemplate).probabilities;
        else if (caseTemp is ValueCaseTemplate)
            table = (caseTemp as ValueCaseTemplate).probabilities;

        if (table != null)
        {
            for (int i = 0; i < chances.Length && i < table.Length; i++)
            {
                chances[i] = table[i] / 100f;
            }
            return chances;
        }

        List<int> rarities = new List<int>();
        int[] itemRarity = new int[chances.Length];
        for (int i = 0; i < chances.Length; i++)
        {
            itemRarity[i] = Singleton<DatabaseManager>.Instance.GetWeapon(caseTemp.items[i]).rarity;
            if (!rarities.Contains(itemRarity[i]))
                rarities.Add(itemRarity[i]);
        }
        rarities.Sort();

        float p = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_btrwpn").GetCurrentValue();
        for (int i = 0; i < chances.Length; i++)
        {
            int tier = rarities.IndexOf(itemRarity[i]);
            int inTier = 0;
            for (int a = 0; a < itemRarity.Length; a++)
            {
                if (itemRarity[a] == itemRarity[i]) inTier++;
            }
            chances[i] = GetTierChance(p, tier, rarities.Count) / inTier;
        }
        return chances;
    }

    /// <summary>
    /// CaseOpen picks tier round(p^x * (tiers - 1)) with x even in [0, 10]. Tier k is hit while
    /// p^x lies within half a step of k / (tiers - 1), so its chance is the share of x that maps
    /// there.
    /// </summary>
    private static float GetTierChance(float p, int tier, int tiers)
    {
        if (tiers == 1)
            return 1f;
        if (p >= 1f)
            return tier == tiers - 1 ? 1f : 0f;

        float low = (tier - 0.5f) / (tiers - 1);
        float high = (tier + 0.5f) / (tiers - 1);
        double logP = System.Math.Log(p);
        float xMax = low <= 0 ? 10f : Mathf.Clamp((float)(System.Math.Log(low) / logP), 0f, 10f);
        float xMin = Mathf.Clamp((float)(System.Math.Log(high) / logP), 0f, 10f);
        return (xMax - xMin) / 10f;
    }

    private ItemUISimple GetItem(int idx)
    {
        if (idx >= items.Count)
        {
            ItemUISimple item = Instantiate(itemPrefab, contentParent, false);
            item.SetCallerObj(this);
            items.Add(item);
        }
        items[idx].gameObject.SetActive(true);
        return items[idx];
    }

    /// <summary>
    /// A click while a price table is open closes it first, then opens the new one.
    /// </summary>
    public void OnItemClicked(ScriptableObject data, int patternIdx)
    {
        if (!stateActive)
            return;

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

        if (pricePopup.IsVisible())
        {
            pricePopup.Hide(() => ShowPrices(data, patternIdx));
        }
        else
        {
            ShowPrices(data, patternIdx);
        }
    }

    /// <summary>
    /// Value cases only pay out inside their price window, so their table shows just that window.
    /// </summary>
    private void ShowPrices(ScriptableObject data, int patternIdx)
    {
        if (data is StickerTemplate)
        {
            pricePopup.Init(data as StickerTemplate);
        }
        else
        {
            WeaponTemplate wt = data as WeaponTemplate;
            ValueCaseTemplate valueCase = null;
            for (int i = 0; i < caseTemps.Length; i++)
            {
                if (caseTemps[i] is ValueCaseTemplate && System.Array.IndexOf(caseTemps[i].items, wt.id) >= 0)
                    valueCase = caseTemps[i] as ValueCaseTemplate;
            }

            if (valueCase != null)
                pricePopup.Init(wt, valueCase.minPrice, valueCase.maxPrice);
            else
                pricePopup.Init(wt, patternIdx);
        }
        pricePopup.Show(Vector2.zero);
    }

    protected override void OnBackPressedInternal()
    {
        if (pricePopup.IsVisible())
        {
            pricePopup.Hide(null);
            return;
        }
        Hide();
    }

    public void OnClosePressed()
    {
        if (!stateActive)
            return;

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        pricePopup.Disable();
        Hide();
    }
}
