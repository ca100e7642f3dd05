/*
 * One buy row for a single wear level: it shows the wear name and a chip price and, when the
 * player has enough chips, generates and grants a weapon of that wear.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyWeaponDialogItem : MonoBehaviour
{
	[SerializeField]
	private Text textDesc;
	[SerializeField]
	private Text textPrice;

	[SerializeField]
	private Image imgButton;
	[SerializeField]
	private Text textButton;

	private int chipValue = 0;
	private bool canBuy = false;

	private WeaponTemplate wt;
	private int idx;

	private BuyWeaponDialog dialog;

	public void Init(int idx, double price, WeaponTemplate wt, BuyWeaponDialog dialog)
	{
		this.wt = wt;
		this.idx = idx;
		this.dialog = dialog;

		// A zero or negative price means this wear is not sold, so the row shows "---" and hides
		// its button.
		if (price <= 0)
		{
			canBuy = false;
			textDesc.text = Util.GetWeaponWearByIdxFull(idx);
			textPrice.text = "---";
			imgButton.gameObject.SetActive(false);
		}
		else
		{
			// Money is converted at 120 chips per unit, e.g. a price of 2.5 costs 300 chips;
			// canBuy is fixed here and refreshed only when the dialog calls Init again.
			chipValue = (int)(price * 120.0);
			imgButton.gameObject.SetActive(true);
			if (Singleton<PlayerData>.Instance.CoinsValue >= chipValue)
			{
				canBuy = true;
				Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textButton, imgButton);
			}
			else
			{
				canBuy = false;
				Util.SetButtonColor(Util.COLOR_BUTTON_RED, textButton, imgButton);
			}

			textDesc.text = Util.GetWeaponWearByIdxFull(idx);
			textPrice.text = Util.GetFormattedCoins(chipValue);
		}
	}

	public void OnButtonClicked()
	{
		if (canBuy)
		{
			Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
			WeaponItem weapon = null;
			// A template with both wear bounds negative gets float 0; otherwise the float is drawn
			// for this row's wear index.
			if (wt.minWear < 0f && wt.maxWear < 0f)
			{
				weapon = WeaponGenerator.Generate(wt, false, false, 0f);
			}
			else
			{
				weapon = WeaponGenerator.Generate(wt, false, false, WeaponGenerator.GetRandomFloatByIndex(idx));
			}

			// Deducts the chips, records them as spent in the stats, adds the weapon and closes
			// the dialog.
			Singleton<PlayerData>.Instance.ChangeCoins(-chipValue, true);
			Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.MoneySpentScrap, chipValue);
			Singleton<PlayerData>.Instance.Inventory.AddWeapon(weapon, true);
			dialog.OnClosePressed();
		}
		else
		{
			Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuNegative);
		}
	}
}
