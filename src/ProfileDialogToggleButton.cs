/*
 * Cycles a Text label through a fixed array of strings and keeps the selected index, which callers
 * read through Index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileDialogToggleButton
{
    private Text text;
    private string[] data;

    private int idx;

    public ProfileDialogToggleButton(string[] data, int idx, Text text)
    {
        this.data = data;
        this.idx = idx;
        this.text = text;

        this.text.text = data[idx];
    }

    public int Index
    {
        get { return idx; }
    }

    /// <summary>
    /// maxIdx is exclusive, and -1 means data.Length; minIdx -1 means 0. A step past either end
    /// wraps to the other end: with 6 labels and min 3, stepping -1 from 3 gives 5.
    /// </summary>
    public void OnClick(int dir, int maxIdx=-1, int minIdx=-1)
    {
        int iMin = 0;

        if(maxIdx==-1)
        {
            maxIdx = data.Length;
        }

        if (minIdx != -1)
            iMin = minIdx;

        idx = idx + dir;

        if (idx < iMin)
            idx = maxIdx - 1;
        else if (idx >= maxIdx)
            idx = iMin;

        text.text = data[idx];


    }

    public void SetIndex(int idx)
    {
        this.idx = idx;
        text.text = data[idx];
    }
}
