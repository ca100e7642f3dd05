/*
 * Maps consecutive indexes starting at minIdx onto the sorted rarity keys that exist, so gaps
 * between rarity values are skipped: keys 2, 3 and 5 with minIdx 2 map 2 to 2, 3 to 3 and 4 to 5.
 */
using System.Collections.Generic;
using UnityEngine;

public class RarityMapper
{
    private int[] rarities;
    private int[] indexes;

    public RarityMapper(int minIdx, Dictionary<int, List<int>> rarities)
    {
        this.rarities = new int[rarities.Count];
        int count = 0;
        foreach (var item in rarities)
        {
            this.rarities[count] = item.Key;
            count++;
        }
        System.Array.Sort(this.rarities);

        indexes = new int[this.rarities.Length];

        for (int i = 0; i < this.rarities.Length; i++)
        {
            indexes[i] = (minIdx + i);
        }
    }

    public int GetRarity(int index)
    {
        for (int i = 0; i < indexes.Length; i++)
        {
            if (indexes[i] == index)
            {
                return rarities[i];
            }
        }
        // An index outside minIdx to minIdx plus count minus one is logged and gives -1.
        Debug.Log("ERROR: RARity mapper");
        return -1;
    }
}
