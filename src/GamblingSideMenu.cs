/*
 * Shows a gambling round's bank total and a variable number of player rows. Init hides every row
 * and zeroes the bank, and SetPlayerText reveals rows as they get values.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class GamblingSideMenu : MonoBehaviour
{
    [SerializeField]
    private Text[] textsPlayers;
    [SerializeField]
    private RectTransform[] contentPlayers;

    [SerializeField]
    private Text textBank;

    /// <summary>
    /// Hides all player rows and resets the bank to zero, in money format when moneyFormat is true and
    /// coin format otherwise.
    /// </summary>
    public void Init(bool moneyFormat = true)
    {
        // Loops by textsPlayers.Length but indexes contentPlayers, so contentPlayers must be at
        // least as long.
        for (int i = 0; i < textsPlayers.Length; i++)
        {
            contentPlayers[i].gameObject.SetActive(false);
        }
        if (moneyFormat)
        {
            textBank.text = string.Format(LocalizationManager.GetTranslation("Gambling.Bank"), Util.GetFormattedMoney(0f));
        }
        else
        {
            textBank.text = string.Format(LocalizationManager.GetTranslation("Gambling.Bank"), Util.GetFormattedCoins(0));
        }
    }

    public void SetBankText(string value)
    {
        textBank.text = string.Format(LocalizationManager.GetTranslation("Gambling.Bank"), value);
    }

    public void SetPlayerText(int idx, string value)
    {
        contentPlayers[idx].gameObject.SetActive(true);
        // Rows are shown to the player numbered from 1, so index 0 is labelled player 1.
        textsPlayers[idx].text = string.Format(LocalizationManager.GetTranslation("Gambling.Player"), idx + 1, value);
    }
}
