/*
 * A parallax layer whose pieces get a random sprite and, when minMaxY has entries, a random
 * height. Init lines the pieces up spacingX apart from startX. Each time the base class moves the
 * front piece to the back, OnChange rerolls its sprite and height.
 */
using UnityEngine;

public class GeneratedParalax : Paralax
{
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private float[] minMaxY;

    protected override void OnInit()
    {
        base.OnInit();
        for (int i = 0; i < transforms.Length; i++)
        {

            if (minMaxY.Length == 0)
            {
                transforms[i].localPosition = new Vector3(startX + (i * spacingX), transforms[i].localPosition.y, 0);
            }
            else
            {
                // minMaxY[0] and minMaxY[1] form the range, so a non-empty array needs both
                // entries.
                transforms[i].localPosition = new Vector3(startX + (i * spacingX),
                    Random.Range(minMaxY[0], minMaxY[1]), 0);
            }
        }
    }

    protected override void OnChange(Transform last)
    {
        base.OnChange(last);
        last.GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];

        if (minMaxY.Length > 0)
        {
            last.localPosition = new Vector3(last.localPosition.x, Random.Range(minMaxY[0], minMaxY[1]), 0);
        }
    }
}
