using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inventory tab listing the owned cases, souvenir ones included, one row per kind with its count.
/// Clicking a row opens that case in the case-open dialog.
/// </summary>
public class CasesSubScreen : SubScreen
{
    [SerializeField] private RectTransform contentParent;
    [SerializeField] private CaseItemUI itemPrefab;
    [SerializeField] private Text textEmpty;
    [SerializeField] private GameObject goMarketButton;

    private List<CaseItemUI> itemUIs = new List<CaseItemUI>();

    /// <summary>
    /// Cases change in dialogs (opening, selling), so the list is rebuilt whenever a dialog closes
    /// while the tab is shown.
    /// </summary>
    protected override void OnShow(int extras)
    {
        EventManager.AddHandler(EVENT.POP_UP_CLOSED, OnDataChanged);
        OnDataChanged();
    }

    protected override void OnHide()
    {
        base.OnHide();
        EventManager.RemoveHandler(EVENT.POP_UP_CLOSED, OnDataChanged);
    }

    private void OnDataChanged()
    {
        int idx = 0;
        foreach (KeyValuePair<int, int> ownedCase in Singleton<PlayerData>.Instance.Inventory.Cases)
        {
            // Rows are created only when the pool is short and reused after that.
            if (idx >= itemUIs.Count)
            {
                itemUIs.Add(Instantiate(itemPrefab, contentParent, false));
            }
            itemUIs[idx].gameObject.SetActive(true);
            itemUIs[idx].Init(ownedCase.Key, ownedCase.Value, this);
            idx++;
        }

        for (int i = idx; i < itemUIs.Count; i++)
        {
            itemUIs[i].gameObject.SetActive(false);
        }

        textEmpty.enabled = idx == 0;
        textEmpty.text = LocalizationManager.GetTranslation("Inventory.NoCases");
        goMarketButton.SetActive(idx == 0);
    }

    /// <summary>
    /// Opens at most the configured maximum at once, as NewCaseDialog does; a negative id is the
    /// souvenir version of the case.
    /// </summary>
    public void OnCaseClicked(int caseId)
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

        int totalCount = Singleton<PlayerData>.Instance.Inventory.Cases[caseId];
        int caseCount = Mathf.Min(totalCount, GamesConfig.GetNumOfMaxCaseOpens());
        CaseTemplate caseTemp = Singleton<DatabaseManager>.Instance.GetCase(Mathf.Abs(caseId));

        Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowCaseOpen(new CaseOpen(caseTemp, caseId < 0), caseCount, totalCount);
    }
}
