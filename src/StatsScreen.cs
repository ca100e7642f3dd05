using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists every player statistic as a StatItem row, in the order of StatsList.
/// </summary>
public class StatsScreen : BaseScreen
{
    [SerializeField] private RectTransform contentParent;
    [SerializeField] private StatItem itemPrefab;

    private List<StatItem> items = new List<StatItem>();

    /// <summary>
    /// Values change while other screens are open, so the rows are refreshed on every show.
    /// </summary>
    protected override void Init()
    {
        Array ids = Enum.GetValues(typeof(StatsList));
        for (int i = 0; i < ids.Length; i++)
        {
            if (i >= items.Count)
            {
                items.Add(Instantiate(itemPrefab, contentParent, false));
            }

            Stat stat = Singleton<PlayerData>.Instance.Stats.GetStat((int)ids.GetValue(i));
            items[i].Init(i == ids.Length - 1, stat.GetName(), stat.GetFormattedValue());
        }
    }

    public override bool OnBackPressed()
    {
        return true;
    }
}
