/*
 * Lets the player pick up to 49 inventory items of one variant and within a price range as a
 * jackpot bet, keeping a running total of their value. Init loads the matching items sorted by
 * price and resets the selection. It then hands their count to the scroll list, which calls
 * InitItem to fill each cell. Each click adds or removes an item and its value, then relabels the
 * button: red Close when nothing is picked, green bet text otherwise. Confirming hides the dialog
 * but keeps selectedItems and currentBet in the public fields; backing out clears them first.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class JackpotSelectDialog : Dialog, IWeaponContainer
{
    [SerializeField]
    private LoopVerticalScrollRect scroll;
    [SerializeField]
    private Text textButton;
    [SerializeField]
    private Text textEmpty;
    [SerializeField]
    private Text textTitle;
    [SerializeField]
    private Image imgButton;

    /// <summary>
    /// Holds the items chosen for the bet; public so it can be read after the dialog closes.
    /// </summary>
    public List<Item> selectedItems = new List<Item>();
    private List<Item> avaliableItems = new List<Item>();
    /// <summary>
    /// Sum of the selected items' prices, plus sticker price for weapon items.
    /// </summary>
    public double currentBet;

    private bool souvenirOnly;

    /// <summary>
    /// variantFilter 0 lists all skins, 1 sets the first item flag, and 2 lists souvenirs only. Other
    /// values leave the title unchanged. A maxPrice of 1000 or more shows the MaxSkins label
    /// instead of a price range.
    /// </summary>
    public void Init(float minPrice, float maxPrice, int variantFilter)
    {
        // The two flags are variantFilter == 1 and variantFilter == 2, so a filter of 0 passes
        // both as false.
        avaliableItems = Singleton<PlayerData>.Instance.Inventory.GetItems(variantFilter == 1, variantFilter == 2, minPrice, maxPrice, PlayerInventory.SortType.Price);
        selectedItems.Clear();
        souvenirOnly = (variantFilter == 2);

        if (variantFilter == 0)
            textTitle.text = string.Format(LocalizationManager.GetTranslation("JackpotDialog.Title"),
                LocalizationManager.GetTranslation("JackpotDialog.Skins"),
                maxPrice < 1000 ? Util.GetFormattedMoney(minPrice) + " - " + Util.GetFormattedMoney(maxPrice) : LocalizationManager.GetTranslation("JackpotDialog.MaxSkins"));
        else if (variantFilter == 1)
            textTitle.text = string.Format(LocalizationManager.GetTranslation("JackpotDialog.Title"),
                LocalizationManager.GetTranslation("JackpotDialog.Statrak"),
                maxPrice < 1000 ? Util.GetFormattedMoney(minPrice) + " - " + Util.GetFormattedMoney(maxPrice) : LocalizationManager.GetTranslation("JackpotDialog.MaxSkins"));
        else if (variantFilter == 2)
            textTitle.text = string.Format(LocalizationManager.GetTranslation("JackpotDialog.Title"),
                LocalizationManager.GetTranslation("JackpotDialog.Souvenir"),
                maxPrice < 1000 ? Util.GetFormattedMoney(minPrice) + " - " + Util.GetFormattedMoney(maxPrice) : LocalizationManager.GetTranslation("JackpotDialog.MaxSkins"));
        currentBet = 0;
        textButton.text = LocalizationManager.GetTranslation("Button.Close"); ;
        Util.SetButtonColor(Util.COLOR_BUTTON_RED, textButton, imgButton);

        // The empty-message label shows only when nothing matches the filter.
        if (avaliableItems.Count > 0)
        {
            textEmpty.enabled = false;
        }
        else
        {
            textEmpty.enabled = true;
        }
        // Sets this dialog as the source of cell contents, then gives the item count and enables
        // the list.
        scroll.contentController = this;
        scroll.totalCount = avaliableItems.Count;
        scroll.enabled = true;
    }

    public void InitItem(int idx, WeaponItemUI item)
    {
        // Every available item is cast to WeaponItem, so the list must hold only weapon items.
        // Selection is re-applied from selectedItems each time a cell is filled, so a cell's tick
        // follows the item it shows.
        item.Init(Singleton<DatabaseManager>.Instance.GetWeapon(avaliableItems[idx].id), (WeaponItem)avaliableItems[idx]);
        item.SetSelected(selectedItems.Contains(avaliableItems[idx]));
    }

    public void OnBuyClicked()
    {
        if (!stateActive)
            return;

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        scroll.ClearCells();
        Hide();
    }

    protected override void OnBackPressedInternal()
    {
        if (!stateActive)
            return;

        // Cancelling drops the selection and the total, so anything reading them afterwards sees
        // an empty bet.
        selectedItems.Clear();
        currentBet = 0;
        scroll.ClearCells();
        Hide();
    }

    public void OnItemClicked(bool isSelected, Item item, WeaponItemUI weaponItemUI)
    {
        if (!stateActive)
            return;

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

        if (isSelected)
        {
            // At 49 items the click is refused and the cell's tick is undone, so the UI doesn't
            // show an item that was never added.
            if(selectedItems.Count < 49)
            {
                selectedItems.Add(item);

                // Example: a weapon priced 2.50 with stickers worth 0.75 adds 3.25 to the bet.
                if (item is WeaponItem)
                    currentBet += item.price + ((WeaponItem)item).stickerPrice;
                else
                    currentBet += item.price;
            }
            else
            {
                weaponItemUI.SetSelected(false);
            }
        }
        else
        {
            selectedItems.Remove(item);

            // Subtracts exactly what was added for the same item.
            if (item is WeaponItem)
                currentBet -= item.price + ((WeaponItem)item).stickerPrice;
            else
                currentBet -= item.price;
        }

        if (selectedItems.Count > 0)
        {
            Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textButton, imgButton);

            // One item uses the BetOne text with only the total; more items use BetMult with the
            // count and the total.
            if(selectedItems.Count == 1)
                textButton.text = string.Format(LocalizationManager.GetTranslation("JackpotDialog.BetOne"), Util.GetFormattedMoney(currentBet));
            else
                textButton.text = string.Format(LocalizationManager.GetTranslation("JackpotDialog.BetMult"), selectedItems.Count, Util.GetFormattedMoney(currentBet));
        }
        else
        {
            // Reset to exactly zero once the selection is empty, so no leftover from repeated
            // floating-point adds and subtracts remains.
            currentBet = 0;
            textButton.text = LocalizationManager.GetTranslation("Button.Close"); ;
            Util.SetButtonColor(Util.COLOR_BUTTON_RED, textButton, imgButton);
        }
    }

    public int GetToggleIndex()
    {
        return 1;
    }
}
