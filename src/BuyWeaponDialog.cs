/*
 * Shows one weapon template with a buy row per wear level, and each row is given the template's
 * price at its own index. Init registers InitItems for the COINS event, so the rows check again
 * whether they are affordable when the chip balance changes. Closing removes that handler and
 * kills tweens with id 0 before hiding.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyWeaponDialog : Dialog
{
	[SerializeField]
	private BuyWeaponDialogItem[] items;

	[SerializeField]
	private Image imgIcon;
	[SerializeField]
	private Text textTitle;
	[SerializeField]
	private Image imgBg;

	private WeaponTemplate wt;

	public void Init(WeaponTemplate wt)
	{
		this.wt = wt;
		textTitle.text = ItemTypeString.ToString((ItemType)wt.weaponType) + " |\n" + wt.skinNames[Util.currLangIdx];
		imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetWeaponSprite(wt.image);

		Color c = RarityTypeColor.GetColor(wt.rarity);
		imgBg.sprite = Singleton<ResourcesManager>.Instance.GetCardBigBg(wt.rarity);

		EventManager.AddHandler(EVENT.COINS, InitItems);
		InitItems();
	}

	private void InitItems()
	{
		// Row i reads wt.prices[i], so the template needs at least as many prices as there are
		// rows.
		for(int i = 0; i < items.Length; i++)
		{
			items[i].Init(i, wt.prices[i], wt, this);
		}
	}

	protected override void OnBackPressedInternal()
	{
		DG.Tweening.DOTween.Kill(0);
		EventManager.RemoveHandler(EVENT.COINS, InitItems);
		Hide();
	}

	/// <summary>
	/// Rows call this after a purchase as well as the close button.
	/// </summary>
	public void OnClosePressed()
	{
		OnBackPressedInternal();
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
	}
}
