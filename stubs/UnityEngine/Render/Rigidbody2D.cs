// Stand-in for Unity's Rigidbody2D (UnityEngine): a dynamic body whose velocity Physics2D.Simulate
// integrates each frame under Physics2D.gravity * gravityScale, moving the object's transform.
// Simulate stops it at a solid collider (no bounce, no friction).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public float gravityScale = 1f;

        public Rigidbody2D()
        {
            Physics2D.Register(this);
        }

        internal void Step(float dt)
        {
            velocity += Physics2D.gravity * (gravityScale * dt);
            transform.position += new Vector3(velocity.x * dt, velocity.y * dt, 0f);
        }
    }
}
