using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Plays an idle animation on a wheel icon at random intervals. A coroutine adds up frame time and,
/// after 7 to 15 seconds, fades the glow in, spins the wheel a full turn, then fades the glow out.
/// The timer restarts with a new interval each time.
/// </summary>
public class WheelIconAnimator : MonoBehaviour
{
    [SerializeField]
    private Image imgGlow;

    [SerializeField]
    private Image imgWheel;

    private float actTime;

    private float timeToHit;

    private void Start()
    {
        actTime = 0f;
        timeToHit = Random.Range(7f, 15f);
        imgGlow.color = Util.SetAlpha(imgGlow, 0f);
        imgWheel.rectTransform.localEulerAngles = Vector3.zero;
        StartCoroutine(Animate());
    }

    private IEnumerator Animate()
    {
        while(true)
        {
            // Time.deltaTime is scaled, so a time scale of 0 pauses the countdown.
            actTime += Time.deltaTime;

            if(actTime >= timeToHit)
            {
                AnimateImages();
                actTime = 0f;
                // The countdown restarts when the animation starts; one run takes about 3.5 s (1 s
                // fade in, then a 1.5 s delay and a 1 s fade out), below the 7 s minimum gap.
                timeToHit = Random.Range(7f, 15f);
            }
            yield return null;
        }
    }

    private void AnimateImages()
    {
        imgGlow.DOFade(1f, 1f).OnComplete(() =>
        {
            // FastBeyond360 turns the rotation to 360 into a full spin instead of no movement,
            // since 360 and 0 are the same angle.
            imgWheel.rectTransform.DOLocalRotate(new Vector3(0, 0, 360), 0.5f, RotateMode.FastBeyond360);
            imgGlow.DOFade(0f, 1f).SetDelay(1.5f);
        });
    }

    private void OnDestroy()
    {
        // Kills the glow's fades and the wheel's spin, which targets its transform, so none keep
        // running after the object is destroyed.
        DOTween.Kill(imgGlow);
        DOTween.Kill(imgWheel.rectTransform);
    }
}
