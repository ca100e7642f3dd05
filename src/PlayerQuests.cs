using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The three quest slots and the quest table they are drawn from. Slot 1 (index 0) always holds a
/// quest; slots 2 and 3 stay empty until their GameFeature rank, when the quest screen fills them.
/// In the table, slots[i] says which slot a variant is offered in: 1 easy, 2 medium, 3 hard.
/// </summary>
public class PlayerQuests
{
    private const int SLOT_COUNT = 3;

    private static readonly QuestTemplate[] TEMPLATES = new QuestTemplate[]
    {
        new QuestTemplate(QuestTemplate.Type.ClickerCases, 0,
            new int[] { 1, 2, 3, 5, 8, 10 }, new float[] { 0.5f, 1, 1.5f, 2.5f, 4, 5 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.ClickerMoney, 0,
            new int[] { 1, 2, 3, 5, 8, 10 }, new float[] { 0.5f, 1, 1.5f, 2.5f, 4, 5 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.OpenCases, 0,
            new int[] { 5, 10, 15, 25, 40, 50 }, new float[] { 1, 2, 3, 5, 8, 10 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.OpenSouvenier, 1,
            new int[] { 1, 2, 3, 5, 8, 10 }, new float[] { 1.5f, 3, 4.5f, 7.5f, 12, 15 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.OpenStickers, 1,
            new int[] { 5, 10, 15, 20, 30, 40 }, new float[] { 1, 2, 3, 4, 6, 8 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.MakeTradeUp, 4,
            new int[] { 1, 2, 3, 4, 5, 6 }, new float[] { 2, 4, 6, 8, 10, 12 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.PurpleToRedTradeUp, 6,
            new int[] { 1, 2, 3 }, new float[] { 5, 10, 15 }, new int[] { 1, 2, 3 }),
        new QuestTemplate(QuestTemplate.Type.DefuseBombs, 3,
            new int[] { 3, 5, 8, 10, 15, 20 }, new float[] { 1, 2, 3, 4, 6, 8 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.FlappyCoins, 1,
            new int[] { 10, 20, 30, 50, 75, 100 }, new float[] { 1, 2, 3, 5, 7.5f, 10 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.Roulette0, 2,
            new int[] { 1, 2, 3 }, new float[] { 3, 6, 9 }, new int[] { 1, 2, 3 }),
        new QuestTemplate(QuestTemplate.Type.RouletteSpins, 2,
            new int[] { 5, 10, 15, 25, 40, 50 }, new float[] { 1, 2, 3, 5, 8, 10 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.RouletteRed, 2,
            new int[] { 3, 5, 8, 10, 15, 20 }, new float[] { 1, 2, 3, 4, 6, 8 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.RouletteBlue, 2,
            new int[] { 3, 5, 8, 10, 15, 20 }, new float[] { 1, 2, 3, 4, 6, 8 }, new int[] { 1, 1, 2, 2, 3, 3 }),
        new QuestTemplate(QuestTemplate.Type.DefuseBombLevel5, 5,
            new int[] { 1, 2, 3 }, new float[] { 3, 6, 9 }, new int[] { 1, 2, 3 }),
        new QuestTemplate(QuestTemplate.Type.OpenAnyKnife, 8,
            new int[] { 1, 2, 3 }, new float[] { 10, 20, 30 }, new int[] { 1, 2, 3 }),
    };

    private Quest[] quests;

    public PlayerQuests(JSONNode data)
    {
        quests = new Quest[SLOT_COUNT];
        if (data != null)
        {
            JSONArray slots = data.AsArray;
            for (int i = 0; i < slots.Count && i < SLOT_COUNT; i++)
            {
                QuestTemplate.Type type = (QuestTemplate.Type)slots[i]["t"].AsInt;
                if (type != QuestTemplate.Type.None)
                {
                    quests[i] = new Quest(type, slots[i]["v"].AsInt, slots[i]["r"].AsFloat, slots[i]["p"].AsFloat);
                }
            }
        }
        if (quests[0] == null)
        {
            GenerateQuest(0);
        }
    }

    /// <summary>
    /// One entry per slot; an empty slot is saved with type None.
    /// </summary>
    public JSONNode Save()
    {
        JSONArray json = new JSONArray();
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            JSONObject entry = new JSONObject();
            if (quests[i] == null)
            {
                entry.Add("t", (int)QuestTemplate.Type.None);
            }
            else
            {
                entry.Add("t", (int)quests[i].Type);
                entry.Add("v", quests[i].Value);
                entry.Add("r", quests[i].RewardVal);
                entry.Add("p", quests[i].Progress);
            }
            json.Add(entry);
        }
        return json;
    }

    /// <summary>
    /// The quest of slot index 0 to 2, or null while the slot is empty.
    /// </summary>
    public Quest GetQuest(int idx)
    {
        return quests[idx];
    }

    /// <summary>
    /// Replaces the quest of slot index idx with a new one drawn from the templates open at the
    /// player's rank that have a variant for that slot.
    /// </summary>
    public void GenerateQuest(int idx)
    {
        int slot = idx + 1;
        List<QuestTemplate> available = new List<QuestTemplate>();
        for (int i = 0; i < TEMPLATES.Length; i++)
        {
            if (TEMPLATES[i].UnlockLevel <= PlayerData.Instance.Rank.Value && TEMPLATES[i].HasSlot(slot))
            {
                available.Add(TEMPLATES[i]);
            }
        }
        QuestTemplate template = available[Random.Range(0, available.Count)];
        template.GenerateData(slot);
        quests[idx] = new Quest(template.QuestType, template.GetGeneratedValue(), template.GetGeneratedReward(), 0);
    }

    /// <summary>
    /// Adds progress to every unfinished quest of this type.
    /// </summary>
    public void CheckProgress(QuestTemplate.Type type, float amount)
    {
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            if (quests[i] != null && quests[i].Type == type && !quests[i].IsCompleted())
            {
                quests[i].AddProgress(amount);
            }
        }
    }
}
