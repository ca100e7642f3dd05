/*
 * Shows the player's money in a Text: Init subscribes SetMoney to the MONEY event and draws once,
 * and Destroy unsubscribes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyController : MonoBehaviour
{
    [SerializeField]
    private Text tMoney;
    public void Init()
    {
        EventManager.AddHandler(EVENT.MONEY, SetMoney);
        SetMoney();
    }
   
    public void Destroy()
    {
        EventManager.RemoveHandler(EVENT.MONEY, SetMoney);
    }
    public void SetMoney()
    {
        tMoney.text = Util.GetFormattedMoney(Singleton<PlayerData>.Instance.MoneyValue);
    }
}
