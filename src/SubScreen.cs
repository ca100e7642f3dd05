using UnityEngine;

/// <summary>
/// One tab of a screen (the inventory's skins, cases and trade-up tabs). The owning screen shows
/// one sub-screen and hides the others.
/// </summary>
public abstract class SubScreen : MonoBehaviour
{
    /// <summary>
    /// extras is passed through to OnShow; InventoryScreen sends its side-menu index.
    /// </summary>
    public void Show(int extras)
    {
        gameObject.SetActive(true);
        OnShow(extras);
    }

    public void Hide()
    {
        OnHide();
    }

    protected abstract void OnShow(int extras);

    /// <summary>
    /// Overrides remove their handlers and must call the base method, which hides the object.
    /// </summary>
    protected virtual void OnHide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A sub-screen destroyed while shown (its scene unloads) drops its event handlers as hiding
    /// does, so they are not called on a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        if (gameObject.activeSelf)
            OnHide();
    }
}
