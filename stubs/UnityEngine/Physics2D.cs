// Stands in for the Unity engine's 2D physics: circle and axis-aligned box colliders, enter messages, and moving bodies kept out of solid ones.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>
    /// Empty here: there is no velocity, gravity or mass. A body moves only when Step pushes it out
    /// of a solid overlap, unlike Unity's simulated Rigidbody2D.
    /// </summary>
    public class Rigidbody2D : Component { }

    public class BoxCollider : Component
    {
        public Vector3 size;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        class Shape
        {
            public Collider2D collider;
            public GameObject body;
            public Vector2 center, half;
            public float radius;
        }

        /// <summary>How far apart, in world units, a pair may drift and still count as the same touch.</summary>
        const float margin = 0.006f;
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Only OnCollisionEnter2D and OnTriggerEnter2D are sent, once per new touch; Unity also
        /// sends the Stay and Exit messages.
        /// </summary>
        internal static void Step()
        {
            List<Shape> shapes = new List<Shape>();
            foreach (GameObject root in Engine.roots) { Collect(root, null, shapes); }
            foreach (Shape s in shapes) { Refresh(s); }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if (a.body == b.body || !Live(a) || !Live(b)) { continue; }
                    Vector2 normal;
                    float gap = Gap(a, b, out normal);
                    var pair = RuntimeHelpers.GetHashCode(a.collider) < RuntimeHelpers.GetHashCode(b.collider) ? (a.collider, b.collider) : (b.collider, a.collider);
                    bool was = touching.Contains(pair);
                    if (gap >= margin || (!was && gap >= 0)) { continue; }
                    now.Add(pair);
                    bool solid = !a.collider.isTrigger && !b.collider.isTrigger;
                    if (solid && gap < 0) { Push(a, b, normal * -gap); }
                    if (was) { continue; }
                    if (solid)
                    {
                        Tell(a.collider.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b.collider });
                        Tell(b.collider.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a.collider });
                    }
                    else
                    {
                        Tell(a.collider.gameObject, "OnTriggerEnter2D", b.collider);
                        Tell(b.collider.gameObject, "OnTriggerEnter2D", a.collider);
                    }
                }
            }
            touching = now;
        }

        static void Collect(GameObject go, GameObject body, List<Shape> shapes)
        {
            if (!go.activeSelf) { return; }
            if (go.GetComponent<Rigidbody2D>() != null) { body = go; }
            foreach (Component c in go.components)
            {
                Collider2D col = c as Collider2D;
                if (col != null && col.isEnabled) { shapes.Add(new Shape { collider = col, body = body }); }
            }
            foreach (Transform child in go.transform.children) { Collect(child.gameObject, body, shapes); }
        }

        static bool Live(Shape s)
        {
            return s.collider.isEnabled && !s.collider.destroyed && s.collider.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Boxes stay axis-aligned whatever the transform's rotation, while Unity turns a
        /// BoxCollider2D with its transform.
        /// </summary>
        static void Refresh(Shape s)
        {
            Vector3 scale = s.collider.transform.lossyScale;
            float sx = Math.Abs(scale.x), sy = Math.Abs(scale.y);
            s.center = s.collider.transform.position;
            CircleCollider2D circle = s.collider as CircleCollider2D;
            if (circle != null) { s.radius = circle.radius * Math.Max(sx, sy); }
            else { s.half = new Vector2(((BoxCollider2D)s.collider).size.x * sx / 2, ((BoxCollider2D)s.collider).size.y * sy / 2); }
        }

        /// <summary>The distance between two shapes (below 0 when they overlap), and the way from b to a.</summary>
        static float Gap(Shape a, Shape b, out Vector2 normal)
        {
            bool aCircle = a.collider is CircleCollider2D, bCircle = b.collider is CircleCollider2D;
            if (aCircle && bCircle)
            {
                Vector2 d = a.center - b.center;
                normal = d.magnitude > 0 ? d.normalized : Vector2.up;
                return d.magnitude - a.radius - b.radius;
            }
            if (!aCircle && bCircle)
            {
                float g = Gap(b, a, out normal);
                normal = normal * -1;
                return g;
            }
            if (aCircle)
            {
                Vector2 p = new Vector2(Mathf.Clamp(a.center.x, b.center.x - b.half.x, b.center.x + b.half.x), Mathf.Clamp(a.center.y, b.center.y - b.half.y, b.center.y + b.half.y));
                Vector2 d = a.center - p;
                if (d.magnitude > 0)
                {
                    normal = d.normalized;
                    return d.magnitude - a.radius;
                }
                return BoxGap(a.center, Vector2.zero, b, out normal) - a.radius;
            }
            return BoxGap(a.center, a.half, b, out normal);
        }

        static float BoxGap(Vector2 center, Vector2 half, Shape b, out Vector2 normal)
        {
            float dx = center.x - b.center.x, dy = center.y - b.center.y;
            float gx = Math.Abs(dx) - half.x - b.half.x, gy = Math.Abs(dy) - half.y - b.half.y;
            normal = gx > gy ? new Vector2(dx < 0 ? -1 : 1, 0) : new Vector2(0, dy < 0 ? -1 : 1);
            return Math.Max(gx, gy);
        }

        static void Push(Shape a, Shape b, Vector2 away)
        {
            float share = a.body != null && b.body != null ? 0.5f : 1;
            if (a.body != null) { Move(a, away * share); }
            if (b.body != null) { Move(b, away * -share); }
        }

        static void Move(Shape s, Vector2 by)
        {
            s.body.transform.position += (Vector3)by;
            s.center += by;
        }

        static void Tell(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour) { Engine.Send(c, message, arg); }
            }
        }
    }
}
