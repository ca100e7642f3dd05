/*
 * Keeps one of several texts selected, radio-style, by colouring it yellow and the rest grey.
 * currIdx starts at 0, and CurrValue returns the values entry at that index: for example, values
 * {1, 5, 10} after OnClick(2) gives 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountControlsText : MonoBehaviour
{
    [SerializeField] private Text[] texts;
    [SerializeField] private int[] values;
    private int currIdx;

    public int CurrIdx
    {
        get
        {
            return currIdx;
        }
    }

    public int CurrValue
    {
        get
        {
            return values[currIdx];
        }
    }

    public void Init()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = (i == currIdx) ? Util.COLOR_TEXT_YELLOW : Util.COLOR_TEXT_GREY;
        }
    }

    public void OnClick(int idx)
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        texts[currIdx].color = Util.COLOR_TEXT_GREY;
        currIdx = idx;
        texts[currIdx].color = Util.COLOR_TEXT_YELLOW;
    }
}
