// Stand-in for UnityEngine's 2D physics: Collider2D/PolygonCollider2D (bounds and OverlapPoint computed from the points) and Rigidbody2D (plain integration each frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        /// <summary>The outline in world space.</summary>
        internal virtual Vector2[] WorldPoints() { return new Vector2[0]; }

        /// <summary>The world-space box around the outline.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2[] p = WorldPoints();
                if (p.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Vector2 lo = p[0], hi = p[0];
                foreach (Vector2 v in p)
                {
                    lo = new Vector2(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y));
                    hi = new Vector2(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y));
                }
                Vector3 c = (lo + hi) * 0.5f;
                c.z = transform.position.z;
                return new Bounds(c, hi - lo);
            }
        }

        /// <summary>Whether the world point lies inside the outline (even-odd rule).</summary>
        public bool OverlapPoint(Vector2 point)
        {
            Vector2[] p = WorldPoints();
            bool inside = false;
            for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
            {
                if ((p[i].y > point.y) != (p[j].y > point.y) &&
                    point.x < (p[j].x - p[i].x) * (point.y - p[i].y) / (p[j].y - p[i].y) + p[i].x)
                    inside = !inside;
            }
            return inside;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        /// <summary>Local-space outline; a new collider starts as a unit square around its origin.</summary>
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override Vector2[] WorldPoints()
        {
            var r = new Vector2[points.Length];
            for (int i = 0; i < points.Length; i++) r[i] = transform.TransformPoint(points[i]);
            return r;
        }
    }

    /// <summary>Moves its transform each frame by its velocity; gravity and forces change the velocity.
    /// A kinematic body is not moved by forces, and going kinematic drops the velocity.</summary>
    public class Rigidbody2D : Component
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static Rigidbody2D() { PlayerLoop.AddSystem(StepAll, () => bodies.Clear()); }

        bool kinematic;
        Vector2 force;
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;

        public Rigidbody2D() { bodies.Add(this); }

        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; if (value) { velocity = Vector2.zero; force = Vector2.zero; } }
        }
        /// <summary>A force for the next frame: it adds force / mass * deltaTime to the velocity.</summary>
        public void AddForce(Vector2 f) { if (!kinematic) force += f; }

        static void StepAll()
        {
            bodies.RemoveAll(b => b.destroyed);
            float dt = Time.deltaTime;
            foreach (Rigidbody2D b in bodies.ToArray())
            {
                if (b.kinematic || b.gameObject == null || !b.gameObject.activeInHierarchy) continue;
                b.velocity += (b.force / b.mass + gravity * b.gravityScale) * dt;
                b.force = Vector2.zero;
                b.transform.position += (Vector3)(b.velocity * dt);
            }
        }
    }
}
