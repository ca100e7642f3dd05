using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of the inventory's cases tab for one owned case kind and its count. A negative id is the
/// souvenir version of the case. Clicks go to the owning CasesSubScreen.
/// </summary>
public class CaseItemUI : MonoBehaviour
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private Text textTitle;
    [SerializeField] private Text textCount;

    private int caseId;
    private CasesSubScreen parentObj;

    public void Init(int caseId, int count, CasesSubScreen parentObj)
    {
        this.caseId = caseId;
        this.parentObj = parentObj;

        // Souvenir cases use the "_s" image and the souvenir prefix, which CaseOpen gives.
        CaseOpen caseOpen = new CaseOpen(Singleton<DatabaseManager>.Instance.GetCase(Mathf.Abs(caseId)), caseId < 0);
        textTitle.text = caseOpen.GetCaseName();
        imgIcon.sprite = caseOpen.GetCaseSprite();
        imgIcon.SetNativeSize();
        textCount.text = count + "x";
    }

    public void OnClick()
    {
        parentObj.OnCaseClicked(caseId);
    }
}
