using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of mode toggles above an inventory list, with a caption for the filter summary. One toggle
/// is selected at a time; owners read it with GetSelectedButton when TOGGLE_INVENTORY fires.
/// </summary>
public class InventoryToggleButtons : MonoBehaviour
{
    [SerializeField] private Image[] imgButtons;
    [SerializeField] private Text[] textButtons;
    [SerializeField] private Text textFilter;

    private int selectedIdx;

    /// <summary>
    /// labels[i] is the caption of toggle i; an empty label, or a toggle beyond the labels given,
    /// hides that toggle.
    /// </summary>
    public void Init(int selected, params string[] labels)
    {
        for (int i = 0; i < imgButtons.Length; i++)
        {
            string label = i < labels.Length ? labels[i] : string.Empty;
            imgButtons[i].gameObject.SetActive(label != string.Empty);
            textButtons[i].text = label;
        }
        SelectButton(selected);
    }

    public int GetSelectedButton()
    {
        return selectedIdx;
    }

    /// <summary>
    /// Changes the selection without broadcasting, so owners can restore a toggle from their own
    /// TOGGLE_INVENTORY handler.
    /// </summary>
    public void SelectButton(int idx)
    {
        selectedIdx = idx;
        for (int i = 0; i < imgButtons.Length; i++)
        {
            imgButtons[i].sprite = Singleton<ResourcesManager>.Instance.GetToggleButton(i == selectedIdx);
        }
    }

    public void InitFilter(string text)
    {
        textFilter.text = text;
    }

    /// <summary>
    /// Button handler: selects toggle idx and tells the owner through TOGGLE_INVENTORY.
    /// </summary>
    public void OnButtonClicked(int idx)
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenu);
        SelectButton(idx);
        EventManager.Broadcast(EVENT.TOGGLE_INVENTORY);
    }
}
