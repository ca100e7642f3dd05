using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The roulette strip and its history row. The strip holds the results 0 to 14 as tiles of
/// TILE_WIDTH, repeated, so that anchoredPosition.x = -result * TILE_WIDTH puts a result under the
/// marker. The history shows the last results from PlayerData.rouletteHistory, oldest first.
/// </summary>
public class RouletteController : MonoBehaviour
{
    [SerializeField] private RectTransform rectStrip;
    [SerializeField] private Image[] imgHistory;

    private const float TILE_WIDTH = 100f;
    private const int NUM_RESULTS = 15;
    /// <summary>
    /// Full turns of the strip before it stops on the result.
    /// </summary>
    private const int LAPS = 4;
    private const float ROLL_DURATION = 5f;

    private int lastResult;

    /// <summary>
    /// Puts the strip on the latest result in the history and draws the history.
    /// </summary>
    public void Init()
    {
        int[] history = Singleton<PlayerData>.Instance.rouletteHistory;
        lastResult = history[history.Length - 1];
        rectStrip.anchoredPosition = new Vector2(-lastResult * TILE_WIDTH, rectStrip.anchoredPosition.y);
        SetHistory();
    }

    /// <summary>
    /// result is 0 to 14. The strip first jumps back to the same tile in its first lap, then turns
    /// LAPS times and stops on result; the history is updated before onFinished runs.
    /// </summary>
    public void Roll(int result, Action onFinished)
    {
        rectStrip.anchoredPosition = new Vector2(-lastResult * TILE_WIDTH, rectStrip.anchoredPosition.y);
        float targetX = -(LAPS * NUM_RESULTS + result) * TILE_WIDTH;
        rectStrip.DOAnchorPosX(targetX, ROLL_DURATION).SetEase(Ease.OutQuint).OnComplete(() =>
        {
            lastResult = result;
            AddToHistory(result);
            onFinished();
        });
    }

    /// <summary>
    /// Drops the oldest entry and appends result at the end.
    /// </summary>
    private void AddToHistory(int result)
    {
        int[] history = Singleton<PlayerData>.Instance.rouletteHistory;
        for (int i = 0; i < history.Length - 1; i++)
        {
            history[i] = history[i + 1];
        }
        history[history.Length - 1] = result;
        SetHistory();
    }

    private void SetHistory()
    {
        int[] history = Singleton<PlayerData>.Instance.rouletteHistory;
        for (int i = 0; i < imgHistory.Length && i < history.Length; i++)
        {
            imgHistory[i].sprite = Singleton<ResourcesManager>.Instance.GetRouletteSprite(GetColorIdx(history[i]));
        }
    }

    /// <summary>
    /// Sprite index of a result: 0 for zero, 1 for the odd results, 2 for the even ones, as the
    /// bet types of RouletteScreen group them.
    /// </summary>
    private static int GetColorIdx(int result)
    {
        if (result == 0)
        {
            return 0;
        }
        return result % 2 == 1 ? 1 : 2;
    }
}
