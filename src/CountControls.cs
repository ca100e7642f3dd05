/*
 * Keeps one of several image buttons selected, like a radio group, and exposes the chosen index
 * and its matching entry in values. imgs and values are parallel, so every index passed to OnClick
 * must be valid for both.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountControls : MonoBehaviour
{
    [SerializeField] private Image[] imgs;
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
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].sprite = Singleton<ResourcesManager>.Instance.GetControlsSprite(i == currIdx);
        }
    }

    public void OnClick(int idx)
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        // The previous image is reset before currIdx is overwritten, because after that its index
        // is lost.
        imgs[currIdx].sprite = Singleton<ResourcesManager>.Instance.GetControlsSprite(false);
        currIdx = idx;
        imgs[currIdx].sprite = Singleton<ResourcesManager>.Instance.GetControlsSprite(true);
    }
}
