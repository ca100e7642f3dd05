/*
 * Tracks one quest's progress toward a target value together with its money reward. AddProgress
 * adds to progress and caps it at the target. On reaching the target while the game scene is
 * active, it flags the Quests menu button. IsCompleted compares the floor of progress with the
 * target.
 */
using UnityEngine;

public class Quest
{
    private QuestTemplate.Type type;

    private float reward;
    private int value;
    private float progress;

    public Quest(QuestTemplate.Type type, int value, float reward, float progress)
    {
        this.type = type;
        this.value = value;
        this.reward = reward;
        this.progress = progress;
    }

    public QuestTemplate.Type Type
    {
        get
        {
            return type;
        }
    }

    public string Reward
    {
        get
        {
            return Util.GetFormattedMoney(reward);
        }
    }

    public float RewardVal
    {
        get
        {
            return reward;
        }
    }

    public int Value
    {
        get
        {
            return value;
        }
    }

    public float Progress
    {
        get
        {
            return progress;
        }
    }

    public string GetFormattedProgress()
    {
        if(type == QuestTemplate.Type.ClickerMoney)
        {
            // Money progress is fractional, so both numbers print with two decimals, e.g.
            // "3.50/10.00"; other types print as is, e.g. "3/10".
            return progress.ToString("0.00") + "/" + value.ToString("0.00");
        }

        return progress + "/" + value;
    }

    public bool IsCompleted()
    {
        // AddProgress clamps at value, so a reached target compares equal; 9.99 toward 10 floors
        // to 9 and does not count.
        return System.Math.Floor(progress) == value;
    }

    public void AddProgress(float amount)
    {
        progress += amount;

        if(progress >= value)
        {
            // Once at the cap, each further call clamps again and re-requests the notification,
            // which the button ignores while its badge is already up.
            progress = value;

            if(Singleton<SceneManager>.Instance.ActiveScene == SceneManager.Scene.Game)
            {
                BaseSceneManager<GameSceneManager>.Instance.mainMenu.SetNotification(ScreenManager.ScreenType.Quests);
            }
        }
    }
}
