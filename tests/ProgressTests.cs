/*
 * Checks quests and upgrades. A quest is filled by play and claimed for money, refused a skip
 * offline and skipped for a video online. Each slot draws quests from a given spread at given
 * ranks. Upgrades are refused when locked, unaffordable or maxed, and their price steps are
 * checked. Each test starts with Play.Start, drives screens through World commands and reads
 * PlayerData.Instance.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Scr = ScreenManager.ScreenType;

public class ProgressTests
{
    [Fact]
    public void AQuestProgressesFromPlayPaysWhenClaimedAndIsSkippedForAVideo()
    {
        Play.Start();
        PlayerQuests quests = PlayerData.Instance.Quests;
        // Slot 0 is redrawn until it holds a one-case clicker quest, so a single case tap
        // completes it.
        while (quests.GetQuest(0).Type != QuestTemplate.Type.ClickerCases || quests.GetQuest(0).Value != 1)
            quests.GenerateQuest(0);
        PlayerPrefs.SetFloat("clccasepr", 0.999f);
        Play.Do("tap GamesItem#0.OnButtonClicked", "wait 1", "tap ClickerScreen.OnCaseBtnClicked", "wait 1", "key escape", "wait 1");

        Play.Menu(Scr.Quests);
        string shown = World.Do("show QuestItemUI#0");
        Assert.Contains("textProgress: 1/1", shown);
        Assert.Contains("textButton: Claim", shown);
        float reward = quests.GetQuest(0).RewardVal;
        World.Do("tap QuestItemUI#0.OnButtonClicked");
        // Start money 10 plus the reward; the assert allows no other money from the clicker tap.
        Assert.Equal(10f + reward, Play.Money);
        Assert.Equal(1f, Play.Stat(StatsList.ConsecutiveQuests));
        Assert.Contains("textButton: Skip", World.Do("show QuestItemUI#0"));
        // Slots 1 and 2 are still locked at rank 0.
        Assert.Contains("textDesc: Unlocks at Silver III", World.Do("show QuestItemUI#1"));
        Assert.Contains("textDesc: Unlocks at Silver Elite Master", World.Do("show QuestItemUI#2"));

        // Skipping needs the connection: offline it only tells so.
        Quest open = quests.GetQuest(0);
        Application.internetReachability = NetworkReachability.NotReachable;
        Play.Do("wait 0.1", "tap QuestItemUI#0.OnButtonClicked", "wait 1");
        // Offline, the same quest object stays in slot 0: nothing is replaced.
        Assert.Same(open, quests.GetQuest(0));
        Assert.Contains("InfoDialog", World.Do("show DialogManager"));
        World.Do("tap InfoDialog.OnOkPressed");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Play.Do("wait 1", "tap QuestItemUI#0.OnButtonClicked", "wait 1");
        // Online, the skip replaces slot 0's quest and counts one video skip.
        Assert.NotSame(open, quests.GetQuest(0));
        Assert.Equal(1f, Play.Stat(StatsList.VideoSkinQuest));
    }

    [Fact]
    public void QuestsAreDrawnForTheirSlotFromTheTemplatesOpenAtTheRank()
    {
        Play.Start(rank: 5);
        Play.Menu(Scr.Quests);
        // At rank 5 no slot is locked.
        Assert.DoesNotContain("Unlocks at", World.Do("show QuestsScreen"));

        // Slot 1 draws the easy variants, slot 3 the hard ones; at rank 0 only the rank-0 templates.
        PlayerQuests quests = PlayerData.Instance.Quests;
        PlayerData.Instance.Rank.SetWithoutBroadcast(0);
        // 200 draws per slot, compared by their distinct sorted types and values.
        var slot1 = Enumerable.Range(0, 200).Select(i => { quests.GenerateQuest(0); return quests.GetQuest(0); }).ToList();
        Assert.Equal(new[] { QuestTemplate.Type.ClickerCases, QuestTemplate.Type.ClickerMoney, QuestTemplate.Type.OpenCases },
            slot1.Select(q => q.Type).Distinct().OrderBy(t => t));
        Assert.Equal(new[] { 1, 2, 5, 10 }, slot1.Select(q => q.Value).Distinct().OrderBy(v => v));
        var slot3 = Enumerable.Range(0, 200).Select(i => { quests.GenerateQuest(2); return quests.GetQuest(2); }).ToList();
        Assert.Equal(new[] { 8, 10, 40, 50 }, slot3.Select(q => q.Value).Distinct().OrderBy(v => v));
        // In slot 3, a non-case quest of value 10 pays 5.
        Assert.Equal(5f, slot3.First(q => q.Value == 10 && q.Type != QuestTemplate.Type.OpenCases).RewardVal);

        PlayerData.Instance.Rank.SetWithoutBroadcast(8);
        // At rank 8, 400 draws for slot 2 give 15 distinct quest types.
        var ranked = Enumerable.Range(0, 400).Select(i => { quests.GenerateQuest(1); return quests.GetQuest(1).Type; }).Distinct().ToList();
        Assert.Equal(15, ranked.Count);
    }

    [Fact]
    public void AnUpgradeIsRefusedWhenLockedWithoutTheMoneyAndAtItsMax()
    {
        Play.Start();
        PlayerData.Instance.ChangeMoney(400f);
        Play.Menu(Scr.Upgrades);
        UpgradeItem perClick = PlayerData.Instance.Upgrades.GetUpgrade("pu_perclick");
        float spent = 0;
        for (int level = 0; level < 7; level++)
        {
            // The price is read before the tap, since buying moves it on to the next level's
            // price.
            spent += perClick.GetCurrentPrice();
            World.Do("tap UpgradeItemUI#0.OnBuyClicked");
        }
        // The seven prices sum to 236.
        Assert.Equal(1 + 3 + 7 + 15 + 30 + 60 + 120, spent);
        Assert.Equal(7, perClick.currLevel);
        // An eighth tap at level 7 is refused.
        World.Do("tap UpgradeItemUI#0.OnBuyClicked");
        Assert.Equal(7, perClick.currLevel);
        // 10 plus 400 less 236 leaves 174.
        Assert.Equal(410f - spent, Play.Money);
        Assert.Contains("textPrice: Max", World.Do("show UpgradeItemUI#0"));

        // Critical tap opens at rank 1; money short of a price buys nothing either.
        World.Do("tap UpgradeItemUI#2.OnBuyClicked");
        // At rank 0 the critical upgrade stays at level 0.
        Assert.Equal(0, PlayerData.Instance.Upgrades.GetUpgrade("pu_critical").currLevel);
        // Adding the difference sets money to exactly 1.5.
        PlayerData.Instance.ChangeMoney(1.5f - Play.Money);
        World.Do("tap UpgradeItemUI#1.OnBuyClicked");
        // The case-open upgrade costs more than 1.5, so it stays at level 0 and money is
        // unchanged.
        Assert.Equal(0, PlayerData.Instance.Upgrades.GetUpgrade("pu_caseopen").currLevel);
        Assert.Equal(1.5f, Play.Money);

        // Levels are kept by the next start.
        Play.Restart();
        Assert.Equal(7, PlayerData.Instance.Upgrades.GetUpgrade("pu_perclick").currLevel);
    }
}
