/*
 * Animates one horizontal strip of recycled item slots that scrolls to reveal a reward decided in
 * advance. InitData fills the slots with decoy draws from a CaseOpen and keeps the real prize,
 * Init resets positions, and Roll starts a five-second DOTween move. While the move runs, Update
 * wraps each slot that passes the helper marker to the far end and redraws it, and it places the
 * reward into slot 0 on that slot's count-th wrap. When the tween completes, the static
 * OnRollFinished event fires with the finished instance.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CaseRollUI : MonoBehaviour
{
    public delegate void RollFinished(CaseRollUI caller);
    /// <summary>
    /// Static, so one subscriber hears every strip and tells them apart by the caller argument.
    /// </summary>
    public static event RollFinished OnRollFinished;

    [SerializeField] RollItemUI[] items;
    [SerializeField] RectTransform rectRoll;
    [SerializeField] RectTransform helper;

    private Vector2 startPos = new Vector2(600f, 30f); 

    private bool isRolling;
    private int count;
    private int idx;
    private int currCount;
    private bool isSticker;

    private CaseOpen caseOpen;
    private WeaponItem reward;
    private StickerItem rewardSticker;
    private WeaponTemplate wtTemp;
    private bool showSpecial;
    private string[] patterns;

    public void Activate()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void Deactivate()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void Init()
    {
        rectRoll.anchoredPosition = startPos;

        for (int i = 0; i < items.Length; i++)
        {
            // Slots sit 240 units apart, the same step Update uses when it wraps a slot to the
            // end.
            items[i].SetAnchoredPos(i * 240);
        }
    }

    public void InitData(CaseOpen caseOpen, WeaponItem reward)
    {
        isSticker = false;
        this.caseOpen = caseOpen;
        showSpecial = caseOpen.IsSpecialCase();
        patterns = caseOpen.GetPatternsCase();
        this.reward = reward;

        for (int i = 0; i < items.Length; i++)
        {
            items[i].Init(caseOpen.GetRandomWeapon(false), false, caseOpen.IsSouvenier, showSpecial, patterns);
        }
    }

    public void InitData(CaseOpen caseOpen, StickerItem reward)
    {
        isSticker = true;
        this.caseOpen = caseOpen;
        showSpecial = caseOpen.IsSpecialCase();
        patterns = caseOpen.GetPatternsCase();
        this.rewardSticker = reward;

        for (int i = 0; i < items.Length; i++)
        {
            items[i].Init(caseOpen.GetRandomSticker());
        }
    }

    public void Roll(int idx, int count)
    {
        this.isRolling = true;
        this.count = count;
        this.idx = idx;
        this.currCount = 0;

        // Each unit of count moves the strip 1680 units left, which is seven 240-unit slots, plus
        // up to 100 units of random jitter so the stop point varies.
        float pos = Random.Range(this.count * -1680 - 100f, this.count * -1680 + 100f);
        rectRoll.DOLocalMoveX(pos, 5f, false).SetEase(Ease.OutQuint).OnComplete(() =>
        {
            isRolling = false;
            if(OnRollFinished != null)
            {
                OnRollFinished(this);
            }
        });
    }

    private void Update()
    {
        if (isRolling)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].transform.position.x < helper.transform.position.x)
                {
                    // Jumping by the whole strip length keeps the slot order and spacing intact
                    // while reusing the same objects.
                    items[i].AddAnchoredPos(240f * items.Length);
                    // Only the strip with idx 0 plays the scroll sound, so strips running side by
                    // side produce one sound stream.
                    if (this.idx == 0)
                    {
                        AudioManager.Instance.PlaySound(AudioManager.Instance.soundScroll);
                    }
                    if (i == 0)
                    {
                        // Wraps of slot 0 are counted; on the count-th wrap the slot receives the
                        // real prize, and break leaves the loop so the decoy code below does not
                        // overwrite it this frame.
                        currCount++;
                        if (currCount == count)
                        {
                            if (isSticker)
                            {
                                items[i].Init(rewardSticker);
                            }
                            else
                            {
                                items[i].Init(reward, showSpecial);
                            }
                            break;
                        }
                    }

                    if (isSticker)
                    {
                        items[i].Init(caseOpen.GetRandomSticker());
                    }
                    else
                    {
                        wtTemp = caseOpen.GetRandomWeapon(false);
                        items[i].Init(wtTemp, caseOpen.GetRandomStatrak(wtTemp.statrak), caseOpen.IsSouvenier, showSpecial, patterns);
                    }
                }
            }
        }
    }
}
