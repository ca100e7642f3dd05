using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three action buttons under an inventory list. The owner sets their labels and colours and
/// receives their clicks through IButtonGroupHandler.
/// </summary>
public class InventoryButtonGroup : MonoBehaviour
{
    [SerializeField] private Image[] imgButtons;
    [SerializeField] private Text[] textButtons;

    private IButtonGroupHandler handler;

    /// <summary>
    /// An empty label hides its button.
    /// </summary>
    public void Init(IButtonGroupHandler handler, string label0, string label1, string label2)
    {
        this.handler = handler;
        string[] labels = new string[] { label0, label1, label2 };
        for (int i = 0; i < imgButtons.Length; i++)
        {
            imgButtons[i].gameObject.SetActive(labels[i] != string.Empty);
            textButtons[i].text = labels[i];
        }
    }

    public void SetButton(Color color, int idx)
    {
        Util.SetButtonColor(color, textButtons[idx], imgButtons[idx]);
    }

    /// <summary>
    /// A label set here shows its button again, as after a move, whose Init hid the select button.
    /// </summary>
    public void SetText(string text, int idx)
    {
        imgButtons[idx].gameObject.SetActive(text != string.Empty);
        textButtons[idx].text = text;
    }

    /// <summary>
    /// Button handler for button idx.
    /// </summary>
    public void OnButtonClicked(int idx)
    {
        handler.OnGroupButtonClicked(idx);
    }
}
