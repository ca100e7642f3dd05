/*
 * Shows the player's rank as an XP text, a level number, a localized rank name and a progress bar
 * whose width tracks XP between rank thresholds. Init builds the threshold table, subscribes to
 * the XP event and draws the current state. On each XP event, ChangeUI repeats the level lookup,
 * writes a changed rank back to PlayerData and animates the bar with DOTween. Destroy unsubscribes
 * the handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class RankController : MonoBehaviour
{
    [SerializeField]
    private Text textXP, textRank, textLevel;
    [SerializeField]
    private Image imgProgressBar;
    /// <summary>
    /// MIN_W is the empty bar width and MAX_W the full one; the 266 in GetFinalProgress is their
    /// difference.
    /// </summary>
    private const float MAX_W = 290;
    private const float MIN_W = 24;
    public const int MAX_RANK = 17;
    /// <summary>
    /// XP_VALUES[i] is the XP needed to leave level i. The array is static, so every Init call
    /// rebuilds it and all instances share it.
    /// </summary>
    public static float[] XP_VALUES;
    private float currentXp;
    private int currentLevel;
    /// <summary>
    /// Holds the last rank written to PlayerData; comparing it with the computed level detects
    /// rank-ups.
    /// </summary>
    private int savedLevel;
    
    public void Init()
    {        
        XP_VALUES = new float[MAX_RANK];
        XP_VALUES[0] = 1000;
        float thresholdBeforeLast = 0;
        // Each gap is the previous gap plus 1000, multiplied at i = 2, 6, 10 and 14. For example,
        // [0]=1000, [1]=1000+(1000+1000)=3000, [2]=3000+(2000+1000)*1.5=7500 and
        // [3]=7500+(4500+1000)=13000.
        for (int i = 1; i < XP_VALUES.Length; i++)
        {
            if (i == 2)
            {                
                XP_VALUES[i] = XP_VALUES[i - 1] + (XP_VALUES[i - 1] - thresholdBeforeLast + 1000) * 1.5f;
            }
            else if (i == 6)
            {
                XP_VALUES[i] = XP_VALUES[i - 1] + (XP_VALUES[i - 1] - thresholdBeforeLast + 1000) * 2.5f;
            }
            else if (i == 10)
            {
                XP_VALUES[i] = XP_VALUES[i - 1] + (XP_VALUES[i - 1] - thresholdBeforeLast + 1000) * 3.5f;
            }
            else if (i == 14)
            {
                XP_VALUES[i] = XP_VALUES[i - 1] + (XP_VALUES[i - 1] - thresholdBeforeLast + 1000) * 4.0f;
            }
            else
            {
                XP_VALUES[i] = XP_VALUES[i - 1] + (XP_VALUES[i - 1] - thresholdBeforeLast + 1000);
            }
            // thresholdBeforeLast holds the threshold two steps back, so XP_VALUES[i-1] -
            // thresholdBeforeLast is the previous gap.
            thresholdBeforeLast = XP_VALUES[i - 1];            
        }
        EventManager.AddHandler(EVENT.XP, ChangeUI);        
        currentXp = Singleton<PlayerData>.Instance.Xp.Value;
        savedLevel = Singleton<PlayerData>.Instance.Rank.Value;
        // UpdateCurrentLevel and GetFinalProgress index XP_VALUES, so they can run only after the
        // table above is built.
        UpdateCurrentLevel();
        SetTexts(false);
        // The first draw sets the width directly, with no tween.
        imgProgressBar.rectTransform.sizeDelta = new Vector2(GetFinalProgress(), imgProgressBar.rectTransform.sizeDelta.y);        
    }

    public void Destroy()
    {
        EventManager.RemoveHandler(EVENT.XP, ChangeUI);
    }
    private bool UpdateCurrentLevel()
    {
        // The level is the index of the first threshold above currentXp, or MAX_RANK (17) at or
        // past the last one. For example, 5000 XP is not below 3000 but is below 7500, giving
        // level 2, which is shown as 3.
        if (currentXp >= XP_VALUES[XP_VALUES.Length - 1])
        {
            currentLevel = XP_VALUES.Length;
        }
        else
        {
            for (int i = 0; i < XP_VALUES.Length; i++)
            {                
                if (currentXp < XP_VALUES[i])
                {
                    currentLevel = i;
                    break;
                }
            }
        }
        // savedLevel starts from the stored Rank, so Init only writes it back if the stored value
        // disagrees with the XP.
        if (currentLevel != savedLevel)
        {
            savedLevel = currentLevel;
            Singleton<PlayerData>.Instance.Rank.Set(currentLevel);
            return true;
        }
        return false;
    }
    private void SetTexts(bool xpOnly)
    {
        // Below the top rank the text shows current XP over the next threshold; at MAX_RANK it
        // shows the last threshold on both sides, since XP_VALUES has no entry at index 17.
        if (currentLevel < MAX_RANK)
        {
            textXP.text = currentXp.ToString("N0", Util.NUMERIC_RU) + " / " + XP_VALUES[currentLevel].ToString("N0", Util.NUMERIC_RU);
        }
        else
        {
            textXP.text = XP_VALUES[currentLevel - 1].ToString("N0", Util.NUMERIC_RU) + " / " + XP_VALUES[currentLevel - 1].ToString("N0", Util.NUMERIC_RU);
        }
        // xpOnly skips the level number and rank name, which ChangeUI only needs to redraw after a
        // rank change.
        if (xpOnly)
        {
            return;
        }
        textLevel.text = (currentLevel + 1).ToString();
        textRank.text = I2.Loc.LocalizationManager.GetTranslation("Rank." + currentLevel).ToUpper();
    }
    void ChangeUI()
    {        
        currentXp = Singleton<PlayerData>.Instance.Xp.Value;
        // After a rank change, the bar fills to MAX_W over 0.15 s, then snaps to MIN_W and grows
        // to the new progress while all texts update. Otherwise the bar tweens straight to the new
        // width in 0.2 s and only the XP text changes.
        if (UpdateCurrentLevel())
        {                                    
            imgProgressBar.rectTransform.DOSizeDelta(new Vector2(MAX_W, imgProgressBar.rectTransform.sizeDelta.y), 0.15f)
                .OnComplete(() => {
                    imgProgressBar.rectTransform.sizeDelta = new Vector2(MIN_W, imgProgressBar.rectTransform.sizeDelta.y);
                    imgProgressBar.rectTransform.DOSizeDelta(new Vector2(GetFinalProgress(), imgProgressBar.rectTransform.sizeDelta.y), 0.15f);
                    SetTexts(false);
            });
        }
        else
        {            
            imgProgressBar.rectTransform.DOSizeDelta(new Vector2(GetFinalProgress(), imgProgressBar.rectTransform.sizeDelta.y), 0.2f);
            SetTexts(true);
        }
    }
    private float GetFinalProgress()
    {
        if (currentLevel> 0 && currentLevel < MAX_RANK)
        {
            // Progress is linear between the previous and next thresholds and capped at 1. For
            // example, 5000 XP at level 2 gives (5000-3000)/(7500-3000)=0.444, for a width of
            // 24+0.444*266 ≈ 142.
            float progress = (currentXp - XP_VALUES[currentLevel - 1]) / (XP_VALUES[currentLevel] - XP_VALUES[currentLevel - 1]);
            if (progress > 1)
            {
                progress = 1;
            }
            return progress * 266 + MIN_W;
        }
        else if(currentLevel < MAX_RANK)
        {
            // Level 0 measures from zero XP up to the first threshold.
            return (currentXp / XP_VALUES[currentLevel]) * 266 + MIN_W;
        }
        // At MAX_RANK the bar is full.
        return MAX_W;        
    }
    public void OnButtonClicked()
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowRankDetail(false);
    }
}
