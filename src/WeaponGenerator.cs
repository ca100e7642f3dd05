using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes WeaponItems from templates. The float falls in the template's wear range and the price is
/// that wear's entry in prices, pricesStatrak or pricesSouvenier, times the phase multiplier when a
/// phase is set. A price of zero or less marks a wear the skin does not come in.
/// </summary>
public static class WeaponGenerator
{
    /// <summary>
    /// FN, MW, FT, WW and BS, bounded by Util.GetWeaponWearBorders.
    /// </summary>
    private const int WEAR_COUNT = 5;

    public static WeaponItem Generate(WeaponTemplate wt, bool statrak, bool souvenir)
    {
        return Create(wt, statrak, souvenir, GetRandomFloat(wt, statrak, souvenir), -1);
    }

    /// <summary>
    /// Pattern cases: as above, plus a random phase among the named ones.
    /// </summary>
    public static WeaponItem Generate(WeaponTemplate wt, bool statrak, bool souvenir, string[] phaseNames)
    {
        return Create(wt, statrak, souvenir, GetRandomFloat(wt, statrak, souvenir), GenerateWeaponPhase(wt, phaseNames));
    }

    /// <summary>
    /// The float is given (trade-ups, bought skins, promo codes) and sets the wear and the price.
    /// </summary>
    public static WeaponItem Generate(WeaponTemplate wt, bool statrak, bool souvenir, float floatVal)
    {
        return Create(wt, statrak, souvenir, floatVal, -1);
    }

    /// <summary>
    /// With pickByPrice the wear is drawn among those whose price lies between minPrice and
    /// maxPrice, so the item is worth a value in that range; if the skin has no such wear it is
    /// generated as usual.
    /// </summary>
    public static WeaponItem Generate(WeaponTemplate wt, bool statrak, bool souvenir, float minPrice, float maxPrice, bool pickByPrice)
    {
        if (pickByPrice)
        {
            List<int> wears = new List<int>();
            for (int i = 0; i < WEAR_COUNT; i++)
            {
                double price = GetPrice(wt, statrak, souvenir, i);
                if (price > 0 && price >= minPrice && price <= maxPrice)
                {
                    wears.Add(i);
                }
            }
            if (wears.Count > 0)
            {
                int wearIdx = wears[Random.Range(0, wears.Count)];
                return Create(wt, statrak, souvenir, GetRandomFloatInWear(wt, wearIdx), -1);
            }
        }
        return Generate(wt, statrak, souvenir);
    }

    /// <summary>
    /// Index into wt.phases of a random phase whose name is one of patterns; any phase when none
    /// matches.
    /// </summary>
    public static int GenerateWeaponPhase(WeaponTemplate wt, string[] patterns)
    {
        List<int> phases = new List<int>();
        for (int i = 0; i < wt.phases.phaseNames.Length; i++)
        {
            if (patterns != null && System.Array.IndexOf(patterns, wt.phases.phaseNames[i]) >= 0)
            {
                phases.Add(i);
            }
        }
        if (phases.Count == 0)
        {
            return Random.Range(0, wt.phases.phaseNames.Length);
        }
        return phases[Random.Range(0, phases.Count)];
    }

    /// <summary>
    /// A random float inside wear band wearIdx, for example 0.07 to 0.15 for MW.
    /// </summary>
    public static float GetRandomFloatByIndex(int wearIdx)
    {
        return Random.Range(GetWearLow(wearIdx), Util.GetWeaponWearBorders(wearIdx));
    }

    private static WeaponItem Create(WeaponTemplate wt, bool statrak, bool souvenir, float floatVal, int phaseIdx)
    {
        double price = GetPrice(wt, statrak, souvenir, Util.GetWeaponWearIdx(floatVal));
        // A skin without wear (both bounds negative) keeps its price under another index, so the
        // first available price is taken.
        if (price <= 0)
        {
            double[] prices = GetPrices(wt, statrak, souvenir);
            for (int i = 0; prices != null && i < prices.Length; i++)
            {
                if (prices[i] > 0)
                {
                    price = prices[i];
                    break;
                }
            }
        }
        if (phaseIdx >= 0)
        {
            price *= wt.phases.priceMultipliers[phaseIdx];
        }
        return new WeaponItem(wt.id, wt.rarity, price, floatVal, phaseIdx, statrak, souvenir);
    }

    /// <summary>
    /// A float in the template's wear range, redrawn inside an available wear when the first draw
    /// lands on a wear the skin does not come in. Skins without wear get 0.
    /// </summary>
    private static float GetRandomFloat(WeaponTemplate wt, bool statrak, bool souvenir)
    {
        if (wt.minWear < 0f && wt.maxWear < 0f)
        {
            return 0f;
        }
        float floatVal = Random.Range(wt.minWear, wt.maxWear);
        if (GetPrice(wt, statrak, souvenir, Util.GetWeaponWearIdx(floatVal)) > 0)
        {
            return floatVal;
        }
        List<int> wears = new List<int>();
        for (int i = 0; i < WEAR_COUNT; i++)
        {
            if (GetWearLow(i) <= wt.maxWear && Util.GetWeaponWearBorders(i) > wt.minWear && GetPrice(wt, statrak, souvenir, i) > 0)
            {
                wears.Add(i);
            }
        }
        if (wears.Count == 0)
        {
            return floatVal;
        }
        return GetRandomFloatInWear(wt, wears[Random.Range(0, wears.Count)]);
    }

    /// <summary>
    /// A float in the part of wear band wearIdx that the template's range covers, or anywhere in
    /// the band when the range misses it.
    /// </summary>
    private static float GetRandomFloatInWear(WeaponTemplate wt, int wearIdx)
    {
        if (wt.minWear < 0f && wt.maxWear < 0f)
        {
            return 0f;
        }
        float low = Mathf.Max(GetWearLow(wearIdx), wt.minWear);
        float high = Mathf.Min(Util.GetWeaponWearBorders(wearIdx), wt.maxWear);
        if (low > high)
        {
            return GetRandomFloatByIndex(wearIdx);
        }
        return Random.Range(low, high);
    }

    private static float GetWearLow(int wearIdx)
    {
        return wearIdx == 0 ? 0f : Util.GetWeaponWearBorders(wearIdx - 1);
    }

    private static double[] GetPrices(WeaponTemplate wt, bool statrak, bool souvenir)
    {
        if (statrak)
        {
            return wt.pricesStatrak;
        }
        if (souvenir)
        {
            return wt.pricesSouvenier;
        }
        return wt.prices;
    }

    private static double GetPrice(WeaponTemplate wt, bool statrak, bool souvenir, int wearIdx)
    {
        double[] prices = GetPrices(wt, statrak, souvenir);
        if (prices == null || wearIdx >= prices.Length)
        {
            return 0;
        }
        return prices[wearIdx];
    }
}
