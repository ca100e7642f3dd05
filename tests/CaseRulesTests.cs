using System;
using System.Linq;
using Xunit;

public class CaseRulesTests
{
    private const int Draws = 5000;

    private static CaseOpen Open(int caseId, bool souvenir = false)
    {
        return new CaseOpen(DatabaseManager.Instance.GetCase(caseId), souvenir);
    }

    private static double Share<T>(T[] items, Func<T, bool> which)
    {
        return items.Count(which) / (double)items.Length;
    }

    private static void MaxOut(string upgrade)
    {
        UpgradeItem item = PlayerData.Instance.Upgrades.GetUpgrade(upgrade);
        while (item.currLevel < item.maxLevel)
            item.Upgrade();
    }

    /// <summary>
    /// The tier is round(p^x * (tiers - 1)) for x even in [0, 10]: the Starter Case's five tiers at p = 0.4 give the
    /// chances its contents list shows (77.3 % Mil-Spec, 1.46 % for the knife); p = 0.65 at the top upgrade level.
    /// </summary>
    [Fact]
    public void RarityDrawFollowsTheUpgradeWeightedTiersOrTheCasePercentTable()
    {
        Cases.Start();
        WeaponItem[] starter = Open(1).GenerateReward(Draws);
        Assert.All(starter, w => Assert.Contains(w.id, DatabaseManager.Instance.GetCase(1).items));
        Assert.InRange(Share(starter, w => w.rarity == 2), 0.75, 0.80);
        Assert.InRange(Share(starter, w => w.rarity == 6), 0.008, 0.022);
        StickerItem[] stickers = Open(300).GenerateRewardSticker(Draws);
        Assert.InRange(Share(stickers, s => s.rarity == 2), 0.82, 0.88);
        Assert.InRange(Share(stickers, s => s.rarity == 4), 0.02, 0.045);

        MaxOut("pu_btrwpn");
        starter = Open(1).GenerateReward(Draws);
        Assert.InRange(Share(starter, w => w.rarity == 2), 0.49, 0.545);
        Assert.InRange(Share(starter, w => w.rarity == 6), 0.022, 0.042);

        // A special case draws from its own percent table (30 % for its first item, 4 % for its last).
        WeaponItem[] special = Open(9009).GenerateReward(Draws);
        Assert.InRange(Share(special, w => w.id == 43), 0.28, 0.32);
        Assert.InRange(Share(special, w => w.id == 61), 0.03, 0.05);
    }

    [Fact]
    public void StatTrakIsRolledAtTheUpgradePercentAndNeverForSouvenirsTablesOrValueCases()
    {
        Cases.Start();
        WeaponItem[] starter = Open(1).GenerateReward(Draws);
        Assert.InRange(Share(starter, w => w.statrak), 0.04, 0.06);
        Assert.All(starter, w => Assert.Equal(Prices(w)[Util.GetWeaponWearIdx(w.floatVal)], w.price));
        MaxOut("pu_morstrck");
        Assert.InRange(Share(Open(1).GenerateReward(Draws), w => w.statrak), 0.18, 0.22);

        WeaponItem[] souvenirs = Open(38, true).GenerateReward(500);
        Assert.All(souvenirs, w => Assert.True(w.souvenier && !w.statrak));
        Assert.All(souvenirs, w => Assert.Equal(Prices(w)[Util.GetWeaponWearIdx(w.floatVal)], w.price));
        Assert.DoesNotContain(Open(9009).GenerateReward(500), w => w.statrak);

        // A value case pays only wears priced inside its window ($0.50 to $6).
        WeaponItem[] value = Open(7004).GenerateReward(500);
        Assert.All(value, w => Assert.True(!w.statrak && w.price >= 0.5 && w.price <= 6, w.id + " $" + w.price));
    }

    private static double[] Prices(WeaponItem w)
    {
        WeaponTemplate wt = DatabaseManager.Instance.GetWeapon(w.id);
        return w.statrak ? wt.pricesStatrak : w.souvenier ? wt.pricesSouvenier : wt.prices;
    }

    [Fact]
    public void WearBandsSetTheWearAndThePriceFromTheMatchingList()
    {
        Cases.Start();
        WeaponTemplate berettas = DatabaseManager.Instance.GetWeapon(26);
        float[] floats = { 0f, 0.069f, 0.07f, 0.149f, 0.15f, 0.379f, 0.38f, 0.449f, 0.45f, 1f };
        string[] wears = { "FN", "FN", "MW", "MW", "FT", "FT", "WW", "WW", "BS", "BS" };
        for (int i = 0; i < floats.Length; i++)
        {
            WeaponItem w = WeaponGenerator.Generate(berettas, false, false, floats[i]);
            Assert.Equal(wears[i], Util.GetWeaponWearShort(w.floatVal));
            Assert.Equal(berettas.prices[i / 2], w.price);
            Assert.Equal(berettas.pricesStatrak[i / 2], WeaponGenerator.Generate(berettas, true, false, floats[i]).price);
            Assert.Equal(i / 2, Util.GetWeaponWearIdx(WeaponGenerator.GetRandomFloatByIndex(i / 2)));
        }
        Assert.Equal(0.18, WeaponGenerator.Generate(DatabaseManager.Instance.GetWeapon(10), false, true, 0.01f).price);

        // Random floats stay in the skin's range and off wears it has no price for (this one has no Factory New).
        WeaponTemplate pulse = DatabaseManager.Instance.GetWeapon(44);
        for (int i = 0; i < 300; i++)
        {
            WeaponItem w = WeaponGenerator.Generate(pulse, false, false);
            Assert.InRange(w.floatVal, pulse.minWear, pulse.maxWear);
            Assert.Equal(pulse.prices[Util.GetWeaponWearIdx(w.floatVal)], w.price);
        }

        // Pattern cases add a phase of the case's names and multiply the price by that phase's factor.
        foreach (WeaponItem w in Open(5005).GenerateReward(200))
        {
            WeaponTemplate wt = DatabaseManager.Instance.GetWeapon(w.id);
            Assert.InRange(w.phaseIdx, 0, 3);
            Assert.Equal(Prices(w)[Util.GetWeaponWearIdx(w.floatVal)] * wt.phases.priceMultipliers[w.phaseIdx], w.price, 6);
        }
    }
}
