/*
 * Turns ten weapons into one weapon of the next rarity. AddItem records each weapon and its first
 * collection id at the matching slot. Make picks a collection from those slots, draws a weapon of
 * the target rarity from it and sets its wear from the inputs' average float. It then swaps the
 * inputs for the reward in the inventory and updates XP, quests and stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class TradeUpContract
{
    private List<WeaponItem> items;
    private int[] cases;
    private int targetRarity;
    private bool isStatrak;

    public TradeUpContract()
    {
        if (items == null)
        {
            items = new List<WeaponItem>();
        }
        else
        {
            items.Clear();
        }
        cases = new int[10];
    }

    public void AddItem(WeaponItem item)
    {
        WeaponTemplate template = Singleton<DatabaseManager>.Instance.GetWeapon(item.id);
        if(template.collections.Length >= 1)
        {
            // cases is parallel to items: the id is written at the index the item is about to
            // take.
            cases[items.Count] = template.collections[0];
        }
        else
        {
            Debug.Log("ERROR WITH TRADE UP CONTRACT ITEM");
        }

        items.Add(item);
    }

    public void Make()
    {
        if (items.Count != 10)
        {
            Debug.Log("ERROR WITH TRADE UP CONTRACT. ITEMS DOESNT MATCH");
        }

        // Target rarity and the StatTrak flag come from the first item only.
        targetRarity = items[0].rarity + 1;
        isStatrak = items[0].statrak;

        // A uniform pick over the ten slots weights each collection by how many inputs came from
        // it: 7 items from one collection and 3 from another give 70% and 30%.
        CaseTemplate rewardCase = Singleton<DatabaseManager>.Instance.GetCase(cases[Random.Range(0, 10)]);
        while (rewardCase == null)
        {
            rewardCase = Singleton<DatabaseManager>.Instance.GetCase(cases[Random.Range(0, 10)]);
        }

        List<WeaponTemplate> caseWeaponsRarity = new List<WeaponTemplate>();
        WeaponTemplate wt;
        for (int i = 0; i < rewardCase.items.Length; i++)
        {
            wt = Singleton<DatabaseManager>.Instance.GetWeapon(rewardCase.items[i]);
            if (wt.rarity == targetRarity)
            {
                caseWeaponsRarity.Add(wt);
                Debug.Log(wt.skinNames[0]);
            }
        }

        WeaponTemplate reward = caseWeaponsRarity[Random.Range(0, caseWeaponsRarity.Count)];

        WeaponItem rewardItem = WeaponGenerator.Generate(reward, isStatrak, false, GetFloatVal(reward.minWear, reward.maxWear));

        Analytics.LogTradeUp(rewardItem.rarity);

        for (int i = 0; i < items.Count; i++)
        {
            Singleton<PlayerData>.Instance.Inventory.RemoveWeapon(items[i]);
        }

        Singleton<PlayerData>.Instance.Inventory.AddWeapon(rewardItem, true);

        // The XP awarded is the current value of the "pu_xptrad" upgrade, truncated to an int.
        int xpAmount = (int)Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_xptrad").GetCurrentValue();

        PlayerDataHelper.ChangeXP(xpAmount, 1);
        Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.MakeTradeUp, 1);

        if (targetRarity == (int)WeaponRarity.Covert)
        {                                                                   
            Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.PurpleToRedTradeUp, 1);
        }

        Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.Tradeups, 1);
    }

    private float GetFloatVal(float targetMinWear, float targetMaxWear)
    {
        float sumFloat = 0;
        for (int i = 0; i < items.Count; i++)
        {
            sumFloat += items[i].floatVal;
        }

        float averageFloat = sumFloat / 10;
        // The average is mapped linearly into the reward's wear range. For example, ten floats
        // summing to 1.5 average 0.15, and with min 0.06 and max 0.80 the result is 0.74 × 0.15 +
        // 0.06 = 0.171.
        float targetWear = (targetMaxWear - targetMinWear) * averageFloat + targetMinWear;
        return targetWear;
    }
}
