/*
 * Offers the player the other unlocked inventory categories as move targets and reports the choice
 * through a callback. Init hides the current category and any locked ones and labels the rest with
 * their names. One frame later it selects the first visible row. Clicking an entry moves a marker
 * to its row; Move passes the selected index to the callback and then closes.
 */
using System.Collections;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class MoveItemsDialog : Dialog
{
    [SerializeField]
    private RectTransform[] items;
    [SerializeField]
    private Text[] itemsTexts;
    [SerializeField]
    private RectTransform rectCheckbox;

    private int selectedButton;
    private System.Action<int> callback;


    public void Init(int currentCategory, System.Action<int> callback)
    {
        this.callback = callback;
        InitButtons(currentCategory);
    }

    private void InitButtons(int currentCategory)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (i == currentCategory || !GamesConfig.IsCategoryUnlocked(i))
            {
                items[i].gameObject.SetActive(false);
            }
            else
            {
                items[i].gameObject.SetActive(true);
                itemsTexts[i].text = Singleton<PlayerData>.Instance.Inventory.categoryNames[i];
            }
        }
        StartCoroutine(SetSelected());
    }

    /// <summary>
    /// The first visible row is selected one frame after the rows are shown or hidden.
    /// </summary>
    private IEnumerator SetSelected()
    {
        yield return null;
        SetSelected(FindFirstActive());
    }

    protected override void OnBackPressedInternal()
    {
        if (!stateActive)
            return;

        Hide();
    }

    public void OnMoveClicked()
    {
        if (!stateActive)
            return;

        if (callback != null)
            callback(selectedButton);

        // The callback runs before the dialog closes.
        OnBackPressed();
    }

    public void OnItemClicked(int idx)
    {
        if (idx == selectedButton)
            return;

        SetSelected(idx);
    }

    public void OnCloseClicked()
    {
        OnBackPressedInternal();
    }

    private void SetSelected(int idx)
    {
        selectedButton = idx;

        // The marker keeps its x and takes the row's y.
        rectCheckbox.anchoredPosition = new Vector2(rectCheckbox.anchoredPosition.x, items[idx].anchoredPosition.y);
    }

    private int FindFirstActive()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].gameObject.activeSelf)
                return i;
        }

        // With no visible rows, falls back to index 0 even though that row is hidden.
        return 0;
    }
}
