/*
 * Base for endless scrolling layers. While moving, Update places piece i at startX + i*spacingX -
 * diff as diff grows. When diff passes spacingX, the front piece moves to the end of the array and
 * diff drops by spacingX, so the strip seems endless. Subclasses place pieces in OnInit and
 * restyle the recycled piece in OnChange.
 */
using UnityEngine;

public abstract class Paralax : MonoBehaviour
{
    [SerializeField] protected Transform[] transforms;
    [SerializeField] protected float spacingX;

    private float speed;
    private float diff;
    private bool bUpdate;
    private float resetX;

    protected float startX;
    private int count;

    public void Init(float speed, float startX)
    {
        this.startX = startX;
        this.speed = speed;
        count = transforms.Length;
        resetX = startX - transforms[0].GetComponent<SpriteRenderer>().bounds.size.x;
        diff = 0;

        // OnInit runs after startX and spacing are known, since subclasses place pieces from them.
        OnInit();

        SetMove(false);
    }

    public void SetMove(bool value)
    {
        bUpdate = value;
    }

    protected virtual void OnInit()
    {

    }

    void Update()
    {
        if (bUpdate)
        {
            diff += Time.deltaTime * speed;

            float pos = 0;
            for (int i = 0; i < transforms.Length; i++)
            {
                pos = (startX + (i * spacingX)) - diff;
                transforms[i].localPosition = new Vector3(pos, transforms[i].localPosition.y, 0);
            }

            // E.g. with spacingX 4 and diff 4.1, diff becomes 0.1 and the old front piece is drawn
            // at the far end from the next frame.
            if (diff > spacingX)
            {
                diff -= spacingX;
                Transform last = transforms[0];

                for (int i = 1; i < transforms.Length; i++)
                {
                    transforms[i - 1] = transforms[i];
                }
                transforms[transforms.Length - 1] = last;
                OnChange(transforms[transforms.Length - 1]);
            }

        }
    }

    protected virtual void OnChange(Transform last)
    {

    }
}
