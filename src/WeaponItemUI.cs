/*
 * Fills one inventory cell for a weapon or a sticker and reports clicks to its IWeaponContainer.
 * The parent is set by SetCallerObj or ScrollCellController, and ScrollCellIndex asks it to fill
 * the cell for a list index. OnClicked reads the parent's toggle index to choose between opening
 * details, toggling selection and a casino purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponItemUI : MonoBehaviour
{
	[SerializeField] private Image imgBg;
	[SerializeField] private Image imgBgBot;
	[SerializeField] private Image imgIcon;
    [SerializeField] private Text textWear;
    [SerializeField] private Image iconSpecial;
	[SerializeField] private Text weaponName;
	[SerializeField] private Image imgCheck;
	[SerializeField] private Text textPrice;
	[SerializeField] private Image[] imgStickers;
	[HideInInspector] public WeaponTemplate weaponTemplate;
	private Item weapon;
	private bool isSelected;
	/// <summary>
	/// Container that fills this cell and receives its clicks.
	/// </summary>
	private IWeaponContainer parentObject;

	public void Init(WeaponTemplate template, WeaponItem weapon)
	{
		weaponTemplate = template;
		this.weapon = weapon;
		SetSelected(false);
		imgBg.sprite = Singleton<ResourcesManager>.Instance.GetRaritySprite(template.rarity);
		imgBgBot.sprite = Singleton<ResourcesManager>.Instance.GetRaritySpriteBottom(template.rarity);

		if (weapon != null)
        {
            if(weapon.stickerPrice > 0)
            {
                // The shown price includes the sticker value when there is one; for example, 12
                // plus 3 in stickers shows 15.
                textPrice.text = Util.GetFormattedMoney(weapon.price + weapon.stickerPrice);
            }
            else
            {
                textPrice.text = Util.GetFormattedMoney(weapon.price);
            }
            if (weapon.stickers == null)
            {
                for (int i = 0; i < imgStickers.Length; i++)
                {
                    imgStickers[i].enabled = false;
                }
            }
            else
            {
                // Sticker slots are filled in order and the rest hidden: two stickers on four
                // slots show slots 0 and 1 and hide 2 and 3.
                for (int i = 0; i < weapon.stickers.Length; i++)
                {
                    imgStickers[i].enabled = true;
                    imgStickers[i].sprite = Singleton<DatabaseManager>.Instance.GetStickerSprite(Singleton<DatabaseManager>.Instance.GetSticker(weapon.stickers[i]).image);
                }

                for (int i = weapon.stickers.Length; i < imgStickers.Length; i++)
                {
                    imgStickers[i].enabled = false;
                }
            }

        }
        else
        {
            for (int i = 0; i < imgStickers.Length; i++)
            {
                imgStickers[i].enabled = false;
            }
        }

        if (weapon != null)
        {
            // When both wear bounds of the template are negative the wear text is hidden;
            // otherwise it shows the short label for the item's float.
            if (template.minWear < 0 && template.maxWear < 0)
            {
                textWear.enabled = false;
            }
            else
            {
                textWear.enabled = true;
                textWear.text = Util.GetWeaponWearShort(weapon.floatVal);
            }
        }
        else
        {
            textWear.enabled = false;
        }
		// These two calls also run when weapon is null, passing it on together with the template.
		Util.SetWeaponImage(weapon, template, imgIcon);
		Util.SetWeaponNameAndIcon(weapon, template, weaponName, iconSpecial);
	}

	public void Init(StickerTemplate template, StickerItem sticker)
	{
		this.weapon = sticker;
		// A sticker cell hides every sticker slot, blanks the wear text and turns off the special
		// icon.
		for (int i = 0; i < imgStickers.Length; i++)
		{
			imgStickers[i].enabled = false;
		}
		imgBg.sprite = Singleton<ResourcesManager>.Instance.GetRaritySprite(template.rarity);
		imgBgBot.sprite = Singleton<ResourcesManager>.Instance.GetRaritySpriteBottom(template.rarity);
		textPrice.text = Util.GetFormattedMoney(sticker.price);
		weaponName.text = "Sticker\n" + template.names[Util.currLangIdx];
		textWear.text = string.Empty;
		imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetStickerSprite(template.image);
		imgIcon.SetNativeSize();
		iconSpecial.enabled = false;
		SetSelected(false);
	}

	private void ScrollCellIndex(int idx)
	{
		parentObject.InitItem(idx, this);
	}

	private void ScrollCellController(Object value)
	{
		parentObject = (IWeaponContainer)value;
	}

	public void SetChipsValue(int minPrice, int maxPrice)
	{
		textPrice.text = Util.GetFormattedCoins(minPrice) + " - " + Util.GetFormattedCoins(maxPrice);
	}

	public void SetSelected(bool selected)
	{
		isSelected = selected;
		imgCheck.enabled = isSelected;
	}

	public void SetCallerObj(IWeaponContainer parentObj)
	{
		parentObject = parentObj;
	}

	public void OnButtonClicked()
	{
	}

	public void OnClicked()
	{
		// Toggle 3 opens details, 0 to 2 toggle selection, 4 makes a casino purchase, and any
		// other index does nothing.
		if (parentObject.GetToggleIndex() == 3)
		{
			OnDetail();
		}
		else if (parentObject.GetToggleIndex() == 0 || parentObject.GetToggleIndex() == 1 || parentObject.GetToggleIndex() == 2)
		{
			OnSelect();
		}
        else if(parentObject.GetToggleIndex() == 4)
        {
            OnCasinoBuy();
        }
	}

    public void OnCasinoBuy()
    {
        if(parentObject != null)
        {
            // Always reports the item as selected and leaves the check mark unchanged.
            parentObject.OnItemClicked(true, weapon, this);
        }
    }

	public void OnDetail()
	{
		Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowWeaponDetail(weapon);
	}

	private void OnSelect()
	{
		// The check mark flips first and then the new state is reported. The parent may turn it
		// back off, as TradeupSubScreen does when its selection is full or the StatTrak flag
		// differs.
		SetSelected(!isSelected);
		
		if (parentObject != null)
		{
			if (isSelected)
			{
				parentObject.OnItemClicked(true, weapon, this);
			}
			else
			{
				parentObject.OnItemClicked(false, weapon, this);
			}
		}
	}
}
