/*
 * Small popup that lists a weapon's or sticker's prices in text columns and animates in and out
 * with DOTween scale tweens. One of the three Init overloads fills the text and sets the panel
 * size, then Show places and opens it, while Hide, OnClick and Disable close it. isVisible is set
 * as soon as Show starts and cleared only when a closing tween ends (or at once in Disable), so a
 * Show call made while a close animation is still running is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PriceDetailPopup : MonoBehaviour {


    [SerializeField] RectTransform rect;
    [SerializeField] Text textPanelHeader;
    [SerializeField] Text textPanel1;
    [SerializeField] Text textPanel2;

    /// <summary>
    /// Scratch buffer reused by the Init overloads to build each column string.
    /// </summary>
    string tmpStr;

    bool isVisible;

    /// <summary>
    /// The header is rewritten only when this popup switches between weapon and sticker layouts.
    /// </summary>
    bool lastTypeWeapon = true;

    /// <summary>
    /// Width grows by 125 per price column; the sticker layout is shorter because it has a single
    /// price row.
    /// </summary>
    static Vector2 THREE_COLS_SIZE = new Vector2(375, 175);
    static Vector2 TWO_COLS_SIZE = new Vector2(250, 175);
    static Vector2 STICKER_SIZE = new Vector2(250, 100);




    public void Init(WeaponTemplate wt, int phaseIdx)
    {
        if (!lastTypeWeapon)
        {
            textPanelHeader.text = "wear\nFN\nMW\nFT\nWW\nBS";
        }

        lastTypeWeapon = true;

        
        tmpStr = "Standard\n";

        // One row per wear entry, and a price of zero or less prints "--". With a phase selected
        // the price is scaled, e.g. 10 with a multiplier of 1.5 shows as 15.
        for (int i = 0; i < wt.prices.Length; i++)
        {
            if (phaseIdx >= 0)
            {
                if (wt.prices[i] > 0)
                {
                    tmpStr += Util.GetFormattedMoney(wt.prices[i] * wt.phases.priceMultipliers[phaseIdx]) + "\n";
                }
                else
                {
                    tmpStr += "--\n";
                }
            }
            else
            {
                if (wt.prices[i] > 0)
                {
                    tmpStr += Util.GetFormattedMoney(wt.prices[i]) + "\n";
                }
                else
                {
                    tmpStr += "--\n";
                }
            }
          
        }

        textPanel1.text = tmpStr;

        // StatTrak takes precedence over souvenir, so at most one extra column is shown; the
        // souvenir column never applies the phase multiplier.
        if (wt.statrak)
        {
            if (!textPanel2.gameObject.activeSelf)
            {
                textPanel2.gameObject.SetActive(true);
            }

            tmpStr = "StatTrak\n";

            for (int i = 0; i < wt.pricesStatrak.Length; i++)
            {
                if (phaseIdx >= 0)
                {
                    if (wt.pricesStatrak[i] > 0)
                    {
                        tmpStr += Util.GetFormattedMoney(wt.pricesStatrak[i] * wt.phases.priceMultipliers[phaseIdx]) + "\n";
                    }
                    else
                    {
                        tmpStr += "--\n";
                    }
                }
                else
                {
                    if (wt.pricesStatrak[i] > 0)
                    {
                        tmpStr += Util.GetFormattedMoney(wt.pricesStatrak[i]) + "\n";
                    }
                    else
                    {
                        tmpStr += "--\n";
                    }
                }
               
            }

            textPanel2.text = tmpStr;

            rect.sizeDelta = THREE_COLS_SIZE;

        }
        else if (wt.souvenier)
        {

            if (!textPanel2.gameObject.activeSelf)
            {
                textPanel2.gameObject.SetActive(true);
            }

            tmpStr = "Souvenir\n";

            for (int i = 0; i < wt.pricesSouvenier.Length; i++)
            {
                if (wt.pricesSouvenier[i] > 0)
                {
                    tmpStr += Util.GetFormattedMoney(wt.pricesSouvenier[i]) + "\n";
                }
                else
                {
                    tmpStr += "--\n";
                }
            }

            textPanel2.text = tmpStr;

            rect.sizeDelta = THREE_COLS_SIZE;
        }
        else
        {
            textPanel2.gameObject.SetActive(false);
            rect.sizeDelta = TWO_COLS_SIZE;
        }


    }

    /// <summary>
    /// Filters rather than scales: a price shows only when minPrice &lt;= price &lt;= maxPrice,
    /// bounds included, e.g. with a range of 5 to 20 a price of 20 is shown and 4 becomes "--".
    /// Only the standard column is drawn.
    /// </summary>
    public void Init(WeaponTemplate wt, float minPrice, float maxPrice)
    {
        if (!lastTypeWeapon)
        {
            textPanelHeader.text = "wear\nFN\nMW\nFT\nWW\nBS";
        }

        lastTypeWeapon = true;


        tmpStr = "Standard\n";

        for (int i = 0; i < wt.prices.Length; i++)
        {
            if (wt.prices[i] >= minPrice && wt.prices[i] <= maxPrice)
            {
                tmpStr += Util.GetFormattedMoney(wt.prices[i]) + "\n";
            }
            else
            {
                tmpStr += "--\n";
            }

        }

        textPanel1.text = tmpStr;

        textPanel2.gameObject.SetActive(false);
        rect.sizeDelta = TWO_COLS_SIZE;
    }

   
    public void Disable()
    {
        isVisible = false;
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Stickers have a single unscaled price, so the second column is hidden and the compact size
    /// is used.
    /// </summary>
    public void Init(StickerTemplate sticker)
    {
        if (lastTypeWeapon)
        {
            textPanelHeader.text = "Sticker\nPrice";
        }

        lastTypeWeapon = false;
       
        textPanel1.text = "Standard\n" + Util.GetFormattedMoney(sticker.price);

        textPanel2.gameObject.SetActive(false);
        rect.sizeDelta = STICKER_SIZE;
    }

    public bool IsVisible()
    {
        return isVisible;
    }

    public void OnClick()
    {
        rect.DOScale(0, .2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            isVisible = false;
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Gives each text its own -1 x scale so it stays readable inside a parent mirrored by Show,
    /// and moves the header to sibling index 2, or back to 0, to change its order among the panels.
    /// </summary>
    void SetOrientation(bool mirrored)
    {
        Vector3 scale = mirrored ? new Vector3(-1, 1, 1) : Vector3.one;
        textPanelHeader.rectTransform.localScale = scale;
        textPanel1.rectTransform.localScale = scale;
        textPanel2.rectTransform.localScale = scale;
        textPanelHeader.transform.SetSiblingIndex(mirrored ? 2 : 0);
    }

    public void Show(Vector2 position)
    {
        if (isVisible) return;

        SetOrientation(position.x > 0);
        isVisible = true;
        rect.anchoredPosition = position;
        // Starting from zero scale lets the OutBack tween grow the popup in; a popup right of the
        // anchor centre (x > 0) tweens to an x scale of -1, so it opens mirrored.
        rect.localScale = Vector2.zero;

        rect.DOScale(new Vector3(position.x > 0 ? -1 : 1, 1, 1), .2f).SetEase(Ease.OutBack);
        gameObject.SetActive(true);

       
    }

    /// <summary>
    /// The callback, if not null, runs after the popup is deactivated at the end of the 0.2 second
    /// shrink.
    /// </summary>
    public void Hide(System.Action callback)
    {
        rect.DOScale(0, .2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            isVisible = false;
            gameObject.SetActive(false);
            if (callback != null)
                callback();
        });

        
    }
}
