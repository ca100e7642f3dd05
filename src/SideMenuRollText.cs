/*
 * Runs a side menu of Big and Sub entries: the active entry's text turns yellow and a highlight
 * moves to it. Big entries slide between inactiveX and activeX and use the big highlight. Sub
 * entries stay in place and use the sub highlight. Sub labels show inventory category names, or a
 * locked label. Init places everything without animation, and OnButtonClick tweens over 0.2 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class SideMenuRollText : MonoBehaviour
{
    [SerializeField]
    private Text[] texts;

    [SerializeField]
    private Image[] buttons;

    [SerializeField]
    private Image imgHighlighBig;

    [SerializeField]
    private Image imgHighlighSub;

    public enum Type
    {
        Big,
        Sub
    }

    /// <summary>
    /// types, texts and buttons are parallel arrays; types and texts need at least as many entries
    /// as buttons.
    /// </summary>
    public Type[] types;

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

    /// <summary>
    /// With the defaults both positions are -1000, so active and inactive Big entries sit at the
    /// same X.
    /// </summary>
    public void Init(int active, float inactiveX = -1000, float activeX = -1000)
    {
        this.activeX = activeX;
        this.inactiveX = inactiveX;

        for (int i = 0; i < buttons.Length; i++)
        {
            if (i == active)
            {
                SetActive(i);
            }
            else
            {
                SetInactive(i);
            }

            if(types[i] == Type.Sub)
            {
                // Sub entry i shows category i - 1, e.g. entry 3 shows category 2, so a Sub entry
                // at index 0 would ask for category -1.
                texts[i].text = GamesConfig.IsCategoryUnlocked(i - 1) ? Singleton<PlayerData>.Instance.Inventory.categoryNames[i - 1] : LocalizationManager.GetTranslation("Basic.Locked");
            }
        }
        // activeIdx is set after the loop because SetActive and SetInactive do not read it.
        activeIdx = active;
    }

    /// <summary>
    /// Refreshes the Sub labels only, leaving colors and positions as they are.
    /// </summary>
    public void InitTexts()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if(types[i] == Type.Sub)
            {
                texts[i].text = GamesConfig.IsCategoryUnlocked(i - 1) ? Singleton<PlayerData>.Instance.Inventory.categoryNames[i - 1] : LocalizationManager.GetTranslation("Basic.Locked");
            }
        }
    }

    public void OnButtonClick(int index)
    {
        // Clicking the active entry runs SetInactive and then SetActive on it, so it stays active.
        SetInactive(activeIdx, true);
        activeIdx = index;
        SetActive(activeIdx, true);
    }

    private void SetActive(int index, bool anim = false)
    {
        texts[index].color = Util.COLOR_TEXT_YELLOW;

        if(types[index] == Type.Big)
        {
            imgHighlighBig.enabled = true;
            imgHighlighSub.enabled = false;

            if (anim)
            {
                // The highlight first snaps to the button's current spot, then both tween to
                // activeX together so they move in step.
                imgHighlighBig.rectTransform.anchoredPosition = buttons[index].rectTransform.anchoredPosition;
                buttons[index].rectTransform.DOAnchorPosX(activeX, 0.2f);
                imgHighlighBig.rectTransform.DOAnchorPosX(activeX, 0.2f);
            }
            else
            {
                buttons[index].rectTransform.anchoredPosition = new Vector2(activeX, buttons[index].rectTransform.anchoredPosition.y);
                imgHighlighBig.rectTransform.anchoredPosition = buttons[index].rectTransform.anchoredPosition;
            }
        }
        else
        {
            imgHighlighBig.enabled = false;
            imgHighlighSub.enabled = true;

            // The Sub highlight snaps with no tween, and SetInactive never moves Sub buttons.
            imgHighlighSub.rectTransform.anchoredPosition = buttons[index].rectTransform.anchoredPosition;
        }
    }

    private void SetInactive(int index, bool anim = false)
    {
        texts[index].color = Util.COLOR_TEXT_GREY;
        if(types[index] == Type.Big)
        {
            if(anim)
            {
                buttons[index].rectTransform.DOAnchorPosX(inactiveX, 0.2f);
            }
            else
            {
                buttons[index].rectTransform.anchoredPosition = new Vector2(inactiveX, buttons[index].rectTransform.anchoredPosition.y);
            }
        }
    }
}
