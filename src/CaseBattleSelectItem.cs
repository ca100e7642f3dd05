/*
 * Shows one battle case as a selectable tile, filling its price, count, rarity colours and case
 * icon in Init, and forwards clicks to the owning CaseBattleSelect, which decides what is
 * highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseBattleSelectItem : MonoBehaviour
{
    [SerializeField] private Image imgBackground;
    [SerializeField] private Image imgSelector;
    [SerializeField] private Text textCount;
    [SerializeField] private Text textPrice;
    [SerializeField] private Image imgCase;

    private CaseBattleCase data;
    private CaseBattleSelect parentObj;

    /// <summary>
    /// The parent reuses this sprite for its large preview, so it has a value only after Init.
    /// </summary>
    public Sprite CaseSprite { get { return imgCase.sprite; } }
    public CaseBattleCase Data { get { return data; } }

    public void Init(CaseBattleCase data, CaseBattleSelect parentObj)
    {
        this.parentObj = parentObj;
        this.data = data;

        textPrice.text = Util.GetFormattedMoney(data.price);
        textCount.text = $"{ data.count }x";
        textCount.color = RarityTypeColor.GetColor((int)data.rarity);
        imgBackground.sprite = ResourcesManager.Instance.GetRaritySprite((int)data.rarity);

        CaseTemplate caseTemp = DatabaseManager.Instance.GetCase(data.caseId);
        imgCase.sprite = DatabaseManager.Instance.GetCaseSprite(caseTemp.image);

        imgSelector.sprite = ResourcesManager.Instance.GetItemHighlightSprite((int)data.rarity);
        // The selector starts hidden; only SetSelected and Deselect, both called by the parent,
        // switch it.
        imgSelector.enabled = false;
    }

    public void SetSelected()
    {
        imgSelector.enabled = true;
    }

    public void Deselect()
    {
        imgSelector.enabled = false;
    }

    public void OnClick()
    {
        // Passing this tile lets the parent remove the highlight from the previous one.
        parentObj.SelectItem(this);
    }
}
