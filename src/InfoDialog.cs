/*
 * Shows a title and message with a chosen text alignment and closes on OK or back. If Init was
 * given firstScene, both paths load the start scene instead of hiding; the OK path does so without
 * the click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class InfoDialog : Dialog {

    [SerializeField]
    private Text textTitle;

    [SerializeField]
    private Text textDesc;

    private bool firstScene = false;

    protected override void OnBackPressedInternal() {
        if (firstScene)
            SceneManager.Instance.LoadScene(SceneManager.SCENE_START);
        else
            Hide();
    }

    public void Init(string title, string message, TextAnchor descAlignment, bool firstScene) {
        textTitle.text = title;
        textDesc.alignment = descAlignment;
        textDesc.text = message;
        this.firstScene = firstScene;
    }

    public void OnOkPressed() {
        if (!stateActive)
            return;
        if (firstScene)
            SceneManager.Instance.LoadScene(SceneManager.SCENE_START);
        else {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
            OnBackPressedInternal();
        }
    }
}
