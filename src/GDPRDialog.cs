/*
 * Asks for ad consent and records the answer. Init sets the Ask state. OK or No moves to Confirmed
 * or NotConfirmed, updates buttons and texts through SetStateData, and stores both the asked flag
 * and the consent value in ObscuredPrefs. Only after storing does it initialize the ads manager,
 * so the stored choice is in place when that Init runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using I2.Loc;
using CodeStage.AntiCheat.ObscuredTypes;

public class GDPRDialog : Dialog {

    public enum State {
        Ask,
        Confirmed,
        NotConfirmed
    }

    [SerializeField]
    private Text textContent;

    [SerializeField]
    private GameObject goBtnOK;

    [SerializeField]
    private GameObject goBtnNO;

    [SerializeField]
    private Text textBtnOk;

    private State currentState;

    /// <summary>
    /// Back is ignored while asking, so the dialog cannot be dismissed without an answer; after an
    /// answer it hides.
    /// </summary>
    protected override void OnBackPressedInternal() {
        if (currentState != State.Ask) {
            Hide();
        }
    }

    public void Init() {
        currentState = State.Ask;
        SetStateData();
    }

    /// <summary>
    /// Must be called after each change to currentState.
    /// </summary>
    public void SetStateData() {
        switch (currentState) {
            case State.Ask:
                goBtnNO.gameObject.SetActive(true);
                textBtnOk.text = LocalizationManager.GetTranslation("Button.Agree");
                textContent.text = LocalizationManager.GetTranslation("GDPR.Ask");
                break;
            case State.Confirmed:
                goBtnNO.gameObject.SetActive(false);
                textBtnOk.text = LocalizationManager.GetTranslation("Button.Close");
                textContent.text = LocalizationManager.GetTranslation("GDPR.Success");
                break;
            case State.NotConfirmed:
                goBtnNO.gameObject.SetActive(false);
                textBtnOk.text = LocalizationManager.GetTranslation("Button.Close");
                textContent.text = LocalizationManager.GetTranslation("GDPR.Refused");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// In Ask this button agrees; in either answered state it reads Close and hides the dialog.
    /// </summary>
    public void OnOkPressed() {
        if (currentState == State.Ask) {
            currentState = State.Confirmed;
            SetStateData();
            ObscuredPrefs.SetBool(PlayerData.KEY_CONSENT_ASKED, true);
            ObscuredPrefs.SetBool(AdsManager.KEY_CONSENT, true);
            AdsManager.Instance.Init();
        }
        else {
            OnBackPressedInternal();
        }
    }

    /// <summary>
    /// Acts only in Ask; SetStateData hides the No button in both answered states.
    /// </summary>
    public void OnNoPressed() {
        if (currentState == State.Ask) {
            currentState = State.NotConfirmed;
            SetStateData();
            ObscuredPrefs.SetBool(PlayerData.KEY_CONSENT_ASKED, true);
            ObscuredPrefs.SetBool(AdsManager.KEY_CONSENT, false);
            AdsManager.Instance.Init();
        }
    }
}
