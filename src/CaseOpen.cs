/*
 * Draws random weapons or stickers from one case template and answers questions the UI asks about
 * the case. The constructor picks a drawing mode from the case type. Sticker capsules, ordinary
 * cases and special cases flagged likeNormalCase sort their item ids into buckets by rarity and
 * choose a rarity with a power curve driven by an upgrade value. Other special, pattern and value
 * cases choose from per-item percentage tables. GenerateReward and GenerateRewardSticker build the
 * real prizes, and CaseRollUI calls the same Get methods again to fill the spinning strip with
 * decoys.
 */
using System.Collections.Generic;
using UnityEngine;

public class CaseOpen
{
    private CaseTemplate caseTemp;
    private bool souvenier;
    private bool isCase;
    /// <summary>
    /// Smallest rarity key present; GetRandomWeapon and GetRandomSticker add it to their zero-based
    /// index so the result matches the indexes RarityMapper expects.
    /// </summary>
    private int minRarity;
    /// <summary>
    /// Maps each rarity to the ids of that rarity; stays empty for cases that draw from percentage
    /// tables.
    /// </summary>
    private Dictionary<int, List<int>> itemsByRarity;
    private RarityMapper rarityMapper;
    /// <summary>
    /// Base of the power curve that picks a rarity, read from an upgrade's current value; stays 0
    /// for table-driven cases.
    /// </summary>
    private float probability;

    public CaseOpen(CaseTemplate caseTemp, bool souvenier)
    {
        this.caseTemp = caseTemp;
        this.souvenier = souvenier;
        this.isCase = (caseTemp.id < 1000);
        itemsByRarity = new Dictionary<int, List<int>>();
        if (caseTemp.caseType == CaseType.Sticker)
        {
            probability = PlayerData.Instance.Upgrades.GetUpgrade("pu_btrstic").GetCurrentValue();
            InitStickers();
        }
        else if (caseTemp.caseType == CaseType.Special || caseTemp.caseType == CaseType.PatternCase || caseTemp.caseType == CaseType.ValueCase)
        {
            // A special, pattern or value case gets rarity buckets only when its template is a
            // SpecialCaseTemplate with likeNormalCase set; otherwise itemsByRarity stays empty and
            // the tables are used.
            if ((caseTemp as SpecialCaseTemplate) != null && (caseTemp as SpecialCaseTemplate).likeNormalCase == true)
            {
                probability = PlayerData.Instance.Upgrades.GetUpgrade("pu_btrwpn").GetCurrentValue();
                InitWeapons();
            }
        }
        else
        {
            probability = PlayerData.Instance.Upgrades.GetUpgrade("pu_btrwpn").GetCurrentValue();
            InitWeapons();
        }
    }

    public bool IsSouvenier
    {
        get { return souvenier; }
    }

    public bool IsCase
    {
        get { return isCase; }
    }

    public float GetCasePrice()
    {
        if (souvenier)
        {
            // The souvenir price is at index 1 and the normal price at index 0 of the template's
            // price array.
            return caseTemp.price[1];

        }
        return caseTemp.price[0];
    }

    public int GetCaseID()
    {
        if (souvenier)
        {
            // A negative id marks the souvenir variant, so callers can tell the two apart from one
            // int: souvenir case 12 becomes -12.
            return -caseTemp.id;

        }
        return caseTemp.id;
    }

    public string[] GetPatternsCase()
    {
        if (caseTemp as SpecialPatternCaseTemplate != null)
        {
            return (caseTemp as SpecialPatternCaseTemplate).phaseNames;
        }
        return null;
    }

    public bool IsSpecialCase()
    {
        if (caseTemp.caseType == CaseType.Special)
        {
            // Special cases that behave like normal cases do not count as special here, so their
            // Extraordinary items are masked in the roll strip like ordinary ones.
            return !(caseTemp as SpecialCaseTemplate).likeNormalCase;
        }
        if (caseTemp.caseType == CaseType.PatternCase || caseTemp.caseType == CaseType.ValueCase)
        {
            return true;
        }
        return false;
    }

    public string GetCaseName()
    {
        if (souvenier)
        {
            return $"{I2.Loc.LocalizationManager.GetTranslation("CaseType.Souvenir")} | {caseTemp.names[Util.currLangIdx]}";
        }
        return caseTemp.names[Util.currLangIdx];
    }

