using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The jackpot reel. Avatars 185 units apart scroll past and wrap around, and the slot that lands
/// is set to a weighted winner.
/// </summary>
public class JackpotRoll : MonoBehaviour {

    [SerializeField]
    private RectTransform rectRoll;
    [SerializeField]
    private RectTransform helper;

    private Vector2 startPos = new Vector2(600, 0);
    [SerializeField]
    private AvatarSetter[] avatars;

    private bool isRolling;
    private int count;

    private float[] borders;
    public int WinningPlayer { get { return winningPlayer; } }
    private int winningPlayer;
    private int currCount;

    public delegate void RollFinished();
    public static event RollFinished OnRollFinished;

    public void Init()
    {
        rectRoll.anchoredPosition = startPos;
        for (int a = 0; a < avatars.Length; a++)
        {
            // Avatars are laid out 185 units apart. The wrap in Update relies on this same
            // spacing.
            avatars[a].rectTransform.anchoredPosition = new Vector2(a * 185, avatars[a].rectTransform.anchoredPosition.y);
        }
    }

    public void InitData(List<int> bets, int bank)
    {
        borders = new float[bets.Count];
        for (int a = 0; a < bets.Count; a++)
        {
            // Bet shares become cumulative percentage borders. For example, bets of 50, 30 and 20
            // with a bank of 100 give 50, 80 and 100.
            float val = bets[a] / (float)bank * 100;
            if (a == 0)
                borders[a] = val;
            else
                borders[a] = borders[a - 1] + val;
        }
        
        GetWinningPlayer();

        for (int a = 0; a<avatars.Length; a++)
        {
            avatars[a].Init(GamesConfig.Avatars[a]);
        }
        // Index 0 is the local player and is drawn with InitPlayer; other indices use Init.
        avatars[0].InitPlayer(GamesConfig.Avatars[0]);

        Debug.Log(winningPlayer);
    }

    public void InitData(List<double> bets, double bank)
    {
        borders = new float[bets.Count];
        for (int a = 0; a < bets.Count; a++)
        {
            float val = (float)bets[a] / (float)bank * 100;
            if (a == 0)
                borders[a] = val;
            else
                borders[a] = borders[a - 1] + val;
        }

        GetWinningPlayer();

        for (int a = 0; a < avatars.Length; a++)
        {
            avatars[a].Init(GamesConfig.Avatars[a]);
        }
        avatars[0].InitPlayer(GamesConfig.Avatars[0]);
    }

    private int GetWinningPlayer()
    {
        // A roll of r falls to the first player whose border is above r. With borders 50, 80 and
        // 100, a roll of 60 picks player 1.
        float winning = UnityEngine.Random.Range(0, 99.9f);
        for (int a = 0; a < borders.Length; a++)
        {
            if (winning < borders[a])
            {
                winningPlayer = a;
                return a;
            }
        }
        Debug.Log("ERROR");
        winningPlayer = 1;
        return -1;
    }

    private int GetRandomSpritePlayer()
    {
        // Uses the same weighting as the real draw, so filler avatars appear in proportion to each
        // player's bet.
        float winning = UnityEngine.Random.Range(0, 99.9f);
        for (int a = 0; a < borders.Length; a++)
        {
            if (winning < borders[a])
            {
                return a;
            }
        }
        return 0;
    }

    public void Roll(int count)
    {
        isRolling = true;
        this.count = count;
        currCount = 0;
        // Each lap is 1850 units, with up to 80 units of jitter so the reel stops at a slightly
        // different spot each time.
        float newx = UnityEngine.Random.Range(count * -1850f - 80f, count * -1850f + 80f);
        rectRoll.DOLocalMoveX(newx, 5f).SetEase(Ease.OutCubic).OnComplete(() => {
            isRolling = false;
            if (OnRollFinished != null)
                OnRollFinished();
        }) ;
    }

    private void Update()
    {
        if (isRolling)
        {
            for (int a = 0; a < avatars.Length; a++)
            {
                // An avatar that passes the helper's height is moved forward by one full strip,
                // making the reel endless.
                if (avatars[a].transform.position.y < helper.transform.position.y)
                {
                    avatars[a].rectTransform.anchoredPosition = new Vector2(avatars[a].rectTransform.anchoredPosition.x + avatars.Length * 185, avatars[a].rectTransform.anchoredPosition.y);
                    AudioManager.Instance.PlaySound(AudioManager.Instance.soundScroll);
                    if (a == 0)
                    {
                        currCount++;
                        // On avatar 0's count-th wrap it shows the winner, and the method returns
                        // so later avatars are not refilled that frame.
                        if (currCount== count)
                        {
                            if (winningPlayer == 0)
                            {
                                avatars[a].InitPlayer(GamesConfig.Avatars[winningPlayer]);
                            }
                            else
                            {
                                avatars[a].Init(GamesConfig.Avatars[winningPlayer]);
                            }
                            return;
                        }
                    }

                    int ggg = GetRandomSpritePlayer();
                    if (ggg == 0)
                    {
                        avatars[a].InitPlayer(GamesConfig.Avatars[0]);
                    }
                    else
                    {

                        avatars[a].Init(GamesConfig.Avatars[ggg]);
                    }
                }
            }
        }
    }
}
