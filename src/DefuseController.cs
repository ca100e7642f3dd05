/*
 * Drives one level of the defuse minigame as a small state machine. Init builds the code and
 * durations, and OnUpdate waits beforeStartDelay seconds in BeforeStart before showing the paper.
 * When the paper hides, OnPaperHide moves to Solving, and each frame is then forwarded to the
 * bomb. OnBombFinished scores the round, updates stats and quests, and opens the result dialog.
 * OnBackPressed sets isBackPressed, which makes the paper and bomb callbacks return early, so only
 * one result dialog opens. totalPoints carries over between levels.
 */
using UnityEngine;
using I2.Loc;

public class DefuseController : MonoBehaviour {
    public enum State {
        BeforeStart,
        Paper,
        Solving,
        Completed
    }

    [SerializeField]
    private Bomb bomb;
    [SerializeField]
    private Paper paper;
    [SerializeField]
    private LocalizationParamsManager textLevelParam;

    private float beforeStartDelay = 1.0f;
    private float actBeforeStartDelay;
    private string targetText;
    private float paperDuration;
    private float bombDuration;
    

    private bool isBackPressed;
    private float totalPoints;
    private State state;
    private int level;
    
    public void Init(int level) {
        this.level = level;
        // Fills localization parameter "0" with the level number for the level label.
        textLevelParam.SetParameterValue("0", level.ToString());

        if (level == 1) { // clear total points only when we start level 1
            totalPoints = 0;
        }
        
        state = State.BeforeStart;
        actBeforeStartDelay = 0f;

        GenerateData();

        paper.Init(targetText, paperDuration);
        bomb.Init(bombDuration, targetText, OnBombFinished);

        isBackPressed = false;
    }

    public void OnBackPressed() {
        isBackPressed = true;
        state = State.Completed;

        // Back is reported as a failed round worth 0 points. The last argument is totalPoints
        // divided by the "pu_defumonne" upgrade value.
        DefuseSceneManager.Instance.DialogManager.ShowGameResult(false, level, targetText, bomb.GetSolvedTime(), 0, totalPoints, totalPoints / PlayerData.Instance.Upgrades.GetUpgrade("pu_defumonne").GetCurrentValue());
    }

    public void OnUpdate() {
        if (isBackPressed) { return; }

        if(state == State.BeforeStart) {
            actBeforeStartDelay += Time.deltaTime;

            if(actBeforeStartDelay > beforeStartDelay) {
                actBeforeStartDelay = 0f;

                paper.Show(OnPaperHide);
                state = State.Paper;
            }
        }
        else if(state == State.Solving) {
            bomb.OnUpdate();
        }
    }

    private void GenerateData() {

        // more levels - less time for paper
        paperDuration = 2.2f - level / 10f;
        if(paperDuration < 0.5f) {
            paperDuration = 0.5f;
        }

        // more levels - smaller time
        bombDuration = 10.5f - level / 3f + PlayerData.Instance.Upgrades.GetUpgrade("pu_defutim").GetCurrentValue();

        // every 3 levels - add new number
        targetText = RandomDigits(level / 3 + 4); // minimum 4 digits for minimum code
    }

    /// <summary>
    /// Appends random digits 0 to 9 as text, so leading zeros are kept. A length of 0 gives an
    /// empty string. Level 1 gets 1/3 + 4 = 4 digits, and level 3 gets 5.
    /// </summary>
    public string RandomDigits(int length) {
        string digits = string.Empty;
        for (int i = 0; i < length; i++) {
            int digit = UnityEngine.Random.Range(0, 10);
            digits += digit;
        }
        return digits;
    }

    private void OnPaperHide() {
        // The round was already reported by OnBackPressed, so solving never starts.
        if (isBackPressed) { return; }

        state = State.Solving;
        bomb.StartSolve();
    }

    private void OnBombFinished(bool success) {
        if (isBackPressed) { return; }

        state = State.Completed;
        float points;
        if (success) {
            // level / 3 + 4 is integer division and equals the code length. For level 3 with no
            // time upgrade, bombDuration is 9.5. Solving in 4s gives 100 * (5.5 / 5) + 150 * 2 =
            // 110 + 300 = 410.
            points = 100f * ((bombDuration - bomb.GetSolvedTime()) / (level / 3 + 4)) + 150 * (level - 1); // time bonus + level bonus
        }
        else {
            points = 0;
        }

        totalPoints += points;

        PlayerData.Instance.Stats.ChangeValue((int)StatsList.DefuseBombs, 1);
        // Stores the highest level ever finished, win or lose.
        if (PlayerData.Instance.Stats.GetStat((int)StatsList.DefuseMaxLevel).Value < level) {
            PlayerData.Instance.Stats.SetValue((int)StatsList.DefuseMaxLevel, level);
        }

        PlayerData.Instance.Quests.CheckProgress(QuestTemplate.Type.DefuseBombs, 1);
        if(level == 5) {
            PlayerData.Instance.Quests.CheckProgress(QuestTemplate.Type.DefuseBombLevel5, 1);
        }
        DefuseSceneManager.Instance.DialogManager.ShowGameResult(success, level, targetText, bomb.GetSolvedTime(), points, totalPoints, totalPoints / PlayerData.Instance.Upgrades.GetUpgrade("pu_defumonne").GetCurrentValue());
    }
}