    public Sprite GetCaseSprite()
    {
        if (souvenier)
        {
            // Souvenir art is looked up under the base image name with _s appended.
            return DatabaseManager.Instance.GetCaseSprite(caseTemp.image + "_s");
        }
        return DatabaseManager.Instance.GetCaseSprite(caseTemp.image);
    }

    public bool IsStickerCapsule()
    {
        return (caseTemp.caseType == CaseType.Sticker);
    }

    public WeaponItem[] GenerateReward(int count)
    {
        WeaponItem[] weapons = new WeaponItem[count];
        for (int i = 0; i < count; i++)
        {
            WeaponTemplate wt = GetRandomWeapon(true);
            if (caseTemp.caseType == CaseType.PatternCase)
            {
                weapons[i] = WeaponGenerator.Generate(wt, GetRandomStatrak(wt.statrak), souvenier, (caseTemp as SpecialPatternCaseTemplate).phaseNames);
            }
            else if (caseTemp.caseType == CaseType.ValueCase)
            {
                // Value-case prizes never get StatTrak or souvenir, and they are generated within
                // the template's min and max price.
                weapons[i] = WeaponGenerator.Generate(wt, false, false, (caseTemp as ValueCaseTemplate).minPrice, (caseTemp as ValueCaseTemplate).maxPrice, true);
            }
            else
            {
                weapons[i] = WeaponGenerator.Generate(wt, GetRandomStatrak(wt.statrak), souvenier);
            }
        }
        return weapons;
    }

    public StickerItem[] GenerateRewardSticker(int count)
    {
        StickerItem[] stickers = new StickerItem[count];
        for (int i = 0; i < count; i++)
        {
            StickerTemplate st = GetRandomSticker();
            stickers[i] = new StickerItem(st.id, st.price, st.rarity);
        }
        return stickers;
    }

    public WeaponTemplate GetRandomWeapon(bool reward)
    {
        if (caseTemp.caseType != CaseType.Special && caseTemp.caseType != CaseType.PatternCase && caseTemp.caseType != CaseType.ValueCase || caseTemp as SpecialCaseTemplate != null && (caseTemp as SpecialCaseTemplate).likeNormalCase == true)
        {
            // Pow(probability, r), with r uniform in 0..10, falls from 1 toward 0, so for a
            // probability below 1 the top rarity needs r near 0 and most draws land low. Example:
            // with four rarities, probability 0.5 and r = 2 give 0.25 * 3 = 0.75, which rounds to
            // 1, so the second-lowest rarity is drawn. A higher probability shifts draws upward.
            int index = Mathf.RoundToInt(Mathf.Pow(probability, Random.Range(0f, 10f)) * (itemsByRarity.Count - 1)) + minRarity;
            int rarity = rarityMapper.GetRarity(index);
            // Once the rarity is known, every id in that bucket is equally likely.
            return DatabaseManager.Instance.GetWeapon(itemsByRarity[rarity][itemsByRarity[rarity].Count == 1 ? 0 : Random.Range(0, itemsByRarity[rarity].Count)]);
        }
        else if (caseTemp.caseType == CaseType.Special)
        {
            // Percentages are added up in table order, and the first entry whose running total
            // reaches the roll wins: with 30 and 70, a roll of 45 picks the second item.
            float rand = Random.Range(0f, 100f);
            float totalTemp = 0;
            for (int i = 0; i < (caseTemp as SpecialCaseTemplate).probabilities.Length; i++)
            {
                totalTemp += (caseTemp as SpecialCaseTemplate).probabilities[i];
                if (rand <= totalTemp)
                {
                    return DatabaseManager.Instance.GetWeapon((caseTemp as SpecialCaseTemplate).items[i]);
                }
            }
        }
        else if (caseTemp.caseType == CaseType.PatternCase)
        {
            // The same cumulative percentage pick as for special cases, over the pattern
            // template's own table.
            float rand = Random.Range(0f, 100f);
            float totalTemp = 0;
            for (int i = 0; i < (caseTemp as SpecialPatternCaseTemplate).probabilities.Length; i++)
            {
                totalTemp += (caseTemp as SpecialPatternCaseTemplate).probabilities[i];
                if (rand <= totalTemp)
                {
                    return DatabaseManager.Instance.GetWeapon((caseTemp as SpecialPatternCaseTemplate).items[i]);
                }
            }
        }
        else if (caseTemp.caseType == CaseType.ValueCase)
        {
            float rand = Random.Range(0f, 100f);
            float totalTemp = 0;
            for (int i = 0; i < (caseTemp as ValueCaseTemplate).probabilities.Length; i++)
            {
                totalTemp += (caseTemp as ValueCaseTemplate).probabilities[i];
                if (rand <= totalTemp)
                {
                    return DatabaseManager.Instance.GetWeapon((caseTemp as ValueCaseTemplate).items[i]);
                }
            }
        }

        return null;
    }

