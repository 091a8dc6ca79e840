// Part of the stand-in for the Unity engine: 2D colliders, trigger messages by plain overlap, and Physics2D.Linecast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        internal abstract Vector2 Center { get; }

        internal abstract float Radius { get; }

        internal bool Live
        {
            get { return !isDestroyed && enabledFlag && owner != null && !owner.isDestroyed && owner.activeInHierarchy; }
        }

        internal bool Contains(Vector2 p)
        {
            Vector2 c = Center;
            float dx = p.x - c.x, dy = p.y - c.y;
            return dx * dx + dy * dy <= Radius * Radius;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = Center, b = other.Center;
            float dx = a.x - b.x, dy = a.y - b.y, r = Radius + other.Radius;
            return dx * dx + dy * dy < r * r;
        }

        // Where along start..end the line first touches the collider (0 when it starts inside), or -1.
        internal float HitFraction(Vector2 start, Vector2 end)
        {
            if (Contains(start)) return 0f;
            Vector2 c = Center;
            float dx = end.x - start.x, dy = end.y - start.y;
            float fx = start.x - c.x, fy = start.y - c.y;
            float a = dx * dx + dy * dy;
            if (a < 1e-12f) return -1f;
            float b = 2f * (fx * dx + fy * dy);
            float k = fx * fx + fy * fy - Radius * Radius;
            float disc = b * b - 4f * a * k;
            if (disc < 0f) return -1f;
            float t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
            return t >= 0f && t <= 1f ? t : -1f;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        private float circleRadius = 0.5f;

        public float radius
        {
            get { return circleRadius; }
            set { circleRadius = value; }
        }

        internal override Vector2 Center
        {
            get
            {
                Vector3 p = transform.position;
                return new Vector2(p.x, p.y);
            }
        }

        internal override float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return circleRadius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    // The 3D collider: no 3D physics here, it only holds its enabled flag.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mask = intVal;
            return m;
        }
    }

    public struct RaycastHit2D
    {
        private Collider2D hitCollider;
        private Vector2 hitPoint;

        public Collider2D collider
        {
            get { return hitCollider; }
        }

        public Vector2 point
        {
            get { return hitPoint; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.hitCollider != null;
        }

        internal RaycastHit2D(Collider2D collider, Vector2 point)
        {
            hitCollider = collider;
            hitPoint = point;
        }
    }

    public class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        private static List<Collider2D> LiveColliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.parts)
                {
                    Collider2D col = c as Collider2D;
                    if (col != null && col.enabledFlag) list.Add(col);
                }
            }
            return list;
        }

        // Among colliders hit at the same place the one nearest the camera (lowest z), then the newest, wins.
        private static bool Better(Collider2D candidate, float fraction, Collider2D best, float bestFraction)
        {
            if (best == null) return true;
            if (fraction != bestFraction) return fraction < bestFraction;
            return candidate.transform.position.z <= best.transform.position.z;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Collider2D best = null;
            float bestFraction = 0f;
            foreach (Collider2D col in LiveColliders())
            {
                if ((layerMask & (1 << col.owner.layer)) == 0) continue;
                float f = col.HitFraction(start, end);
                if (f < 0f) continue;
                if (Better(col, f, best, bestFraction)) { best = col; bestFraction = f; }
            }
            if (best == null) return new RaycastHit2D();
            return new RaycastHit2D(best, new Vector2(start.x + (end.x - start.x) * bestFraction, start.y + (end.y - start.y) * bestFraction));
        }

        // The object a tap at a screen point lands on, through the main camera.
        internal static GameObject ObjectUnderScreenPoint(Vector2 screenPoint)
        {
            Camera cam = Camera.main;
            if (cam == null) return null;
            Vector3 w = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            Vector2 p = new Vector2(w.x, w.y);
            Collider2D best = null;
            foreach (Collider2D col in LiveColliders())
                if (col.Contains(p) && Better(col, 0f, best, 0f)) best = col;
            return best == null ? null : best.owner;
        }

        private static bool SameBody(Collider2D a, Collider2D b)
        {
            // Unity skips pairs of colliders attached to the same Rigidbody2D. Having no bodies,
            // this stub instead skips colliders on the same object or where one transform lies
            // under the other.
            return a.owner == b.owner || a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform);
        }

        // One physics step: trigger messages for pairs of 2D colliders that start, go on or stop overlapping.
        internal static void Step()
        {
            // Unity sends trigger messages only when one collider is a trigger and a Rigidbody2D
            // takes part, and it respects the layer collision matrix. Here they go to every
            // overlapping pair of live colliders on any layers, and no collision messages are ever
            // sent.
            List<Collider2D> cols = LiveColliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if (!SameBody(cols[i], cols[j]) && cols[i].Overlaps(cols[j])) now.Add((cols[i], cols[j]));

            foreach ((Collider2D a, Collider2D b) in touching)
                if (!now.Contains((a, b))) Send(a, b, "OnTriggerExit2D");
            foreach ((Collider2D a, Collider2D b) in now)
                Send(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            touching.Clear();
            foreach ((Collider2D, Collider2D) pair in now)
                if (pair.Item1.Live && pair.Item2.Live) touching.Add(pair);
        }

        private static void Send(Collider2D a, Collider2D b, string message)
        {
            if (a.isDestroyed || b.isDestroyed || a.owner.isDestroyed || b.owner.isDestroyed) return;
            if (a.owner.activeInHierarchy) Lifecycle.SendTo(a.owner, message, true, b);
            if (b.owner.activeInHierarchy) Lifecycle.SendTo(b.owner, message, true, a);
        }

        internal static void ResetState()
        {
            touching.Clear();
        }
    }
}
