/*
 * Gives each quest widget the quest at the same index from the player's quest data in Init; back
 * presses return true.
 */
using UnityEngine;

public class QuestsScreen : BaseScreen
{
    [SerializeField] private QuestItemUI[] items;

    protected override string GetTitle()
    {
        return "Quests";
    }

    protected override void Init()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Init(Singleton<PlayerData>.Instance.Quests.GetQuest(i));
        }
    }

    public override bool OnBackPressed()
    {
        return true;
    }
}
