// Stand-in for UnityEngine (not Unity's code): plain 2D physics - Rigidbody2D moved by its velocity,
// Collider2D circles and boxes sending OnTriggerEnter2D when they begin to overlap, point raycasts, layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    // No gravity; the position moves by velocity x scaled deltaTime each frame.
    public sealed class Rigidbody2D : Component
    {
        public float mass = 1f;
        [NonSerialized] public Vector2 velocity;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }
    }

    // A box when size is not zero (axis-aligned, centred on the object), else a circle of that radius.
    // Rotation and scale are ignored.
    public sealed class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public Vector2 size;
        internal bool lostContacts;

        internal bool IsBox => size.x != 0f || size.y != 0f;

        internal bool Contains(Vector2 point)
        {
            Vector2 d = point - (Vector2)transform.position;
            return IsBox ? Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2 : d.sqrMagnitude <= radius * radius;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = transform.position, b = other.transform.position;
            if (IsBox && other.IsBox)
                return Math.Abs(a.x - b.x) <= (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) <= (size.y + other.size.y) / 2;
            if (!IsBox && !other.IsBox)
                return (a - b).sqrMagnitude <= (radius + other.radius) * (radius + other.radius);
            Collider2D box = IsBox ? this : other, circle = IsBox ? other : this;
            Vector2 c = circle.transform.position, p = box.transform.position;
            var nearest = new Vector2(Mathf.Clamp(c.x, p.x - box.size.x / 2, p.x + box.size.x / 2), Mathf.Clamp(c.y, p.y - box.size.y / 2, p.y + box.size.y / 2));
            return (c - nearest).sqrMagnitude <= circle.radius * circle.radius;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct Ray2D
    {
        public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector2 origin { get; set; }
        public Vector2 direction { get; set; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new()
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5, ["Item"] = 8,
        };
        int mask;

        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

        // Unity's built-in layers, and the project's own names numbered from 8 in the order first asked ("Item" is 8).
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
                layers[layerName] = layer = Math.Max(8, layers.Values.Max() + 1);
            return layer;
        }
    }

    public static class Physics2D
    {
        static HashSet<long> touching = new(), next = new();

        // The collider holding the origin point whose object's layer is in the mask (the newest when several do);
        // the direction and distance are not used.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var all = World.colliders;
            for (int i = all.Count - 1; i >= 0; i--)
            {
                var c = all[i];
                if (c.destroyed || !c.enabled || !World.Live(c.go) || (layerMask & (1 << c.go.layer)) == 0) continue;
                if (c.Contains(origin)) return new RaycastHit2D { collider = c, point = origin };
            }
            return default;
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return; // time stopped: no physics step, as in Unity
            foreach (var body in World.bodies.ToArray())
            {
                if (body.destroyed || !World.Live(body.go)) continue;
                body.velocity += body.force / body.mass * dt;
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * dt);
            }

            var live = World.colliders.FindAll(c => !c.destroyed && c.enabledField && World.Live(c.go));
            var began = new List<(Collider2D, Collider2D)>();
            next.Clear();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (ReferenceEquals(a.go, b.go) || !a.Overlaps(b)) continue;
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    next.Add(key);
                    if (!touching.Contains(key) || a.lostContacts || b.lostContacts) began.Add((a, b));
                }
            (touching, next) = (next, touching);
            foreach (var c in World.colliders) c.lostContacts = false;

            foreach (var (a, b) in began)
            {
                SendEnter(a.go, b);
                SendEnter(b.go, a);
            }
        }

        // Sent to every script on the object, disabled ones too, as Unity does.
        static void SendEnter(GameObject go, Collider2D other)
        {
            if (!World.Live(go)) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Messages.Call(mb, "OnTriggerEnter2D", true, other, out _);
        }

        internal static void Reset() { touching.Clear(); next.Clear(); }
    }
}
