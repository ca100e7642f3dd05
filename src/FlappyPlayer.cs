/*
 * The bird is a Rigidbody2D held at a fixed x, with gravity off until the run starts. A tap sets
 * an upward speed, and each update tilts the bird by its vertical speed. Hitting a box-tagged
 * object sets the collision flag and plays particles once. While alive, any trigger it enters sets
 * isCoin and is hidden; FlappyController pays for it and clears the flag.
 */
using UnityEngine;

public class FlappyPlayer : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private ParticleSystem particles;

    private Rigidbody2D body;
    private bool isCollision;
    public bool isCoin;
    private float Xpos;


    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }

    public void Init(Vector3 position)
    {
        Xpos = position.x;
        transform.position = position;
        transform.rotation = Quaternion.identity;
        isCollision = false;
        particles.Stop();
        isCoin = false;
        animator.enabled = true;
        SetStart(false);
    }

    public void SetStart(bool started)
    {
        // Gravity 0 keeps the bird floating while the game waits in Start.
        body.gravityScale = started ? 2 : 0;
    }

    public void OnTouch()
    {
        body.velocity = new Vector2(0, 6);
    }

    public void OnUpdate()
    {
        // The tilt is vertical speed times 3 degrees, e.g. the tap speed 6 gives 18 degrees.
        float tilt = body.velocity.y * 30 / 10;
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, tilt), Time.time * 0.3f);
        // Resets x each update, so any sideways push from physics is undone.
        if (transform.localPosition.x != Xpos)
        {
            transform.localPosition = new Vector3(Xpos, transform.localPosition.y);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "box")
        {
            if (!isCollision)
            {
                particles.Play();
            }
            isCollision = true;
            animator.enabled = false;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, -180), Time.time * 0.3f);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!isCollision)
        {
            isCoin = true;
            other.gameObject.SetActive(false);
        }
    }

    public bool IsCollision()
    {
        return isCollision;
    }


}
