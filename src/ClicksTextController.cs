/*
 * Shows short floating texts, such as money gains, by cycling through a fixed pool of Text
 * components. Each show reuses the next pool slot, kills that slot's tweens by id (slot index +
 * 100), places the text, sets its colour, and starts a rise-and-fade animation. The pointer
 * variants convert the mouse position into the local space of rect with Camera.main and start 80
 * units above it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ClicksTextController : Singleton<ClicksTextController>
{
    public static Color COLOR_MONEY = Util.COLOR_BUTTON_GREEN,
        COLOR_CLICKER_CRITICAL = new Color32(251, 149, 9, 255),
        COLOR_CLICKER_CASE = new Color32(50, 164, 231, 255),
        COLOR_MONEY_NEG = Util.COLOR_BUTTON_RED,
        COLOR_XP = Util.COLOR_ORANGE,
        COLOR_MESSAGE_NEGATIVE = Util.COLOR_BUTTON_RED;

    [SerializeField]
    private Text[] texts;
    [SerializeField]
    private RectTransform rect;
    /// <summary>
    /// The next pool slot to use. It wraps to 0 after the last one, so with five texts the sixth
    /// show reuses slot 0.
    /// </summary>
    private int currIdx;

    protected override bool IsDontDestroyOnLoad
    {
        get { return false; }
    }

    public RectTransform Rect
    {
        get
        {
            return rect;
        }
    }

    public void ShowTextPointerPos(string text, Color color, bool shortDuration = false, float delay = 0f)
    {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, Input.mousePosition, Camera.main, out localPoint);
        ShowText(new Vector2(localPoint.x, localPoint.y + 80), text, color, shortDuration, delay);
    }

    public void ShowMessagePointerPos(string text, Color color, bool shortDuration = false, float delay = 0f)
    {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, Input.mousePosition, Camera.main, out localPoint);
        ShowMessage(new Vector2(localPoint.x, localPoint.y + 80), text, color, shortDuration, delay);
    }

    public void ShowText(Vector2 startPosition, string text, Color color, bool shortDuration = false, float delay = 0f)
    {
        // Kills the slot's running move and fade so an older animation cannot keep moving or
        // fading the reused text.
        DOTween.Kill(currIdx + 100);
        // Colours are compared by value. COLOR_MESSAGE_NEGATIVE uses the same red as
        // COLOR_MONEY_NEG, so passing it here also gets the "- " prefix.
        if (color == COLOR_MONEY_NEG)
        {
            texts[currIdx].text = "- " + text;
        }
        else
        {
            texts[currIdx].text = "+ " + text;
        }
        texts[currIdx].rectTransform.anchoredPosition = startPosition;
        // A zero-duration colour tween applies the colour, including alpha, after the same delay
        // as the animation, which undoes the previous fade.
        texts[currIdx].DOColor(color, 0f).SetDelay(delay);
        Animate(texts[currIdx], currIdx + 100, shortDuration ? 0.5f : 1.2f, delay);
        currIdx++;
        if (currIdx >= texts.Length)
        {
            currIdx = 0;
        }
    }

    public void ShowMessage(Vector2 startPosition, string text, Color color, bool shortDuration = false, float delay = 0f)
    {
        DOTween.Kill(currIdx + 100);
        texts[currIdx].text = text;
        texts[currIdx].rectTransform.anchoredPosition = startPosition;
        texts[currIdx].DOColor(color, 0f).SetDelay(delay);
        Animate(texts[currIdx], currIdx + 100, shortDuration ? 0.5f : 1.2f, delay);
        currIdx++;
        if (currIdx >= texts.Length)
        {
            currIdx = 0;
        }
    }

    private void Animate(Text text, int id, float duration, float delay)
    {
        // The text rises 40 units over the full duration. Fading starts halfway, so with 1.2
        // seconds it begins at 0.6 seconds plus delay and lasts 0.6 seconds.
        text.rectTransform.DOAnchorPosY(text.rectTransform.anchoredPosition.y + 40f, duration)
            .SetDelay(delay)
            .SetEase(Ease.OutQuad)
            .SetId(id);
        text.DOFade(0f, duration / 2)
            .SetDelay(duration / 2 + delay)
            .SetId(id);
    }
}
