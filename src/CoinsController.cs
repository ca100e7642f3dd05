using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chips counter, the MoneyController of the casino currency.
/// </summary>
public class CoinsController : MonoBehaviour
{
    [SerializeField]
    private Text tCoins;

    /// <summary>
    /// Subscribes first, then shows the current value once, so the label is correct before any
    /// COINS event fires.
    /// </summary>
    public void Init()
    {
        EventManager.AddHandler(EVENT.COINS, SetCoins);
        SetCoins();
    }

    /// <summary>
    /// Must be paired with Init, or the static event table keeps a reference to this component.
    /// </summary>
    public void Destroy()
    {
        EventManager.RemoveHandler(EVENT.COINS, SetCoins);
    }

    public void SetCoins()
    {
        tCoins.text = Util.GetFormattedCoins(Singleton<PlayerData>.Instance.CoinsValue);
    }
}
