/*
 * Picks a lucky-wheel reward type, hands out the matching reward and supplies a random stop angle
 * for it. GenerateReward stores the type in currentType, and GetReward, GetRotation and RewardItem
 * all read it afterwards, so it has to run before them. Until it runs the type is None, for which
 * RewardItem only logs analytics and GetRotation returns 0.
 */
using UnityEngine;

public class LuckyWheel
{
    public enum Type
    {
        None,
        Money,
        Case,
        GameBoost,
        XPBoost,
        Skin
    }

    /// <summary>
    /// Cumulative thresholds over a roll of 0 to 999, where index i yields enum value i + 1. Money
    /// covers 229 rolls, Case, GameBoost and XPBoost cover 230 each, and Skin covers the last 81.
    /// </summary>
    private static int[] PROBABILITY = new int[] { 229, 459, 689, 919, 1000 };

    private Type currentType;
    private Vector2 textsPos;

    public LuckyWheel()
    {
        textsPos = new Vector2(-210, 225);
    }

    public void GenerateReward(bool isFirstSpin)
    {
        if (isFirstSpin)
        {
            currentType = Type.Skin;
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so the roll is 0 to 999 and always
            // falls below the final threshold of 1000. For example, a roll of 500 fails 229 and
            // 459, passes 689 at index 2 and gives GameBoost.
            int roll = Random.Range(0, 1000);
            for (var i = 0; i < PROBABILITY.Length; i++)
            {
                if (roll < PROBABILITY[i])
                {
                    currentType = (Type)(i + 1);
                    break;
                }
            }

        }      
    }

    public Type GetReward()
    {
        return currentType;
    }

    public void RewardItem(float[] caseReward, float[] skinReward, float moneyReward, int gameReward, int xpReward, bool firstSpin, bool freeSpin)
    {
        Analytics.LogLuckyWheel(currentType, firstSpin || freeSpin);
        switch (currentType)
        {
            case Type.Money:
                Singleton<PlayerData>.Instance.ChangeMoney(moneyReward, PlayerData.MoneyTypeEarn.Other);
                Singleton<ClicksTextController>.Instance.ShowText(textsPos, Util.GetFormattedMoney(moneyReward), ClicksTextController.COLOR_MONEY);
                break;
            case Type.Case:
                // The first two caseReward entries are passed on as the bounds of the random case
                // lookup; skinReward is used the same way below.
                CaseTemplate template = Singleton<DatabaseManager>.Instance.GetRandomCase(caseReward[0], caseReward[1]);

                Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(template.id, 1, true, true);
                break;
            case Type.GameBoost:
                GamesItem.Type gameType;
                // The choice of game widens with unlocks: only Clicker while Flappy is locked, an
                // index of 0–1 once Flappy is unlocked, and 0–2 once Defuse is unlocked too. The
                // index is cast straight to GamesItem.Type.
                if(GamesConfig.IsUnlockedGameType(GamesItem.Type.Flappy))
                {
                    if(GamesConfig.IsUnlockedGameType(GamesItem.Type.Defuse))
                    {
                        gameType = (GamesItem.Type) UnityEngine.Random.Range(0, 3);
                    }
                    else
                    {
                        gameType = (GamesItem.Type)UnityEngine.Random.Range(0, 2);
                    }
                }
                else
                {
                    gameType = GamesItem.Type.Clicker;
                }
                if(gameType == GamesItem.Type.Clicker)
                {
                    // The clicker boost is granted at 100 times gameReward, while Flappy and
                    // Defuse get gameReward unchanged; for example, gameReward 5 gives a clicker
                    // boost of 500.
                    Singleton<PlayerData>.Instance.Boosts.ChangeClicker(gameReward * 100);
                }
                else if(gameType == GamesItem.Type.Flappy)
                {
                    Singleton<PlayerData>.Instance.Boosts.ChangeFlappy(gameReward);
                }
                else if(gameType == GamesItem.Type.Defuse)
                {
                    Singleton<PlayerData>.Instance.Boosts.ChangeDefuse(gameReward);
                }
                break;
            case Type.XPBoost:
                Singleton<PlayerData>.Instance.Boosts.ChangeXP(xpReward);
                break;
            case Type.Skin:
                // The first spin ignores skinReward and always uses fixed bounds of 30 and 60.
                if (firstSpin)
                {
                    WeaponTemplate weaponTemplate = Singleton<DatabaseManager>.Instance.GetRandomWeaponTemplate(30, 60);
                    Singleton<PlayerData>.Instance.Inventory.AddWeapon(WeaponGenerator.Generate(weaponTemplate, false, false, 30, 60, true), true);
                }
                else
                {
                    WeaponTemplate weaponTemplate = Singleton<DatabaseManager>.Instance.GetRandomWeaponTemplate(skinReward[0], skinReward[1]);
                    Singleton<PlayerData>.Instance.Inventory.AddWeapon(WeaponGenerator.Generate(weaponTemplate, false, false, skinReward[0], skinReward[1], true), true);
                }
                break;
        }
    }

    public float GetRotation()
    {
        // Each type maps to one or two angle bands, with a coin flip choosing between the two;
        // Skin has a single band.
        switch (currentType)
        {
            case Type.Money:
                if(Random.Range(0, 2) == 0)
                {
                    return Random.Range(70f, 109f);
                }
                else
                {
                    return Random.Range(262f, 301f);
                }
            case Type.Case:
                if(Random.Range(0, 2) == 0)
                {
                    return Random.Range(28f, 67f);
                }
                else
                {
                    return Random.Range(220f, 260f);
                }
            case Type.GameBoost:
                if (Random.Range(0, 2) == 0)
                {
                    return Random.Range(113f, 150f);
                }
                else
                {
                    return Random.Range(304f, 342f);
                }
            case Type.XPBoost:
                if (Random.Range(0, 2) == 0)
                {
                    return Random.Range(0f, 24f);
                }
                else
                {
                    return Random.Range(179f, 215f);
                }
            case Type.Skin:
                return Random.Range(155f, 175f);
        }
        return 0;
    }
}
