/*
 * Drives one main-menu tab button by swapping its icon between the selected and unselected sprites
 * and showing a pulsing notification badge. The badge flag is kept in PlayerPrefs under a key
 * built from the screen type. Init reads the stored flag, and the next SetSelected call applies
 * it. Selecting the button clears both the flag and its stored value, while SetNotification raises
 * the flag only on a button that is not selected.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MainMenuButton : MonoBehaviour
{
    [SerializeField]
    private ScreenManager.ScreenType type;

    [SerializeField]
    private Image imgIcon;

    [SerializeField]
    private RectTransform rect;

    [SerializeField]
    private Image rectNotfication;

    private bool isSelected = false;
    private bool isPosOffRight = false;

    private bool isNotification = false;

    public ScreenManager.ScreenType Type
    {
        get
        {
            return type;
        }
    }

    public void Init()
    {
        // Only a stored value of exactly 1 counts as a pending notification, and a missing key
        // reads as 0.
        isNotification = PlayerPrefs.GetInt("not_" + type.ToString(), 0) == 1;
    }

    public void SetSelected(bool selected)
    {
        isSelected = selected;

        if (selected)
        {
            if (imgIcon != null)
            {
                imgIcon.sprite = ResourcesManager.Instance.GetMenuButtonSprite(true, type);
            }

            if (rectNotfication != null)
            {
                rectNotfication.enabled = false;
            }

            // Clearing the flag here keeps the badge hidden when this button is later deselected,
            // because the else branch enables it only from isNotification.
            if(isNotification)
            {
                PlayerPrefs.SetInt("not_" + type.ToString(), 0);
                isNotification = false;
                DOTween.Kill(rectNotfication);
            }
        }
        else
        {
            if (rectNotfication != null)
            {
                rectNotfication.enabled = isNotification;
                if(isNotification)
                {
                    NotificationAnimation();
                }
            }

            if (imgIcon != null)
            {
                imgIcon.sprite = ResourcesManager.Instance.GetMenuButtonSprite(false, type);
            }
        }
    }

    public void SetNotification()
    {
        // A call while the button is selected or the badge is already raised does nothing, so a
        // repeated notification does not start a second fade loop here.
        if (!isSelected && !isNotification)
        {
            isNotification = true;
            PlayerPrefs.SetInt("not_" + type.ToString(), 1);
            if (rectNotfication != null)
            {
                rectNotfication.enabled = true;
                NotificationAnimation();
            }
        }
    }

    private void NotificationAnimation()
    {
        // Alpha is reset to 1 first so each loop starts from full opacity; the Yoyo loop with -1
        // repeats fades to 0 and back until the tween is killed.
        rectNotfication.color = Util.SetAlpha(rectNotfication, 1f);
        rectNotfication.DOFade(0f, 1f).SetLoops(-1, LoopType.Yoyo);
    }
}
