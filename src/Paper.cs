/*
 * A slide-in note. Init parks it low and tilted with its text, Show raises and straightens it over
 * 0.5s, and then Hide waits showDuration and lowers it over 0.25s before calling the callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Paper : MonoBehaviour
{
    [SerializeField] private RectTransform rect;
    [SerializeField] private Text text;

    /// <summary>
    /// Anchored positions and tilts for the hidden and shown states, shared by all instances.
    /// </summary>
    private static Vector2 hidePos = new Vector2(225, -350);
    private static Vector2 showPos = new Vector2(225, -80);
    private static Vector3 hideRot = new Vector3(0, 0, 25);
    private static Vector3 showRot = new Vector3(0, 0, 3);

    private float showDuration;

    public void Init(string text, float showDuration)
    {
        this.showDuration = showDuration;
        this.text.text = text;
        rect.anchoredPosition = hidePos;
        rect.localRotation = Quaternion.Euler(hideRot);
    }

    public void Show(System.Action callback)
    {
        rect.DOAnchorPos(showPos, 0.5f);
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundDialogIn);
        rect.DOLocalRotate(showRot, 0.5f).OnComplete(() =>
        {
            Hide(showDuration, callback);
        });
    }

    public void Hide(float delay, System.Action callback)
    {
        rect.DOAnchorPos(hidePos, 0.25f).SetDelay(delay);
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundDialogOut);
        // The callback runs when the rotation ends, delay plus 0.25s later; the out sound plays at
        // once, not after the delay.
        rect.DOLocalRotate(hideRot, 0.25f).SetDelay(delay).OnComplete(() =>
        {
            callback();
        });
    }
}
