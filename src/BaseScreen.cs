/*
 * Provides the base for every screen: it switches the screen's canvas on and off and tracks its
 * show/hide state. OnAwake must run first, because Enable and Disable use the canvas and raycaster
 * it caches. Show enables the canvas, calls Init on every show and calls InitDirtyData only while
 * isDirty is set, then starts AnimateShow. The base AnimateShow and AnimateHide finish at once by
 * setting Active or Inactive. An override that animates decides when that state is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseScreen : MonoBehaviour
{
	public enum State
	{
		Inactive,
		AnimShow,
		AnimHide,
		Active
	}

    [SerializeField] ScreenManager.ScreenType scrType;

    /// <summary>
    /// Starts true, so InitDirtyData runs on the first Show. The base InitDirtyData clears it; an
    /// override that skips the base call makes it run on every Show.
    /// </summary>
    protected bool isDirty = true;

    State currState;
    Canvas canvas;
    CanvasScaler canvasScaler;
    GraphicRaycaster canvasRaycaster;

    public ScreenManager.ScreenType ScrType { get { return scrType; } }
    public State CurrState { get { return currState; } }

	public virtual void OnAwake()
    {
        this.canvas = GetComponent<Canvas>();
        this.canvasScaler = GetComponent<CanvasScaler>();
        this.canvasRaycaster = GetComponent<GraphicRaycaster>();
    }

	public virtual void OnDestroy()
    {
        
    }

    public void Disable()
    {
        canvas.enabled = false;
        canvasRaycaster.enabled = false;
		// The scaler is optional, unlike the canvas and the raycaster.
		if(canvasScaler != null)
			canvasScaler.enabled = false;
    }

    public void Enable()
    {
        canvas.enabled = true;
        canvasRaycaster.enabled = true;
        if (canvasScaler != null)
            canvasScaler.enabled = true;
    }

    public void Show()
    {
        Enable();

        Init();
        if (isDirty)
            InitDirtyData();

        currState = State.AnimShow;
        AnimateShow();
    }

    public void Hide()
    {
        currState = State.AnimHide;
        AnimateHide();
    }

	public abstract bool OnBackPressed();

    public virtual void OnUpdate()
    {
        
    }

    protected abstract void Init();

    protected virtual void InitDirtyData()
    {
        isDirty = false;
    }

    protected virtual void AnimateShow()
    {
        currState = State.Active;
    }

    protected virtual string GetTitle()
    {
        return string.Empty;
    }

    protected virtual void AnimateHide()
    {
        currState = State.Inactive;
    }

	public virtual void OnAppPause(bool pause, bool quit)
    {
       
    }
}
