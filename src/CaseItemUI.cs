using I2.Loc;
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

        CaseTemplate caseTemp = Singleton<DatabaseManager>.Instance.GetCase(Mathf.Abs(caseId));
        // Souvenir cases use the "_s" image and the souvenir prefix, as CaseOpen does.
        if (caseId < 0)
        {
            textTitle.text = LocalizationManager.GetTranslation("CaseType.Souvenir") + " | " + caseTemp.names[Util.currLangIdx];
            imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetCaseSprite(caseTemp.image + "_s");
        }
        else
        {
            textTitle.text = caseTemp.names[Util.currLangIdx];
            imgIcon.sprite = Singleton<DatabaseManager>.Instance.GetCaseSprite(caseTemp.image);
        }
        imgIcon.SetNativeSize();
        textCount.text = count + "x";
    }

    public void OnClick()
    {
        parentObj.OnCaseClicked(caseId);
    }
}
