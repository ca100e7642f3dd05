/*
 * One obstacle column: a stack of images split by a gap that holds a coin. Move shifts it left,
 * and once it passes resetX it is rebuilt further right with a new gap.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    [SerializeField] private Transform[] images;
    [SerializeField] private Transform coin;

    private float resetX;
    private float resetspacing;

    public void Init(float xpos, int spaceIdx, float resetX, float resetspacing)
    {
        this.resetspacing = resetspacing;
        this.resetX = resetX;
        coin.gameObject.SetActive(true);
        transform.localPosition = new Vector3(xpos, transform.localPosition.y);

        float ypos = 0;
        // Images sit 0.8 apart, and at spaceIdx a 2.4 gap opens with the coin centred in it; e.g.
        // spaceIdx 2 puts the coin at 2.8 and image 2 at 4.0.
        for (int i = 0; i < images.Length; i++)
        {
            if (i == spaceIdx)
            {
                coin.localPosition = new Vector3(0, ypos + 1.2f, 0);
                ypos += 2.4f;
            }
            images[i].localPosition = new Vector3(0, ypos, 0);
            ypos += 0.8f;
        }
    }

    public void Move(float diff)
    {
        transform.localPosition = new Vector3(transform.localPosition.x - diff, transform.localPosition.y);
        if (transform.localPosition.x <= resetX)
        {
            // Random.Range(1, 5) yields 1 to 4, so the gap never sits below image 0.
            Init(transform.localPosition.x + resetspacing, Random.Range(1, 5), resetX, resetspacing);
        }
    }
}
