/*
 * Runs the flappy mini-game as a three-state machine whose OnUpdate is called from outside. Init
 * lays out the parallax layers, player and boxes at fractions of the camera width and waits in
 * Start. The first tap reads the coin value, uses a boost if one is available, starts scrolling
 * and gravity, and enters Progress. In Progress each frame checks the player's collision flag,
 * pays for picked coins and forwards taps. A collision or back press calls GameOver, which stops
 * scrolling and shows the result after one second.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FlappyController : MonoBehaviour
{
    public enum State
    {
        Start = 0,
        Progress = 1,
        GameOver = 2
    }

    [SerializeField] private Paralax ground;
    [SerializeField] private Paralax bg;
    [SerializeField] private Paralax clouds;
    [SerializeField] private Paralax groundExtras;

    [SerializeField] private FlappyPlayer player;
    [SerializeField] private BoxGenerator boxGenerator;

    [SerializeField] private Text textTap;

    private State currState;
    private float CAMERA_WIDTH;
    private float CAMERA_HEIGHT;
    private int score;
    private float moneyEarned;
    private float coinValue;
    private bool isBoost;

    private void Awake()
    {
        // Visible world size for an orthographic camera: the height is twice orthographicSize and
        // the width is height times aspect.
        CAMERA_HEIGHT = 2f * Camera.main.orthographicSize;
        CAMERA_WIDTH = CAMERA_HEIGHT * Camera.main.aspect;
    }

    public void Init()
    {
        currState = State.Start;

        textTap.enabled = true;
        textTap.rectTransform.localScale = Vector3.one;
        // Pulses the tap hint forever; id 25 lets the first tap stop it through DOTween.Kill(25).
        textTap.rectTransform.DOScale(1.3f, 1).SetLoops(-1, LoopType.Yoyo).SetId(25);

        score = 0;
        moneyEarned = 0;
        // All layers start at the left screen edge; a higher speed scrolls faster, and the
        // ground's 3.3 matches the box speed.
        bg.Init(1, -CAMERA_WIDTH / 2);
        clouds.Init(1.3f, -CAMERA_WIDTH / 2);
        ground.Init(3.3f, -CAMERA_WIDTH / 2);
        groundExtras.Init(2.8f, -CAMERA_WIDTH / 2);
        player.Init(new Vector3(-CAMERA_WIDTH / 4, 0, 0));
        // Boxes start a quarter width right of centre, 4 apart, move at 3.3 and recycle 2 units
        // past the left edge.
        boxGenerator.Init(CAMERA_WIDTH / 4, 4, 3.3f, -CAMERA_WIDTH / 2 - 2);

        SetMove(false);
    }

    private void SetMove(bool move)
    {
        boxGenerator.SetMove(move);
        clouds.SetMove(move);
        ground.SetMove(move);
        groundExtras.SetMove(move);
        bg.SetMove(move);
    }

    /// <summary>
    /// In Start, back leaves to the game scene; in Progress it ends the run; in GameOver it does
    /// nothing.
    /// </summary>
    public void OnBackPressed()
    {
        if (currState == State.Start)
        {
            Singleton<SceneManager>.Instance.LoadSceneLoading(SceneManager.SCENE_GAME);
        }
        else if (currState == State.Progress)
        {
            GameOver();
        }
    }

    public void OnUpdate()
    {
        if (currState == State.Start)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The coin value is read once per run from the upgrade, then grows during play.
                coinValue = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_flpacin").GetCurrentValue();
                // A boost uses up one flappy boost and doubles every coin payout for this run.
                if (Singleton<PlayerData>.Instance.Boosts.IsAvailableFlappy())
                {
                    isBoost = true;
                    Singleton<PlayerData>.Instance.Boosts.ChangeFlappy(-1);
                }
                else
                {
                    isBoost = false;
                }

                DOTween.Kill(25);
                textTap.enabled = false;

                SetMove(true);
                player.SetStart(true);
                Singleton<AudioManager>.Instance.PlaySoundFirstSource(Singleton<AudioManager>.Instance.soundChickenTap);
                Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.FlappyGameCount, 1);
                currState = State.Progress;

            }
        }
        else if (currState == State.Progress)
        {
            // FlappyPlayer's collision callback sets this flag, and the first frame it is true
            // ends the run.
            if (!player.IsCollision())
            {
                if (player.isCoin)
                {
                    // Cleared here so each pickup pays once.
                    player.isCoin = false;
                    score++;
                    Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundChickenCoin);
                    Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.FlappyCoins, 1);

                    Singleton<PlayerData>.Instance.ChangeMoney(isBoost ? coinValue * 2 : coinValue, PlayerData.MoneyTypeEarn.Flappy);

                    Vector2 localPoint;
                    // Converts the player's world position into the floating-text rectangle, so
                    // the payout text appears at the bird.
                    Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, player.transform.position);
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(Singleton<ClicksTextController>.Instance.Rect, screenPoint, Camera.main,
                        out localPoint);

                    Singleton<ClicksTextController>.Instance.ShowText(localPoint, isBoost ? Util.GetFormattedMoney(coinValue) + " x2" : Util.GetFormattedMoney(coinValue), ClicksTextController.COLOR_MONEY, false, 0f);
                    moneyEarned += isBoost ? coinValue * 2 : coinValue;

                    // Every sixth coin below 100 raises the value of later coins by 10%. That
                    // happens on the 6th through the 96th coin, 16 steps in all, reaching about
                    // 4.6 times the starting value.
                    if (score < 100 && score % 6 == 0)
                    {
                        coinValue *= 1.1f;
                    }

                }

                if (Input.GetMouseButtonDown(0))
                {
                    Singleton<AudioManager>.Instance.PlaySoundFirstSource(Singleton<AudioManager>.Instance.soundChickenTap);
                    player.OnTouch();
                }
                player.OnUpdate();
            }
            else
            {
                GameOver();
            }
        }
    }

    private void GameOver()
    {
        currState = State.GameOver;
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundChickenDead);
        SetMove(false);
        StartCoroutine(ShowDialog());
    }

    private IEnumerator ShowDialog()
    {
        yield return new WaitForSeconds(1);

        // The best score is written only when this run beat it.
        if (Singleton<PlayerData>.Instance.Stats.GetStat((int)StatsList.FlappyBestScore).Value < score)
        {
            Singleton<PlayerData>.Instance.Stats.SetValue((int)StatsList.FlappyBestScore, score);
        }

        Singleton<FlappySceneManager>.Instance.DialogManager.ShowFlappyResult(score, moneyEarned);
    }


}
