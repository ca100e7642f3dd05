/*
 * Lets the player pick stickers from their inventory and fix them onto one weapon, up to that
 * weapon's free sticker slots. Init must run first: it stores the weapon, works out the free
 * slots, loads the owned stickers and makes itself the content controller of the recycling scroll,
 * which then calls InitItem for each visible cell. Cell clicks come back through OnItemClicked,
 * which updates selectedStickers, the price preview and the apply button colour. OnApplyPressed
 * appends the chosen ids to the weapon, works out its sticker value again, takes the stickers out
 * of the inventory and returns to the weapon detail view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ApplyStickersDialog : Dialog, IWeaponContainer
{
    private WeaponItem currentItem;
    [SerializeField] private LoopVerticalScrollRect scroll;

    [SerializeField]
	private Text textTitle;
	[SerializeField]
	private Text textSubTitle;
	[SerializeField]
	private Text textLiveInfo;

	[SerializeField]
	private Image imgButton;
	[SerializeField] private Text textButton;
	[SerializeField] private Text textNone;
	[SerializeField] private Image imgIcon;

	private List<StickerItem> items;
	/// <summary>
	/// Set by Init to the type's slot count minus the stickers already on the weapon; OnItemClicked
	/// never lets more than this many be selected.
	/// </summary>
	private int freeSlots = 0;
	private int totalSlots = 0;

    private List<StickerItem> selectedStickers = new List<StickerItem>();

	/// <summary>
	/// Clears the scroll cells before hiding and then reopens the detail view of the same weapon;
	/// this runs on back and also after a successful apply.
	/// </summary>
	protected override void OnBackPressedInternal()
    {
        scroll.ClearCells();
        Hide();
		Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowWeaponDetail(currentItem);
    }

	public void Init(WeaponItem item)
	{
        currentItem = item;
        selectedStickers.Clear();

        WeaponTemplate template = Singleton<DatabaseManager>.Instance.GetWeapon(item.id);

        Util.SetWeaponImage(item, template, imgIcon);
        Util.SetWeaponNameAndIcon(item, template, textTitle);

        totalSlots = GamesConfig.StickerSlots(template.weaponType);
        // A null stickers array counts as no stickers; a weapon with every slot used gets zero
        // free slots, and then every new selection is refused.
        int stickersInItem = item.stickers == null ? 0 : item.stickers.Length;
        freeSlots = totalSlots - stickersInItem;

        textSubTitle.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("ApplyStickers.SubTitle"), freeSlots);

        items = Singleton<PlayerData>.Instance.Inventory.GetStickers();
        textNone.enabled = items.Count == 0;

        if (items.Count > 0)
        {
            imgButton.gameObject.SetActive(true);
            Util.SetButtonColor(Util.COLOR_BUTTON_RED, textButton, imgButton);            
        }
        else
        {
            imgButton.gameObject.SetActive(false);
        }

        SetTextLiveInfo();
        scroll.contentController = this;
        scroll.totalCount = items.Count;
        scroll.enabled = true;
    }

	/// <summary>
	/// The first line is the current value (base price plus sticker value) and the second adds half
	/// of each selected sticker's price, e.g. 10 + 1 with one sticker priced 4 gives 11 and 13; the
	/// third line is the count.
	/// </summary>
	private void SetTextLiveInfo()
	{
		double price = currentItem.price + currentItem.stickerPrice;
		double newPrice = price;

		for (int i = 0; i < selectedStickers.Count; i++)
		{
			newPrice += selectedStickers[i].price / 2;
		}

		textLiveInfo.text = Util.GetFormattedMoney(price) + "\n" + Util.GetFormattedMoney(newPrice) + "\n" + selectedStickers.Count;
	}

	/// <summary>
	/// The scroll calls this per cell index, pairing the owned sticker with its database template.
	/// </summary>
	public void InitItem(int index, WeaponItemUI weapon)
    {
		weapon.Init(Singleton<DatabaseManager>.Instance.GetSticker(items[index].id), items[index]);
    }

    public void OnItemClicked(bool isSelected, Item item, WeaponItemUI weaponItemUI)
    {
        // At the cap a new selection is undone on the cell and answered with the negative sound;
        // deselecting still passes because isSelected is false.
        if (isSelected && selectedStickers.Count == freeSlots)
        {
            weaponItemUI.SetSelected(false);
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuNegative);
            return;
        }

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

        // The Contains checks stop a sticker being added twice or removed when it was never
        // selected.
        if (isSelected && !selectedStickers.Contains((StickerItem)item))
        {
            selectedStickers.Add((StickerItem)item);
        }
        else if (!isSelected && selectedStickers.Contains((StickerItem)item))
        {
            selectedStickers.Remove((StickerItem)item);
        }

        SetTextLiveInfo();

        if (selectedStickers.Count == 0)
        {
            Util.SetButtonColor(Util.COLOR_BUTTON_RED, textButton, imgButton);
        }
        else
        {
            Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textButton, imgButton);
        }
    }

	public void OnApplyPressed()
	{
        if (selectedStickers.Count == 0)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuNegative);
            return;
        }

		if (currentItem.stickers == null)
        {
			currentItem.stickers = new int[selectedStickers.Count];

			for (int i = 0; i < selectedStickers.Count; i++)
			{
				currentItem.stickers[i] = selectedStickers[i].id;
			}
		}
        else
        {
			// Existing ids stay in their order and the selected ids follow in the order they were
			// picked.
			int[] oldStickersArray = currentItem.stickers;
			currentItem.stickers = new int[oldStickersArray.Length + selectedStickers.Count];

			for (int i = 0; i < oldStickersArray.Length; i++)
			{
				currentItem.stickers[i] = oldStickersArray[i];
			}

			int stickerIdx = 0;
			for (int i = oldStickersArray.Length; i < currentItem.stickers.Length; i++)
			{
				currentItem.stickers[i] = selectedStickers[stickerIdx].id;
				stickerIdx++;
			}
		}

		// The sticker value is rebuilt from every sticker now on the weapon, each at half its
		// template price, rather than added to the old value.
		double price = 0;
		for (int i = 0; i < currentItem.stickers.Length; i++)
		{
			price += Singleton<DatabaseManager>.Instance.GetSticker(currentItem.stickers[i]).price / 2;
		}
		currentItem.stickerPrice = price;

		// Stickers leave the inventory only after the weapon's array has been written.
		Singleton<PlayerData>.Instance.Inventory.RemoveWeapons(selectedStickers);
		OnBackPressed();
	}

	public int GetToggleIndex()
	{
		return 0;
	}
}
