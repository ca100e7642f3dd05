/*
 * Places the boxes in a row, spacing apart from startX, and while moving is on shifts each box
 * left by speed times frame time every frame.
 */
using UnityEngine;

public class BoxGenerator : MonoBehaviour
{
    [SerializeField] private Box[] boxes;

    private float diff;
    private bool bUpdate;
    private float speed;

    public void Init(float startX, float spacing, float speed, float resetX)
    {
        this.speed = speed;
        for (int i = 0; i < boxes.Length; i++)
        {
            // Each box wraps by spacing times the box count, the row's full length, so recycled
            // boxes keep their spacing.
            boxes[i].Init(startX + spacing * i, Random.Range(1, 5), resetX, spacing * boxes.Length);
        }
    }

    public void SetMove(bool val)
    {
        bUpdate = val;
    }

    private void Update()
    {
        if (bUpdate)
        {
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Move(Time.deltaTime * speed);
            }
        }
    }
}
