/*
 * A standalone scrolling strip with the same wrap logic as Paralax but no subclass hooks. Init
 * lines the pieces up spacingX apart from startX and stops them. While SetMove(true) holds, each
 * frame puts piece i at startX + i*spacingX - diff, and the front piece rotates to the back each
 * time diff passes spacingX.
 */
using UnityEngine;

public class ParalaxItem : MonoBehaviour {

    [SerializeField] private Transform[] transforms;

    [SerializeField] private float spacingX;
    [SerializeField] private bool isYPosVariable;
    [SerializeField] private float[] yMinMax;

    private float speed;
    private float diff;
    private bool bUpdate;
    private float resetX;
    private int count;

    private float startX;

    public void Init(float speed,float startX)
    {
        this.startX = startX;
        this.speed = speed;
        count = transforms.Length;
        resetX = startX - transforms[0].GetComponent<SpriteRenderer>().bounds.size.x;

        for (int i = 0; i < transforms.Length; i++)
        {
            Debug.Log(startX);
            transforms[i].localPosition = new Vector3(startX + (i * spacingX), transforms[i].localPosition.y, 0);
        }
        diff = 0;
        SetMove(false);
    }

    public void SetMove(bool value)
    {
        bUpdate = value;
    }

    void Update () {
        if (bUpdate)
        {
            diff += Time.deltaTime * speed;

            float pos = 0;
            for (int i = 0; i < transforms.Length; i++)
            {
                pos = (startX + ( i* spacingX)) - diff;
                transforms[i].localPosition = new Vector3(pos, transforms[i].localPosition.y, 0);
            }

            // Only one wrap happens per frame, so a frame that moves more than spacingX leaves
            // diff above spacingX until later frames catch up.
            if (diff > spacingX)
            {
                diff -= spacingX;
                Transform last = transforms[0];

                for (int i = 1; i < transforms.Length; i++)
                {
                    transforms[i - 1] = transforms[i];
                }
                transforms[transforms.Length - 1] = last;                
            }

        }
    }
}
