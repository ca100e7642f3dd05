/*
 * Generic two-button prompt. Init takes localization keys for the title, message and labels, shows
 * each button according to its flag and stores a callback per button. Pressing a button while the
 * dialog is active runs that button's callback, if one is set, and then hides the dialog. Back
 * only hides the dialog and runs no callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RateDialog : Dialog
{
    [SerializeField] private Text textTitle;
    [SerializeField] private Text textMessage;
    [SerializeField] private Text buttonLeft;
    [SerializeField] private Text buttonRight;

    [SerializeField] private Image imgButtonLeft;
    [SerializeField] private Image imgButtonRight;

    private Action actionLeft;
    private Action actionRight;
    
    public void Init(string title, string message, bool showLeft, bool showRight, string textLeft, string textRight, Color colorLeft, Color colorRight, Action onLeftClicked, Action onRightClicked)
    {
        actionLeft = onLeftClicked;
        actionRight = onRightClicked;

        textTitle.text = I2.Loc.LocalizationManager.GetTranslation(title);
        textMessage.text = I2.Loc.LocalizationManager.GetTranslation(message);

        imgButtonLeft.gameObject.SetActive(showLeft);
        imgButtonRight.gameObject.SetActive(showRight);

        // activeSelf reflects the showLeft value just set, so a hidden button skips its label and
        // sprite setup.
        if (imgButtonLeft.gameObject.activeSelf)
        {
            buttonLeft.text = I2.Loc.LocalizationManager.GetTranslation(textLeft);
            buttonLeft.color = colorLeft;

            // The sprite follows the text colour: only the blue, green and red Util button colours
            // swap the background, and any other colour keeps the sprite the button already has.
            if (colorLeft == Util.COLOR_BUTTON_BLUE)
                imgButtonLeft.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonBlue();
            else if (colorLeft == Util.COLOR_BUTTON_GREEN)
                imgButtonLeft.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonGreen();
            else if (colorLeft == Util.COLOR_BUTTON_RED)
                imgButtonLeft.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonRed();
        }

        if (imgButtonRight.gameObject.activeSelf)
        {
            buttonRight.text = I2.Loc.LocalizationManager.GetTranslation(textRight);
            buttonRight.color = colorRight;

            if (colorRight == Util.COLOR_BUTTON_BLUE)
                imgButtonRight.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonBlue();
            else if (colorRight == Util.COLOR_BUTTON_GREEN)
                imgButtonRight.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonGreen();
            else if (colorRight == Util.COLOR_BUTTON_RED)
                imgButtonRight.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonRed();
        }
    }

    protected override void OnBackPressedInternal()
    {
        if (stateActive)
            Hide();
    }

    /// <summary>
    /// The stored callback runs before Hide.
    /// </summary>
    public void OnBtnLeftPressed()
    {
        if (!stateActive)
            return;

        if (actionLeft != null)
            actionLeft();

        Hide();
    }

    public void OnBtnRightPressed()
    {
        if (!stateActive)
            return;

        if (actionRight != null)
            actionRight();

        Hide();
    }

}
