/*
 * Shows one side of a case battle: avatar, name, a running total of won item prices and the latest
 * item. AddReward only stores an item. SetRecentUI later adds the last stored item's price to the
 * total and displays it, so the total counts an item only once SetRecentUI runs after its
 * AddReward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaseBattlePlayerUI : MonoBehaviour
{
    [SerializeField] private AvatarSetter avatar;
    [SerializeField] private Text textPlayerName;
    [SerializeField] private Text textCurrValue;
    [SerializeField] private Text textRecentTitle;
    [SerializeField] private Text textRecent;

    private double currValue;
    private List<WeaponItem> rewards = new List<WeaponItem>();

    public double CurrValue
    {
        get
        {
            return currValue;
        }
    }

    public List<WeaponItem> Rewards
    {
        get
        {
            return rewards;
        }
    }

    public void Init(AvatarData avatar, string playerName)
    {
        this.avatar.Init(avatar);
        // Init clears the rewards and the total, so the component can be reused for a new battle.
        rewards.Clear();
        textPlayerName.text = playerName;
        currValue = 0;
        textCurrValue.text = Util.GetFormattedMoney(currValue);
        textRecentTitle.enabled = false;
        textRecent.text = string.Empty;
    }

    public void SetRecentUI()
    {
        // Reads only the last reward added; with an empty list the index is -1 and this throws.
        WeaponItem recent = rewards[rewards.Count - 1];

        currValue += recent.price;
        textCurrValue.text = Util.GetFormattedMoney(currValue);

        if (!textRecentTitle.enabled)
        {
            textRecentTitle.enabled = true;
        }

        WeaponTemplate templ = Singleton<DatabaseManager>.Instance.GetWeapon(recent.id);
        Util.SetWeaponNameAndIcon(recent, templ, textRecent);

        // When both wear limits are negative only the price is appended; otherwise the wear text
        // for floatVal comes before the price.
        if(templ.maxWear < 0 && templ.minWear < 0)
        {
            textRecent.text += "\n" + Util.GetFormattedMoney(recent.price);
        }
        else
        {
            textRecent.text += "\n" + Util.GetWeaponWearFull(recent.floatVal) + " - " + Util.GetFormattedMoney(recent.price);
        }
    }

    public void AddReward(WeaponItem item)
    {
        rewards.Add(item);
    }

}
