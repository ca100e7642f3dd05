/*
 * A parallax layer that only lines its pieces up spacingX apart from startX, keeping their
 * heights.
 */
using UnityEngine;

public class RepeatedParalax : Paralax
{
    protected override void OnInit()
    {
        base.OnInit();
        for (int i = 0; i < transforms.Length; i++)
        {
            transforms[i].localPosition = new Vector3(startX + (i * spacingX), transforms[i].localPosition.y, 0);
        }
    }
}
