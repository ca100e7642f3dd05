/*
 * Runs a two-sided case battle, one round per button press. Init sets up both players and both
 * rolls, and subscribes to the static roll-finished event. NextRoll draws both rewards, stores
 * them and starts both spins. Each spin's finish event is counted, and after the second one the
 * totals update and the button offers the next round, a win, a loss or a tie-breaker. When the
 * result is final, a click or back press calls EndGame, which settles stats and items.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class CaseBattleRoll : MonoBehaviour
{
    [SerializeField] private CaseRollUI[] caseRolls;
    [SerializeField] private CaseBattlePlayerUI[] playerUIs;

    [SerializeField] private Image imgButton;
    [SerializeField] private Text textButton;

    private CaseBattleCase data;
    /// <summary>
    /// Counts finish events in the current round; NextRoll resets it, and a value of two means both
    /// sides have stopped.
    /// </summary>
    private int rollFinishCounter;
    private int rollsDone;
    /// <summary>
    /// Static, so every instance shares it; it is true from NextRoll until both rolls have
    /// finished.
    /// </summary>
    public static bool isRolling;

    /// <summary>
    /// Set when the totals are equal after the last planned round; it allows another round past
    /// count.
    /// </summary>
    private bool deciderRoll;

    private CaseBattleScreen parentScreen;

    public void Init(CaseBattleCase data, CaseBattleScreen parentScreen)
    {
        this.parentScreen = parentScreen;
        this.data = data;
        rollsDone = 0;
        isRolling = false;
        deciderRoll = false;

        // Removed first, so that a later Init does not add the handler once more.
        CaseRollUI.OnRollFinished -= OnRollFinished;
        CaseRollUI.OnRollFinished += OnRollFinished;

        Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textButton, imgButton);
        textButton.text = LocalizationManager.GetTranslation("Dialog.CaseOpen.Roll") + " 1" + "/" + data.count;

        playerUIs[0].Init(Singleton<PlayerData>.Instance.PlayerAvatar, Singleton<PlayerData>.Instance.PlayerAvatar.playerName);
        // Random.Range(1, 9) picks opponent avatar index 1 to 8.
        playerUIs[1].Init(GamesConfig.Avatars[Random.Range(1, 9)], LocalizationManager.GetTranslation("Basic.Opponent"));

        caseRolls[0].Activate();
        caseRolls[0].Init();

        caseRolls[1].Activate();
        caseRolls[1].Init();
    }

    private void OnRollFinished(CaseRollUI caseRoll)
    {
        rollFinishCounter++;
        // The event is static, so any CaseRollUI finishing counts here; the round completes on the
        // second call.
        if (rollFinishCounter == 2)
        {
            rollsDone++;

            playerUIs[0].SetRecentUI();
            playerUIs[1].SetRecentUI();

            isRolling = false;

            // Once all planned rounds are done, or after a tie-breaker, totals are compared. A win
            // or loss clears deciderRoll, and a tie sets it; e.g. a tie after round 3 of 3 lets
            // the next click play round 4.
            if (rollsDone == data.count || deciderRoll)
            {
                Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textButton, imgButton);

                if(playerUIs[0].CurrValue > playerUIs[1].CurrValue)
                {
                    deciderRoll = false;
                    textButton.text = LocalizationManager.GetTranslation("Roulette.Win");
                }
                else if (playerUIs[0].CurrValue < playerUIs[1].CurrValue)
                {
                    textButton.text = LocalizationManager.GetTranslation("Roulette.Lost");
                    deciderRoll = false;
                }
                else
                {
                    deciderRoll = true;
                    textButton.text = LocalizationManager.GetTranslation("Battle.DecideRoll");
                }

                
            }
            else
            {
                // The label shows the upcoming round, e.g. 2/3 after the first of three.
                int roll = rollsDone + 1;

                Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textButton, imgButton);
                textButton.text = LocalizationManager.GetTranslation("Dialog.CaseOpen.Roll") + " " + roll + "/" + data.count;
            }
        }
    }

    public void OnBackPressed()
    {
        if (isRolling)
        {
            return;
        }

        // Back only works once the result is known. During the rounds or a pending tie-breaker it
        // does nothing. After a tie-breaker rollsDone is past count, hence >=.
        if (rollsDone >= data.count && !deciderRoll)
        {
            EndGame();
        }
    }

    public void OnRollClicked()
    {
        if (isRolling)
        {
            return;
        }

        // Same end condition as OnBackPressed; otherwise a click starts the next round or the
        // tie-breaker.
        if (rollsDone >= data.count && !deciderRoll)
        {
            EndGame();
        }
        else
        {
            NextRoll();
        }
    }

    private void EndGame()
    {
        // Pools both players' items, so a win hands over the opponent's items as well.
        List<Item> rewards = new List<Item>();

        for (int i =0; i < playerUIs[0].Rewards.Count; i++)
        {
            rewards.Add(playerUIs[0].Rewards[i]);
        }
        for (int i = 0; i < playerUIs[1].Rewards.Count; i++)
        {
            rewards.Add(playerUIs[1].Rewards[i]);
        }

        // Sums every pooled item; a win adds this sum to ItemEarnedInBattle and a loss subtracts
        // the same sum.
        double price = 0;
        for (int i = 0; i < rewards.Count; i++)
        {
            price += rewards[i].price;
        }

        // Only a strictly higher player total wins; the else branch records a loss.
        if (playerUIs[0].CurrValue > playerUIs[1].CurrValue)
        {
            Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.BattleCountWin, 1);
            Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.ItemEarnedInBattle, (float)price);

            Singleton<PlayerData>.Instance.Inventory.AddWeapons(rewards);
            Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowMultipleItems(rewards);
            parentScreen.SetMenuScreen();
        }
        else {
            Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.ItemEarnedInBattle, -(float)price);
            Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.BattleCountLost, 1);
            parentScreen.SetMenuScreen();
        }
    }

    private void NextRoll()
    {
        rollFinishCounter = 0;

        // The first round uses the reset done in Init; later rounds reset both rolls here.
        if (rollsDone > 0)
        {
            caseRolls[0].Init();
            caseRolls[1].Init();
        }

        CaseOpen caseOpen = new CaseOpen(Singleton<DatabaseManager>.Instance.GetCase(data.caseId), false);
        // One CaseOpen draws both rewards: index 0 goes to the player and index 1 to the opponent.
        WeaponItem[] rewards = caseOpen.GenerateReward(2);
        // Both rolls get the same lap count, so they finish close together and update the totals in one
        // step.
        int laps = Random.Range(5, 7);

        // Rewards are stored before the spin; the totals change only in OnRollFinished through
        // SetRecentUI.
        playerUIs[0].AddReward(rewards[0]);
        caseRolls[0].InitData(caseOpen, rewards[0]);
        caseRolls[0].Roll(0, laps);

        playerUIs[1].AddReward(rewards[1]);
        caseRolls[1].InitData(caseOpen, rewards[1]);
        caseRolls[1].Roll(1, laps);

        // Set after both rolls start; OnRollClicked and OnBackPressed ignore input until
        // OnRollFinished clears it.
        isRolling = true;

        Util.SetButtonColor(Util.COLOR_BUTTON_RED, textButton, imgButton);
        textButton.text = LocalizationManager.GetTranslation("Dialog.CaseOpen.Wait");
    }
}
