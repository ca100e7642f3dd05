/*
 * Trades money for chips at 1.2 money per 100 chips. The buttons only build up the pending
 * chipsToBuy and moneyToSell, and SetBalanceTexts previews both balances as if the trade were
 * done. PlayerData changes only in OnConfirmPressed. Every handler except Init does nothing unless
 * stateActive is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyChipsDialog : Dialog
{
	[SerializeField]
	private Text textChipsBalance;
	[SerializeField]
	private Text textMoneyBalance;

	private int chipsToBuy = 0;
	private float moneyToSell = 0;

	public void Init()
	{
		chipsToBuy = 0;
		moneyToSell = 0;

		SetBalanceTexts();
	}

	public  void OnAddClicked(int value)
	{
		if (!stateActive)
		{
			return;
		}
		// For example, 500 chips cost 500 / 100 * 1.2 = 6 money.
		float price = (float)value / 100 * 1.2f;
		if (Singleton<PlayerData>.Instance.MoneyValue - moneyToSell >= price)
		{
			moneyToSell += price;
			chipsToBuy += value; 
		}
		else
		{
			// When the full amount costs too much, the rest of the money is spent and the chips it
			// covers are added, truncated.
			float remains = Singleton<PlayerData>.Instance.MoneyValue - moneyToSell;
			if (remains > 0)
			{
				chipsToBuy += (int)(remains * 100 / 1.2f);
				moneyToSell += remains;
			}
		}

		SetBalanceTexts();
	}

	public void OnClearClicked()
	{
		if (!stateActive)
		{
			return;
		}

		chipsToBuy = 0;
		moneyToSell = 0;

		SetBalanceTexts();
	}

	public void OnDivTwoClicked()
	{
		if (!stateActive)
		{
			return;
		}

		// Chips halve with integer division (7 becomes 3) while money halves exactly.
		chipsToBuy = chipsToBuy / 2; ;
		moneyToSell = moneyToSell / 2;

		SetBalanceTexts();
	}

	public void OnTimesTwoClicked()
	{
		if (!stateActive)
		{
			return;
		}

		// Doubling adds the current chip amount again, so it is capped by the remaining money the
		// same way.
		OnAddClicked(chipsToBuy);
	}

	public void OnMaxClicked()
	{
		if (!stateActive)
		{
			return;
		}

		float remains = Singleton<PlayerData>.Instance.MoneyValue - moneyToSell;
		if (remains > 0)
		{
			chipsToBuy += (int)(remains * 100 / 1.2f);
			moneyToSell += remains;

			SetBalanceTexts();
		}
	}

	private void SetBalanceTexts()
	{
		textChipsBalance.text = Util.GetFormattedCoins(Singleton<PlayerData>.Instance.CoinsValue + chipsToBuy);
		textMoneyBalance.text = Util.GetFormattedMoney(Singleton<PlayerData>.Instance.MoneyValue - moneyToSell);
	}

	public void OnConfirmPressed()
	{
		if (!stateActive)
		{
			return;
		}
		if (chipsToBuy > 0 && moneyToSell > 0)
		{
			// Caps the spend at the current balance.
			if (Singleton<PlayerData>.Instance.MoneyValue - moneyToSell < 0)
			{
				moneyToSell = Singleton<PlayerData>.Instance.MoneyValue;
			}

			// Chips are worked out again from the money actually spent, rounded (1.2f is a little
			// over 1.2, so truncating gave 999 for 12 money), and never more than the dialog showed.
			int chips = Mathf.Min(chipsToBuy, Mathf.RoundToInt(moneyToSell * 100 / 1.2f));
			Singleton<PlayerData>.Instance.ChangeMoney(-moneyToSell, PlayerData.MoneyTypeEarn.Other);
			Singleton<PlayerData>.Instance.ChangeCoins(chips, true);
		}
		// Closes whether or not a trade was made.
		OnBackPressed();
	}

	protected override void OnBackPressedInternal()
	{
		Hide();
	}
}
