/*
 * Shows a scrolling list of newly received items with no selection. The list is either all weapon
 * items or a mix of weapon and sticker items. Each Init overload stores its list, records which
 * kind is in use in bWeaponItems, plays a drop sound and sizes the scroll list. InitItem then
 * fills each cell from that list. Clicks are ignored, and both close paths clear the scroll cells
 * before hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultipleNewItemsDialog : Dialog, IWeaponContainer
{
    [SerializeField]
    private LoopVerticalScrollRect scroll;

    private List<Item> items;
    private List<WeaponItem> weaponitems;
    private bool bWeaponItems;

    protected override void OnBackPressedInternal()
    {
        if (!stateActive)
            return;

        scroll.ClearCells();
        Hide();
    }

    public void Init(List<WeaponItem> items)
    {
        weaponitems = items;
        bWeaponItems = true;

        Singleton<AudioManager>.Instance.PlayDropSound(2);
        scroll.contentController = this;
        scroll.totalCount = weaponitems.Count;
        scroll.enabled = true;
    }

    public void Init(List<Item> items)
    {
        this.items = items;
        bWeaponItems = false;

        Singleton<AudioManager>.Instance.PlayDropSound(2);
        scroll.contentController = this;
        scroll.totalCount = items.Count;
        scroll.enabled = true;
    }

    public void InitItem(int idx, WeaponItemUI item)
    {
        // bWeaponItems picks the list that the last Init stored; the other list may be null.
        if(bWeaponItems)
        {
            item.Init(Singleton<DatabaseManager>.Instance.GetWeapon(weaponitems[idx].id), weaponitems[idx]);
        }
        else
        {
            // In a mixed list, sticker items use the sticker template and anything else is cast to
            // WeaponItem.
            if (items[idx] is StickerItem)
            {
                item.Init(Singleton<DatabaseManager>.Instance.GetSticker(items[idx].id), (StickerItem)items[idx]);
            }
            else
            {
                item.Init(Singleton<DatabaseManager>.Instance.GetWeapon(items[idx].id), (WeaponItem)items[idx]);
            }
        }
    }

    public void OnItemClicked(bool isSelected, Item weapon, WeaponItemUI item)
    {
    }

    public void OnClosePressed()
    {
        if (!stateActive)
            return;

        scroll.ClearCells();
        Hide();
    }

    public int GetToggleIndex()
    {
        return -1;
    }
}
