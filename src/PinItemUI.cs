/*
 * Shows one pin set as a list cell with its icon, its name and reward, and the count of collected
 * items out of the set's total. The background takes the set's rarity sprites only when every item
 * is collected. While enabled, the cell redraws itself on each PINUSE event. The scroll callbacks
 * store the container and let it fill the cell by index.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class PinItemUI : MonoBehaviour
{
    [SerializeField]
    private Image imgBg;

    [SerializeField]
    private Image imgIcon;

    [SerializeField]
    private Image imgbottom;

    [SerializeField]
    private Text textCollected;

    [SerializeField]
    private Text textDesc;
    
    #region Item_Interface
    private IPinContainer parentObject;
    #endregion

    private PinTemplate template;

    private int count;

    public void Init(PinTemplate template)
    {
        this.template = template;
        count = PlayerData.Instance.Pins.GetPinsCount(template.id);

        imgIcon.sprite = ResourcesManager.Instance.GetPinSprite(template.id);
        textDesc.text = template.name + "\n" + Util.GetFormattedMoney(template.reward);
        // For example, 2 of 5 collected items shows "2/5".
        textCollected.text = count + "/" + template.pins.Length;

        if(count == template.pins.Length)
        {
            imgBg.sprite = ResourcesManager.Instance.GetRaritySprite(template.rarity);
            imgbottom.sprite = ResourcesManager.Instance.GetRaritySpriteBottom(template.rarity);
        }
        else
        {
            // Incomplete sets show the rarity 0 sprites, whatever the set's own rarity.
            imgBg.sprite = ResourcesManager.Instance.GetRaritySprite(0);
            imgbottom.sprite = ResourcesManager.Instance.GetRaritySpriteBottom(0);
        }
    }

    #region Handlers
    private void OnEnable()
    {
        EventManager.AddHandler(EVENT.PINUSE, OnPinUsed);
    }

    private void OnDisable()
    {
        EventManager.RemoveHandler(EVENT.PINUSE, OnPinUsed);
    }

    private void OnPinUsed()
    {
        // Re-running Init with the stored template refreshes the count and background after a slot
        // is filled; Init must have run before the event.
        Init(template);
    }
    #endregion

    #region Implementations
    private void ScrollCellIndex(int idx)
    {
        // Uses the container stored by ScrollCellController, so that call has to come first.
        parentObject.InitItem(idx, this);
    }

    private void ScrollCellController(Object value)
    {
        // The cast throws InvalidCastException if value does not implement IPinContainer.
        parentObject = (IPinContainer) value;
    }
    #endregion

    public void OnOpenPressed()
    {
        BaseSceneManager<GameSceneManager>.Instance.DialogManager.ShowPinDetailDialog(template);
    }
}
