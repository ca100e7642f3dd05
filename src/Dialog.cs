using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base class for the popups that a DialogManager queues. A dialog sits under its DialogManager's
/// canvas, starts hidden, scales in on Show and scales out on Hide; input handlers check
/// stateActive so that clicks during an animation are ignored.
/// </summary>
public abstract class Dialog : MonoBehaviour
{
    public enum Type
    {
        None,
        ApplyStickers,
        BuyChips,
        BuyDialog,
        CaseDetail,
        CaseOpen,
        CaseOpenNew,
        CaseOpenResult,
        DailyReward,
        FlappyResult,
        GRPD,
        GameResult,
        InfoDialog,
        InventoryFilter,
        JackpotSelect,
        MoveItems,
        MultipleNewItem,
        NewCase,
        OfflineIncome,
        PinDetail,
        Profile,
        Rank,
        Rate
    }

    [SerializeField]
    private Type type;

    /// <summary>
    /// True only between the end of the show animation and the start of Hide.
    /// </summary>
    protected bool stateActive;

    private DialogManager dialogManager;

    private const float ANIM_DURATION = 0.25f;
    private const float HIDDEN_SCALE = 0.5f;

    public Type CurrType
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// Called once by the owning DialogManager's OnAwake. The dialog is then hidden at scale zero
    /// until its first Show; it stays active, because a subclass's Init runs before Show and builds
    /// child objects that must wake at once.
    /// </summary>
    public virtual void OnAwake()
    {
        dialogManager = GetComponentInParent<DialogManager>();
        stateActive = false;
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// The subclass's Init runs before this. Input is accepted once the scale-in has finished.
    /// </summary>
    public void Show()
    {
        DOTween.Kill(transform);
        stateActive = false;
        transform.localScale = Vector3.one * HIDDEN_SCALE;
        transform.DOScale(1f, ANIM_DURATION).SetEase(Ease.OutBack).OnComplete(() =>
        {
            stateActive = true;
        });
    }

    /// <summary>
    /// OnDialogHide runs only when the scale-out has finished, never at once: callers often queue
    /// the next dialog right after Hide, and the manager must not start it while this one is still
    /// on screen. Killing the running tween first means a second Hide does not advance the queue
    /// twice.
    /// </summary>
    public void Hide()
    {
        stateActive = false;
        DOTween.Kill(transform);
        transform.DOScale(HIDDEN_SCALE, ANIM_DURATION).SetEase(Ease.InBack).OnComplete(() =>
        {
            transform.localScale = Vector3.zero;
            dialogManager.OnDialogHide();
        });
    }

    public void OnBackPressed()
    {
        OnBackPressedInternal();
    }

    protected abstract void OnBackPressedInternal();
}
