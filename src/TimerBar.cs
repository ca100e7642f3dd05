/*
 * A countdown bar whose segments all start on; each time currSolveTime passes another totalTime
 * divided by the segment count, one more segment turns off, starting from the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerBar : MonoBehaviour
{
    [SerializeField] private Image[] imgs;
    [SerializeField] private Sprite sprOff;
    [SerializeField] private Sprite sprOn;

    private int imgsCount;
    private float totalTime;
    private float timeSpan;
    private int cnt;

    public void Init(float totalTime)
    {
        this.totalTime = totalTime;

        cnt = 1;
        imgsCount = imgs.Length;
        timeSpan = this.totalTime / imgsCount;

        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].sprite = sprOn;
        }
    }

    public void OnUpdate(float currSolveTime)
    {
        // Turns off at most one segment per call; e.g. with 10s and 5 segments, the last turns off
        // after 2s, the fourth after 4s, and so on.
        if (currSolveTime > timeSpan * cnt)
        {
            imgs[imgsCount - cnt].sprite = sprOff;
            cnt++;
        }
    }

    public void TimeOff()
    {
        imgs[0].sprite = sprOff;
    }
}
