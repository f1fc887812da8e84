// Stand-in for the Unity engine: plain 2D physics. Bodies have mass 1 and fall under gravity; a
// falling body that overlaps a collider with no Rigidbody2D (the ground) is set on its top.
// Colliders are boxes of |localScale| round their object's position, rotation ignored.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
        Vector2 force;

        /// <summary>In degrees, about z; the same rotation as the transform's.</summary>
        public float rotation
        {
            get => transform.rotation.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }

        /// <summary>A force acting over the next physics step.</summary>
        public void AddForce(Vector2 f) => force = new Vector2(force.x + f.x, force.y + f.y);

        internal void Step(float dt)
        {
            velocity = new Vector2(velocity.x + force.x * dt, velocity.y + (force.y - 9.81f * gravityScale) * dt);
            force = new Vector2(0, 0);
            transform.position += new Vector3(velocity.x * dt, velocity.y * dt);
            var body = gameObject.GetComponent<Collider2D>();
            if (velocity.y >= 0 || body == null) return;
            foreach (var ground in Engine.Active<Collider2D>().Where(c => c.gameObject.GetComponent<Rigidbody2D>() == null && c.Overlaps(body)))
            {
                transform.position.y = ground.transform.position.y + ground.Half.y + body.Half.y;
                velocity.y = 0;
            }
        }
    }

    public class Collider2D : Component
    {
        internal Vector3 Half => new Vector3(Mathf.Abs(transform.localScale.x) / 2, Mathf.Abs(transform.localScale.y) / 2);

        internal bool Overlaps(Collider2D other) =>
            Math.Abs(transform.position.x - other.transform.position.x) <= Half.x + other.Half.x
            && Math.Abs(transform.position.y - other.transform.position.y) <= Half.y + other.Half.y;

        public bool IsTouching(Collider2D collider) => Overlaps(collider);
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Engine.Active<Collider2D>().Where(c =>
        {
            float dx = Math.Max(Math.Abs(point.x - c.transform.position.x) - c.Half.x, 0);
            float dy = Math.Max(Math.Abs(point.y - c.transform.position.y) - c.Half.y, 0);
            return dx * dx + dy * dy <= radius * radius;
        }).ToArray();

        internal static void Step()
        {
            foreach (var body in Engine.Active<Rigidbody2D>().Where(b => !b.isKinematic).ToArray())
                body.Step(Time.deltaTime);
        }
    }
}
