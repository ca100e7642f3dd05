/*
 * Animates the jackpot reel: a strip of avatar slots scrolls left, and each slot that passes a
 * helper marker is recycled to the end with a new avatar, so a few slots form an endless reel.
 * InitData turns the bets into cumulative percentage borders and picks the winner up front. Roll
 * tweens the strip, Update recycles the slots and places the winner in slot 0 on its final counted
 * recycle, and OnRollFinished fires when the tween completes. Init resets positions, and InitData
 * must run before Roll.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JackpotRoll : MonoBehaviour {

    [SerializeField]
    private RectTransform rectRoll;
    [SerializeField]
    private RectTransform helper;

    /// <summary>
    /// Anchored position the strip is reset to by Init; Roll moves it along local X from there.
    /// </summary>
    private Vector2 startPos = new Vector2(600, 0);
    [SerializeField]
    private AvatarSetter[] avatars;

    /// <summary>
    /// Enables slot recycling in Update; cleared by the tween's completion callback.
    /// </summary>
    private bool isRolling;
    /// <summary>
    /// Number of times slot 0 must be recycled before it receives the winner.
    /// </summary>
    private int count;

    /// <summary>
    /// Cumulative bet shares in percent, one entry per player.
    /// </summary>
    private float[] borders;
    public int WinningPlayer { get { return winningPlayer; } }
    private int winningPlayer;
    private int currCount;

    public delegate void RollFinished();
    public static event RollFinished OnRollFinished;

    /// <summary>
    /// Lays the slots out 185 px apart starting at x = 0 (for example, slot 3 at x = 555) and keeps
    /// each slot's y.
    /// </summary>
    public void Init()
    {
        rectRoll.anchoredPosition = startPos;
        for (int i = 0; i < avatars.Length; i++)
        {
            avatars[i].rectTransform.anchoredPosition = new Vector2(i * 185, avatars[i].rectTransform.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Each border adds that player's share of the bank as a percentage. Example: bets 30, 50 and
    /// 20 with a bank of 100 give borders 30, 80 and 100, so a roll of 45 lands on player 1. A zero
    /// bank throws nothing but produces non-finite borders. Slot 0 also goes through InitPlayer
    /// with entry 0.
    /// </summary>
    public void InitData(List<int> bets, int bank)
    {
        borders = new float[bets.Count];
        for (int i = 0; i < bets.Count; i++)
        {
            float share = bets[i] / (float)bank * 100;
            if (i == 0)
                borders[i] = share;
            else
                borders[i] = borders[i - 1] + share;
        }
        
        GetWinningPlayer();

        for (int i = 0; i<avatars.Length; i++)
        {
            avatars[i].Init(GamesConfig.Avatars[i]);
        }
        avatars[0].InitPlayer(GamesConfig.Avatars[0]);

        Debug.Log(winningPlayer);
    }

    /// <summary>
    /// Same as the int overload for double amounts, converted to float before dividing.
    /// </summary>
    public void InitData(List<double> bets, double bank)
    {
        borders = new float[bets.Count];
        for (int i = 0; i < bets.Count; i++)
        {
            float share = (float)bets[i] / (float)bank * 100;
            if (i == 0)
                borders[i] = share;
            else
                borders[i] = borders[i - 1] + share;
        }

        GetWinningPlayer();

        for (int i = 0; i < avatars.Length; i++)
        {
            avatars[i].Init(GamesConfig.Avatars[i]);
        }
        avatars[0].InitPlayer(GamesConfig.Avatars[0]);
    }

    /// <summary>
    /// Draws a value in [0, 99.9] and picks the first player whose border exceeds it, so each
    /// player's chance follows their share of the bank; the result is also stored in winningPlayer.
    /// </summary>
    private int GetWinningPlayer()
    {
        float roll = UnityEngine.Random.Range(0, 99.9f);
        for (int i = 0; i < borders.Length; i++)
        {
            if (roll < borders[i])
            {
                winningPlayer = i;
                return i;
            }
        }
        Debug.Log("ERROR");
        winningPlayer = 1;
        return -1;
    }

    /// <summary>
    /// Same weighted draw without touching winningPlayer; used only for filler avatars during a
    /// roll.
    /// </summary>
    private int GetRandomSpritePlayer()
    {
        float roll = UnityEngine.Random.Range(0, 99.9f);
        for (int i = 0; i < borders.Length; i++)
        {
            if (roll < borders[i])
            {
                return i;
            }
        }
        return 0;
    }

    public void Roll(int count)
    {
        isRolling = true;
        this.count = count;
        currCount = 0;
        // Each count moves the strip 1850 px, which is ten 185 px slots, with ±80 px of jitter so
        // the stop point varies. Example: count 3 targets a point between -5630 and -5470.
        float targetX = UnityEngine.Random.Range(count * -1850f - 80f, count * -1850f + 80f);
        rectRoll.DOLocalMoveX(targetX, 5f).SetEase(Ease.OutCubic).OnComplete(() => {
            isRolling = false;
            if (OnRollFinished != null)
                OnRollFinished();
        }) ;
    }

    private void Update()
    {
        if (isRolling)
        {
            for (int i = 0; i < avatars.Length; i++)
            {
                // A slot that has dropped below the helper marker in world y is moved forward by
                // the strip's full length (slot count × 185 px), so it reappears at the end.
                if (avatars[i].transform.position.y < helper.transform.position.y)
                {
                    avatars[i].rectTransform.anchoredPosition = new Vector2(avatars[i].rectTransform.anchoredPosition.x + avatars.Length * 185, avatars[i].rectTransform.anchoredPosition.y);
                    AudioManager.Instance.PlaySound(AudioManager.Instance.soundScroll);
                    // Only recycles of slot 0 count toward the stop. On the count-th one it gets
                    // the winner's avatar and the method returns, which leaves any other slots for
                    // the next frame.
                    if (i == 0)
                    {
                        currCount++;
                        if (currCount== count)
                        {
                            if (winningPlayer == 0)
                            {
                                avatars[i].InitPlayer(GamesConfig.Avatars[winningPlayer]);
                            }
                            else
                            {
                                avatars[i].Init(GamesConfig.Avatars[winningPlayer]);
                            }
                            return;
                        }
                    }

                    // Other recycled slots get an avatar chosen by bet weight; index 0 uses
                    // InitPlayer, as in InitData.
                    int player = GetRandomSpritePlayer();
                    if (player == 0)
                    {
                        avatars[i].InitPlayer(GamesConfig.Avatars[0]);
                    }
                    else
                    {

                        avatars[i].Init(GamesConfig.Avatars[player]);
                    }
                }
            }
        }
    }
}