    public StickerTemplate GetRandomSticker()
    {
        // The same power-curve rarity pick as the weapon path, usable only after InitStickers has
        // filled the buckets.
        int index = Mathf.RoundToInt(Mathf.Pow(probability, Random.Range(0f, 10f)) * (itemsByRarity.Count - 1)) + minRarity;
        int rarity = rarityMapper.GetRarity(index);
        return DatabaseManager.Instance.GetSticker(itemsByRarity[rarity][itemsByRarity[rarity].Count == 1 ? 0 : Random.Range(0, itemsByRarity[rarity].Count)]);
    }

    public bool GetRandomStatrak(bool canStatrak)
    {
        // Special cases flagged likeNormalCase use the upgrade-based chance; other special cases
        // always return their statrakOnly flag, and any case here that is not a
        // SpecialCaseTemplate gets no StatTrak.
        if (caseTemp.caseType == CaseType.Special || caseTemp.caseType == CaseType.ValueCase)
        {
            if (caseTemp as SpecialCaseTemplate != null)
            {
                if ((caseTemp as SpecialCaseTemplate).likeNormalCase == true)
                {
                    if (canStatrak && souvenier == false)
                    {
                        // Integer Random.Range excludes 100, so an upgrade value of 25 accepts
                        // rolls 0..24, a 25% chance; souvenirs never qualify.
                        return Random.Range(0, 100) < (int)PlayerData.Instance.Upgrades.GetUpgrade("pu_morstrck").GetCurrentValue();
                    }
                    return false;
                }
                else
                {
                    return (caseTemp as SpecialCaseTemplate).statrakOnly;
                }
            }
            else
            {
                return false;
            }
        }
        else if (canStatrak && souvenier == false)
        {
            return Random.Range(0, 100) < (int)PlayerData.Instance.Upgrades.GetUpgrade("pu_morstrck").GetCurrentValue();
        }
        return false;
    }

    public void InitStickers()
    {
        for (int i = 0; i < caseTemp.items.Length; i++)
        {
            StickerTemplate st = DatabaseManager.Instance.GetSticker(caseTemp.items[i]);
            // A bucket is created the first time its rarity is seen, so only rarities that
            // actually occur become keys.
            if (!itemsByRarity.ContainsKey(st.rarity))
            {
                itemsByRarity.Add(st.rarity, new List<int>());
            }
            itemsByRarity[st.rarity].Add(st.id);
        }
        minRarity = GetMinRarity();
        // The mapper is built after all buckets exist, because it copies their keys when it is
        // created.
        rarityMapper = new RarityMapper(minRarity, itemsByRarity);
    }

    public void InitWeapons()
    {
        for (int i = 0; i < caseTemp.items.Length; i++)
        {
            WeaponTemplate wt = DatabaseManager.Instance.GetWeapon(caseTemp.items[i]);
            int rarity = wt.rarity;
            if (!itemsByRarity.ContainsKey(rarity))
            {
                itemsByRarity.Add(rarity, new List<int>());
            }
            itemsByRarity[rarity].Add(wt.id);
        }
        minRarity = GetMinRarity();
        rarityMapper = new RarityMapper(minRarity, itemsByRarity);
    }

    private int GetMinRarity()
    {
        int[] rarities = new int[itemsByRarity.Count];
        int i = 0;
        foreach (var item in itemsByRarity)
        {
            rarities[i] = item.Key;
            i++;
        }
        return Mathf.Min(rarities);
    }

    private int GetMaxRarity()
    {
        int[] rarities = new int[itemsByRarity.Count];
        int i = 0;
        foreach (var item in itemsByRarity)
        {
            rarities[i] = item.Key;
            i++;
        }
        return Mathf.Max(rarities);
    }
}
