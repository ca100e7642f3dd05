/*
 * Describes one kind of quest as parallel arrays: values, rewards and slots share an index, so
 * entry i has target values[i], reward rewards[i] and allowed slot slots[i]. GenerateData picks
 * one entry for a slot and stores its index. The generated value and reward then read that stored
 * entry until the next call. The index starts at 0 before any call.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestTemplate
{
    public enum Type
    {
        None = -1,
        ClickerCases = 0,
        ClickerMoney = 1,
        OpenCases = 2,
        OpenSouvenier = 3,
        OpenStickers = 4,
        MakeTradeUp = 5,
        PurpleToRedTradeUp = 6,
        DefuseBombs = 7,
        FlappyCoins = 8,
        Roulette0 = 9,
        RouletteSpins = 10,
        RouletteRed = 11,
        RouletteBlue = 12,
        DefuseBombLevel5 = 13,
        OpenAnyKnife = 14,
    }

    Type type;
	int[] values;
    int unlockLevel;
	float[] rewards;

	int[] slots;
	int generatedIdx;

    public QuestTemplate(Type type, int unlockLevel, int[] values, float[] rewards, int[] slots)
    {
        this.type = type;
        this.unlockLevel = unlockLevel;
        this.values = values;
        this.rewards = rewards;
        this.slots = slots;
    }

	public Type QuestType { get { return type; } }
    public int UnlockLevel { get { return unlockLevel; } }

    /// <summary>
    /// Collects the indices whose slot matches and picks one uniformly, since the integer
    /// Random.Range excludes its upper bound. For example, slots {1, 2, 1} with slot 1 gives
    /// candidates {0, 2}. HasSlot tells whether any candidate exists.
    /// </summary>
    public void GenerateData(int slot)
	{
		List<int> slotIdx = new List<int>();
		for (int i = 0; i < slots.Length; i++)
		{
			if(slots[i] == slot)
				slotIdx.Add(i);
		}

		int idx = Random.Range(0, slotIdx.Count);
		generatedIdx = slotIdx[idx];
	}

	public int GetGeneratedValue()
	{
		return values[generatedIdx];
	}

	public float GetGeneratedReward()
	{
		return rewards[generatedIdx];
	}

	/// <summary>
	/// Returns the reward of the first entry whose value matches, or 0 when none matches.
	/// </summary>
	public float GetRewardByValue(int value)
	{
		for (int i = 0; i < values.Length; i++)
		{
			if (value == values[i])
				return rewards[i];
		}
		return 0;
	}

	public bool HasSlot(int slot)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] == slot)
				return true;
		}
		return false;
	}
}
