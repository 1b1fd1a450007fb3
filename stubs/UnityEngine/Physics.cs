// Stand-in for the Unity engine (not Unity itself): colliders as axis-aligned volumes, rigidbodies
// that only mark which objects get trigger messages, raycasts, and the trigger step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 min, max;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }

        public abstract Bounds bounds { get; }
        internal abstract bool Contains(Vector3 point);
        // Distance along a unit ray to where it enters the volume, or null.
        internal abstract float? Enter(Vector3 origin, Vector3 direction);
        internal bool Live => enabled && !destroyed && !go.destroyed && !go.isAsset && go.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                // The box keeps its size and stays aligned to the world axes whatever the
                // transform's rotation, and Contains and Enter use these bounds; Unity's box
                // collider turns and scales with its transform.
                Vector3 c = transform.TransformPoint(center), h = size / 2;
                return new Bounds { min = c - h, max = c + h };
            }
        }

        internal override bool Contains(Vector3 p)
        {
            Bounds b = bounds;
            return p.x > b.min.x && p.x < b.max.x && p.y > b.min.y && p.y < b.max.y && p.z > b.min.z && p.z < b.max.z;
        }

        internal override float? Enter(Vector3 o, Vector3 d)
        {
            Bounds b = bounds;
            double near = double.NegativeInfinity, far = double.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return null;
                    continue;
                }
                double t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? (float)near : (float?)null;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(center), h = new Vector3(radius, radius, radius);
                return new Bounds { min = c - h, max = c + h };
            }
        }

        internal override bool Contains(Vector3 p) => (p - transform.TransformPoint(center)).sqrMagnitude < radius * radius;

        internal override float? Enter(Vector3 o, Vector3 d)
        {
            Vector3 m = o - transform.TransformPoint(center);
            float b = Vector3.Dot(m, d), c = m.sqrMagnitude - radius * radius;
            float disc = b * b - c;
            if (disc < 0) return null;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : (float?)null;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders() => Host.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live);

        /// <summary>All hits along the ray within the distance, triggers included, skipping a collider the ray starts inside.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(origin)) continue;
                float? t = c.Enter(origin, d);
                if (t.HasValue && t.Value <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = t.Value, point = origin + d * t.Value });
            }
            // Hits are sorted nearest first here; Unity's RaycastAll gives no guaranteed order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        static bool Overlap(Collider a, Collider b)
        {
            Bounds x = a.bounds, y = b.bounds;
            if (!(x.min.x < y.max.x && y.min.x < x.max.x && x.min.y < y.max.y && y.min.y < x.max.y && x.min.z < y.max.z && y.min.z < x.max.z)) return false;
            if (a is SphereCollider s) return SphereTouches(s, y);
            if (b is SphereCollider t) return SphereTouches(t, x);
            return true;
        }

        static bool SphereTouches(SphereCollider s, Bounds box)
        {
            Vector3 c = s.transform.TransformPoint(s.center);
            Vector3 p = new Vector3(Mathf.Clamp(c.x, box.min.x, box.max.x), Mathf.Clamp(c.y, box.min.y, box.max.y), Mathf.Clamp(c.z, box.min.z, box.max.z));
            return (p - c).sqrMagnitude < s.radius * s.radius;
        }

        /// <summary>
        /// A trigger overlapping another collider, one of the two with a rigidbody, sends
        /// OnTriggerEnter once, OnTriggerStay every step it touches, then OnTriggerExit, to both objects.
        /// A pair whose collider goes off or away ends without a message, as in Unity.
        /// </summary>
        internal static void Step()
        {
            var all = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb && Overlap(a, b)) now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList()) Send(pair, "OnTriggerEnter");
            foreach (var pair in now) Send(pair, "OnTriggerStay");
            foreach (var pair in contacts.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToList()) Send(pair, "OnTriggerExit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Send((Collider a, Collider b) pair, string message)
        {
            Deliver(pair.a, pair.b, message);
            Deliver(pair.b, pair.a, message);
        }

        static void Deliver(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var g in targets)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && mb.awoken) Host.CallMessage(mb, message, other, false);
        }
    }
}
