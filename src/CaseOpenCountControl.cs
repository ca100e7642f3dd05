using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of count buttons in CaseOpenDialog: button i opens i + 1 cases. The buttons' clicks go to
/// CaseOpenDialog.OnChangeCountPressed, which calls InitData back with the accepted count.
/// </summary>
public class CaseOpenCountControl : MonoBehaviour
{
    [SerializeField] private Image[] imgButtons;
    [SerializeField] private Text[] textButtons;

    private int maxOpen;

    /// <summary>
    /// Buttons above maxOpen stay visible but faded, since the dialog rejects those counts.
    /// </summary>
    public void Init(int maxOpen, int currOpen)
    {
        this.maxOpen = maxOpen;
        for (int i = 0; i < imgButtons.Length; i++)
        {
            textButtons[i].text = (i + 1).ToString();
        }
        InitData(currOpen);
    }

    /// <summary>
    /// Only the button for currOpen gets the enabled sprite.
    /// </summary>
    public void InitData(int currOpen)
    {
        for (int i = 0; i < imgButtons.Length; i++)
        {
            imgButtons[i].sprite = Singleton<ResourcesManager>.Instance.GetCaseOpenCountSpr(i + 1 == currOpen);
            Util.SetButtonAlpha(i < maxOpen ? 1f : 0.3f, textButtons[i], imgButtons[i]);
        }
    }
}
