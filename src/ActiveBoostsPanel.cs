/*
 * Slides a boost-description panel in and out along its anchored X position with DOTween, and
 * switches the GameObject off once it is hidden. Init copies the four boost descriptions from the
 * player's boost data into the texts. Show and Hide either tween for 0.2 seconds or snap at once,
 * and both use the RectTransform cached in Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ActiveBoostsPanel : MonoBehaviour
{
    [SerializeField] private float hidePos;
    [SerializeField] private float showPos;
    [SerializeField] private Text textDescClicker;
    [SerializeField] private Text textDescFlappy;
    [SerializeField] private Text textDescDefuse;
    [SerializeField] private Text textDescXP;
    private RectTransform r;

    private void Awake()
    {
        r = GetComponent<RectTransform>();
    }

    public void Init()
    {
        textDescClicker.text = Singleton<PlayerData>.Instance.Boosts.GetDescriptionTextClicker();
        textDescFlappy.text = Singleton<PlayerData>.Instance.Boosts.GetDescriptionTextFlappy();
        textDescDefuse.text = Singleton<PlayerData>.Instance.Boosts.GetDescriptionTextDefuse();
        textDescXP.text = Singleton<PlayerData>.Instance.Boosts.GetDescriptionTextXP();
    }

    public void Hide(bool anim)
    {
        if (anim)
        {
            // The panel is deactivated only in the tween's completion callback, so it stays
            // visible while it slides out.
            r.DOAnchorPosX(hidePos, 0.2f).SetEase(Ease.InBack).OnComplete(() => { gameObject.SetActive(false); });
        }
        else
        {
            r.anchoredPosition = new Vector2(hidePos, r.anchoredPosition.y);
            gameObject.SetActive(false);
        }

    }

    public void Show(bool anim)
    {
        gameObject.SetActive(true);
        if (anim)
        {
            // Snapping to hidePos first means the slide-in always starts from the hidden position,
            // whatever X the panel had before.
            r.anchoredPosition = new Vector2(hidePos, r.anchoredPosition.y);
            r.DOAnchorPosX(showPos, 0.2f).SetEase(Ease.OutBack);
        }
        else
        {
            r.anchoredPosition = new Vector2(showPos, r.anchoredPosition.y);
        }
    }
}
