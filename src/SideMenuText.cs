/*
 * Runs a side menu where every entry slides. The active entry sits at activeX with yellow text and
 * the highlight behind it, and the others sit at inactiveX in grey. Init places the entries
 * without animation and can hide one of them. OnButtonClick plays the menu sound and tweens the
 * old and new entries over 0.2 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class SideMenuText : MonoBehaviour
{
    [SerializeField]
    private Image[] buttons;

    [SerializeField]
    private Text[] texts;

    [SerializeField]
    private Image imgHighlight;

    private int activeIdx;

    private float activeX;
    private float inactiveX;

    public int ActiveIdx
    {
        get
        {
            return activeIdx;
        }
    }

    public void Init(int active, float inactiveX = -1000, float activeX = -1000, int disableIndex = -1)
    {
        this.activeX = activeX;
        this.inactiveX = inactiveX;

        for(int i = 0; i < buttons.Length; i++)
        {
            if(i == active)
            {
                texts[i].color = Util.COLOR_TEXT_YELLOW;
                buttons[i].rectTransform.anchoredPosition = new Vector2(activeX, buttons[i].rectTransform.anchoredPosition.y);
                imgHighlight.rectTransform.anchoredPosition = buttons[i].rectTransform.anchoredPosition;
            }
            else
            {
                texts[i].color = Util.COLOR_TEXT_GREY;
                buttons[i].rectTransform.anchoredPosition = new Vector2(inactiveX, buttons[i].rectTransform.anchoredPosition.y);
            }
        }
        activeIdx = active;

        // The default disableIndex of -1 hides nothing; hiding comes after placement, so the
        // hidden entry still gets a position and color.
        if(disableIndex >= 0)
        {
            buttons[disableIndex].gameObject.SetActive(false);
        }
    }

    public void OnButtonClick(int index)
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenu);

        texts[activeIdx].color = Util.COLOR_TEXT_GREY;
        buttons[activeIdx].rectTransform.DOAnchorPosX(inactiveX, 0.2f);
        
        texts[index].color = Util.COLOR_TEXT_YELLOW;
        // The highlight snaps to the new button's current X, then tweens with it to activeX so
        // both arrive together.
        imgHighlight.rectTransform.anchoredPosition = buttons[index].rectTransform.anchoredPosition;
        buttons[index].rectTransform.DOAnchorPosX(activeX, 0.2f);
        imgHighlight.rectTransform.DOAnchorPosX(activeX, 0.2f);
        // activeIdx changes last because the lines above still need the old index.
        activeIdx = index;
    }
}
