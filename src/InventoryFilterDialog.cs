/*
 * Edits the player's inventory view settings (sort order, a show-only choice and a rarity filter)
 * and the name of one category. Each press writes straight into the shared PlayerData inventory.
 * Init must run first: it stores the category and reads the current settings back into the
 * checkbox positions and toggles. Each handler that changes a setting raises isDirty, and a
 * sorting change also raises sortingChanged. Closing through back or Apply re-sorts weapons only
 * if sorting moved, and broadcasts INV_SKINS only if anything changed. Renaming writes the
 * upper-cased name, broadcasts CAT_RENAME and closes along the same path.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class InventoryFilterDialog : Dialog
{
    [SerializeField]
    private RectTransform sortCheckbox;
    [SerializeField]
    private RectTransform showOnlyCheckbox;
    [SerializeField]
    private GameObject[] rarityFilterCheckboxes;
    [SerializeField]
    private InputField categoryRename;

    private const string KEY_SORTING = "inv_sort";

    /// <summary>
    /// Set by any settings change since Init; decides whether closing broadcasts INV_SKINS.
    /// </summary>
    private bool isDirty;
    /// <summary>
    /// Set only by a sorting change, because re-sorting weapons on close is needed only then.
    /// </summary>
    private bool sortingChanged;
    /// <summary>
    /// Index into categoryNames; a negative value means no category, and Init then hides the rename
    /// field.
    /// </summary>
    private int category;

    public void Init(int category)
    {
        this.category = category;

        // Reset on every Init so flags from a previous opening don't cause a re-sort or broadcast.
        sortingChanged = false;
        isDirty = false;

        SetCheckPositionSortBy();
        SetCheckPositionShowOnly();
        SetCheckRarityFilter();

        categoryRename.gameObject.SetActive(category >= 0);

        if(category >= 0)
            categoryRename.text = Singleton<PlayerData>.Instance.Inventory.categoryNames[category];
    }

    public void OnSortButtonPressed(int sorting)
    {
        // Pressing the option that is already selected does nothing: no sound and no dirty flag.
        if (sorting != Singleton<PlayerData>.Instance.Inventory.Sorting)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

            sortingChanged = true;
            isDirty = true;
            Singleton<PlayerData>.Instance.Inventory.Sorting = sorting;
            SetCheckPositionSortBy();
        }
    }

    public void OnShowOnlyButtonPressed(int showOnly)
    {
        if (showOnly != Singleton<PlayerData>.Instance.Inventory.ShowOnly)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

            isDirty = true;
            Singleton<PlayerData>.Instance.Inventory.ShowOnly = showOnly;
            SetCheckPositionShowOnly();
        }
    }
    /// <summary>
    /// An empty RarityFilter means every rarity is shown, so ticking all boxes is stored as an empty
    /// list. The same holds with every box unticked. rarity must be a valid checkbox index.
    /// </summary>
    public void OnRarityFilterBtnPressed(int rarity)
    {
        isDirty = true;
        rarityFilterCheckboxes[rarity].SetActive(!rarityFilterCheckboxes[rarity].activeSelf);

        // The filter is rebuilt from all checkbox states rather than edited in place. Example with
        // four boxes where box 2 was just unticked: the loop adds 0, 1 and 3 and clears
        // allRaritiesSelected.
        Singleton<PlayerData>.Instance.Inventory.RarityFilter.Clear();
        bool allRaritiesSelected = true;

        for (int i = 0; i < rarityFilterCheckboxes.Length; i++)
        {
            if (rarityFilterCheckboxes[i].activeSelf)
            {
                Singleton<PlayerData>.Instance.Inventory.RarityFilter.Add(i);
            }
            else
            {
                allRaritiesSelected = false;
            }

        }

        if (allRaritiesSelected)
        {
            Singleton<PlayerData>.Instance.Inventory.RarityFilter.Clear();
        }

    }

    private void SetCheckRarityFilter()
    {
        // Empty means every rarity is shown, so all boxes are ticked; otherwise only the stored
        // indices are ticked, and each stored value must be a valid checkbox index.
        if (Singleton<PlayerData>.Instance.Inventory.RarityFilter.Count == 0)
        {
            for (int i = 0; i < rarityFilterCheckboxes.Length; i++)
            {
                rarityFilterCheckboxes[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < rarityFilterCheckboxes.Length; i++)
            {
                rarityFilterCheckboxes[i].SetActive(false);
            }
            for (int i = 0; i < Singleton<PlayerData>.Instance.Inventory.RarityFilter.Count; i++)
            {
                int rarity = Singleton<PlayerData>.Instance.Inventory.RarityFilter[i];
                rarityFilterCheckboxes[rarity].SetActive(true);
            }
        }
    }

    private void SetCheckPositionSortBy()
    {
        // Moves the marker horizontally under the chosen option and keeps its y; e.g. Sorting 1
        // puts it at x -215. Values outside 0 to 2 leave it where it was.
        switch (Singleton<PlayerData>.Instance.Inventory.Sorting)
        {
            case 0:
                sortCheckbox.anchoredPosition = new Vector2(-464, sortCheckbox.anchoredPosition.y);
                break;
            case 1:
                sortCheckbox.anchoredPosition = new Vector2(-215, sortCheckbox.anchoredPosition.y);
                break;
            case 2:
                sortCheckbox.anchoredPosition = new Vector2(34, sortCheckbox.anchoredPosition.y);
                break;
        }
    }

    private void SetCheckPositionShowOnly()
    {
        // Same scheme for show-only, with four options from x 11 to x 762.
        switch(Singleton<PlayerData>.Instance.Inventory.ShowOnly)
        {
            case 0:
                showOnlyCheckbox.anchoredPosition = new Vector2(11, showOnlyCheckbox.anchoredPosition.y);
                break;
            case 1:
                showOnlyCheckbox.anchoredPosition = new Vector2(261, showOnlyCheckbox.anchoredPosition.y);
                break;
            case 2:
                showOnlyCheckbox.anchoredPosition = new Vector2(513, showOnlyCheckbox.anchoredPosition.y);
                break;
            case 3:
                showOnlyCheckbox.anchoredPosition = new Vector2(762, showOnlyCheckbox.anchoredPosition.y);
                break;
        }
    }

    protected override void OnBackPressedInternal()
    {
        // Returns without effect while stateActive is false.
        if (!stateActive)
            return;

        if (isDirty)
        {
            if (sortingChanged)
            {
                // The re-sort runs before the broadcast, so listeners see weapons in the new
                // order.
                Singleton<PlayerData>.Instance.Inventory.SortWeapons();
            }
            EventManager.Broadcast(EVENT.INV_SKINS);
        }

        Hide();
    }

    public void OnApplyPressed()
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        OnBackPressedInternal();
    }
    public void OnDefaultsPressed()
    {
        // Resets show-only and the rarity filter but leaves sorting alone; sortingChanged is not
        // touched, so no re-sort follows unless sorting changed earlier.
        Singleton<PlayerData>.Instance.Inventory.ShowOnly = 0;
        Singleton<PlayerData>.Instance.Inventory.RarityFilter.Clear();
        SetCheckPositionShowOnly();
        SetCheckRarityFilter();
        isDirty = true;
    }

    public void OnRenamePressed()
    {
        // An empty field leaves the name unchanged and the dialog open.
        if(categoryRename.text != string.Empty)
        {
            // Needs category to be non-negative, which matches Init showing the field only in that
            // case.
            Singleton<PlayerData>.Instance.Inventory.categoryNames[category] = categoryRename.text.ToUpper();
            EventManager.Broadcast(EVENT.CAT_RENAME);
            // Closing here also applies any pending setting changes, since it shares the back
            // path.
            OnBackPressedInternal();
        }
    }
}
