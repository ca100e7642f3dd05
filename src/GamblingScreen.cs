/*
 * Initializes every casino item widget in Init and answers back presses with true.
 */
using UnityEngine;

public class GamblingScreen : BaseScreen
{
	[SerializeField] private CasinoItemUI[] items;

	protected override string GetTitle()
	{
		return "Gambling / Casino";
	}

	protected override void Init()
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i].Init();
		}
	}

	public override bool OnBackPressed()
	{
		return true;
	}
}
