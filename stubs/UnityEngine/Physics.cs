// A stand-in for the Unity engine's physics, written from the game's calls: rigid bodies stepped with gravity
// and drag, sphere and (axis-aligned) box colliders, trigger and collision messages, the layer collision
// matrix and raycasts. Components are found by walking Engine.SceneObjects on every step.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float bounciness;
        public float dynamicFriction = 0.6f;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
    }

    public class Collision
    {
        public Collider collider;          // the other side's collider
        public ContactPoint[] contacts;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f, drag;
        public bool useGravity = true, isKinematic;
        internal Vector3 force, moveTarget;
        internal bool hasMove;

        public Vector3 position { get { return transform.position; } }
        // Default ForceMode.Force: applied on the next step as dv = F / mass x fixedDeltaTime.
        public void AddForce(Vector3 f) { if (!isKinematic) force = force + f; }
        public void MovePosition(Vector3 p) { moveTarget = p; hasMove = true; }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        internal abstract Shape WorldShape();
        internal Vector3 WorldCenter(Vector3 center) { return transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale); }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            float k = MathF.Max(MathF.Abs(s.x), MathF.Max(MathF.Abs(s.y), MathF.Abs(s.z)));
            return new Shape { sphere = true, c = WorldCenter(center), r = radius * k };
        }
    }

    // An axis-aligned box: the world box that encloses the (scaled, rotated) local box.
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
        public Vector3 center;
        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Quaternion q = transform.rotation;
            float hx = MathF.Abs(size.x * s.x) / 2, hy = MathF.Abs(size.y * s.y) / 2, hz = MathF.Abs(size.z * s.z) / 2;
            Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
            // A unit box turned 45 degrees about y gets e.x = 0.707 x 0.5 + 0.707 x 0.5 = 0.707,
            // so it collides as a square about 1.41 wide, where Unity keeps the turned box.
            Vector3 e = new Vector3(
                MathF.Abs(ax.x) * hx + MathF.Abs(ay.x) * hy + MathF.Abs(az.x) * hz,
                MathF.Abs(ax.y) * hx + MathF.Abs(ay.y) * hy + MathF.Abs(az.y) * hz,
                MathF.Abs(ax.z) * hx + MathF.Abs(ay.z) * hy + MathF.Abs(az.z) * hz);
            return new Shape { c = WorldCenter(center), e = e };
        }
    }

    // World shape of a collider: a sphere (c, r) or an axis-aligned box (c, half extents e).
    internal struct Shape
    {
        public bool sphere;
        public Vector3 c, e;
        public float r;
        public Shape Moved(Vector3 d) { Shape s = this; s.c = c + d; return s; }
        public Vector3 Min { get { return sphere ? c - new Vector3(r, r, r) : c - e; } }
        public Vector3 Max { get { return sphere ? c + new Vector3(r, r, r) : c + e; } }
    }

    internal static class SceneQuery
    {
        // Components of type T on live, active scene objects, in creation order: a copy, so messages sent
        // while walking it may add or remove objects.
        public static List<T> Components<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in Engine.SceneObjects)
                if (go.GetComponent<T>() != null && go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            return list;
        }
    }

    public static class Physics
    {
        const float ContactOffset = 0.01f, BounceThreshold = 2f;
        static readonly bool[,] ignore = new bool[32, 32];
        static Vector3 g = new Vector3(0f, -9.81f, 0f);
        static List<Pair> lastPairs = new List<Pair>();

        public static Vector3 gravity { get { return g; } set { g = value; } }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            Physics.ignore[layer1, layer2] = ignore;
            Physics.ignore[layer2, layer1] = ignore;
        }

        // Layer 9 (UI) only meets raycasts.
        static bool Meets(Collider a, Collider b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return la != 9 && lb != 9 && !ignore[la, lb];
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            Vector3 o = ray.origin, d = ray.direction;
            float len = d.magnitude;
            if (len == 0f) return false;
            d = d / len;
            foreach (Collider c in SceneQuery.Components<Collider>())
                if (c.enabled && ((layerMask >> c.gameObject.layer) & 1) != 0 && RayHits(c.WorldShape(), o, d, maxDistance)) return true;
            return false;
        }

        // A ray that starts inside a collider does not hit it, as in Unity.
        static bool RayHits(Shape s, Vector3 o, Vector3 d, float maxDistance)
        {
            if (s.sphere)
            {
                Vector3 oc = o - s.c;
                float b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - s.r * s.r;
                float disc = b * b - cc;
                if (cc < 0f || disc < 0f) return false;
                float t = -b - MathF.Sqrt(disc);
                return t >= 0f && t <= maxDistance;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 lo = s.Min, hi = s.Max;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float l = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, h = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
                if (MathF.Abs(di) < 1e-9f)
                {
                    if (oi < l || oi > h) return false;
                    continue;
                }
                float t1 = (l - oi) / di, t2 = (h - oi) / di;
                tmin = MathF.Max(tmin, MathF.Min(t1, t2));
                tmax = MathF.Min(tmax, MathF.Max(t1, t2));
            }
            return tmin <= tmax && tmin >= 0f && tmin <= maxDistance;
        }

        // Contact of shape a against shape b: pen > 0 is overlap depth, n points from b towards a,
        // p lies on b's surface.
        static void Contact(Shape a, Shape b, out Vector3 n, out float pen, out Vector3 p)
        {
            if (a.sphere && b.sphere)
            {
                Vector3 d = a.c - b.c;
                float dist = d.magnitude;
                n = dist > 1e-6f ? d / dist : new Vector3(0, 1, 0);
                pen = a.r + b.r - dist;
                p = b.c + n * b.r;
                return;
            }
            if (a.sphere) { SphereBox(a, b, out n, out pen, out p); return; }
            if (b.sphere) { SphereBox(b, a, out n, out pen, out p); n = -n; return; }
            Vector3 alo = a.Min, ahi = a.Max, blo = b.Min, bhi = b.Max;
            float ox = MathF.Min(ahi.x, bhi.x) - MathF.Max(alo.x, blo.x);
            float oy = MathF.Min(ahi.y, bhi.y) - MathF.Max(alo.y, blo.y);
            float oz = MathF.Min(ahi.z, bhi.z) - MathF.Max(alo.z, blo.z);
            Vector3 mid = new Vector3((MathF.Max(alo.x, blo.x) + MathF.Min(ahi.x, bhi.x)) / 2,
                (MathF.Max(alo.y, blo.y) + MathF.Min(ahi.y, bhi.y)) / 2, (MathF.Max(alo.z, blo.z) + MathF.Min(ahi.z, bhi.z)) / 2);
            if (ox <= oy && ox <= oz)
            {
                pen = ox; float sg = a.c.x >= b.c.x ? 1f : -1f;
                n = new Vector3(sg, 0, 0); p = new Vector3(sg > 0 ? bhi.x : blo.x, mid.y, mid.z);
            }
            else if (oy <= oz)
            {
                pen = oy; float sg = a.c.y >= b.c.y ? 1f : -1f;
                n = new Vector3(0, sg, 0); p = new Vector3(mid.x, sg > 0 ? bhi.y : blo.y, mid.z);
            }
            else
            {
                pen = oz; float sg = a.c.z >= b.c.z ? 1f : -1f;
                n = new Vector3(0, 0, sg); p = new Vector3(mid.x, mid.y, sg > 0 ? bhi.z : blo.z);
            }
        }

        static void SphereBox(Shape s, Shape b, out Vector3 n, out float pen, out Vector3 p)
        {
            Vector3 lo = b.Min, hi = b.Max, c = s.c;
            Vector3 q = new Vector3(MathF.Min(MathF.Max(c.x, lo.x), hi.x), MathF.Min(MathF.Max(c.y, lo.y), hi.y), MathF.Min(MathF.Max(c.z, lo.z), hi.z));
            Vector3 d = c - q;
            float dist = d.magnitude;
            if (dist > 1e-6f)
            {
                n = d / dist; pen = s.r - dist; p = q;
                return;
            }
            // Centre inside the box: leave through the nearest face.
            float[] faces = { c.x - lo.x, hi.x - c.x, c.y - lo.y, hi.y - c.y, c.z - lo.z, hi.z - c.z };
            int k = 0;
            for (int i = 1; i < 6; i++) if (faces[i] < faces[k]) k = i;
            float sg = k % 2 == 0 ? -1f : 1f;
            n = k < 2 ? new Vector3(sg, 0, 0) : k < 4 ? new Vector3(0, sg, 0) : new Vector3(0, 0, sg);
            pen = s.r + faces[k];
            p = c + n * faces[k];
        }

        sealed class Pair
        {
            public Collider own, other;       // own belongs to the moving body
            public Rigidbody body;
            public bool trigger;
            public Vector3 point, normal;     // normal points towards own
        }

        sealed class RefComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) a, (Collider, Collider) b) { return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2); }
            public int GetHashCode((Collider, Collider) k) { return RuntimeHelpers.GetHashCode(k.Item1) * 31 + RuntimeHelpers.GetHashCode(k.Item2); }
        }

        static Rigidbody AttachedBody(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody rb = t.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }

        // One fixed step: move every non-kinematic body (v += g dt; v *= 1 - drag dt; p += v dt), resolve its
        // contacts, then send trigger and collision messages for pairs that began, stayed or ended.
        internal static void Simulate(float dt)
        {
            var colliders = new List<Collider>();
            foreach (Collider c in SceneQuery.Components<Collider>())
                if (c.enabled && c.gameObject.layer != 9) colliders.Add(c);
            var pairs = new List<Pair>();
            var index = new Dictionary<(Collider, Collider), Pair>(new RefComparer());
            var shapes = new Dictionary<Collider, Shape>(ReferenceEqualityComparer.Instance);
            var done = new HashSet<Collider>(ReferenceEqualityComparer.Instance);
            foreach (Rigidbody rb in SceneQuery.Components<Rigidbody>())
            {
                if (rb.hasMove) { rb.hasMove = false; rb.transform.position = rb.moveTarget; }
                // A kinematic body is only moved to its MovePosition target and never looks for
                // contacts, so it starts no trigger or collision pair of its own. This is unlike
                // Unity, where a kinematic body entering a static trigger sends OnTriggerEnter.
                if (rb.isKinematic) { rb.force = Vector3.zero; continue; }
                var own = new List<Collider>();
                foreach (Collider c in rb.GetComponentsInChildren<Collider>())
                    if (c.enabled && ReferenceEquals(AttachedBody(c), rb)) own.Add(c);
                Step(rb, dt, own, colliders, shapes, done, pairs, index);
                done.UnionWith(own);
            }

            var before = new Dictionary<(Collider, Collider), Pair>(new RefComparer());
            foreach (Pair p in lastPairs) before[(p.own, p.other)] = p;
            lastPairs = pairs;
            foreach (Pair p in pairs)
            {
                bool stay = before.Remove((p.own, p.other));
                // Triggers get only OnTriggerEnter, once when the pair begins, unlike Unity, which
                // also sends OnTriggerStay and OnTriggerExit; this stub never sends those.
                if (p.trigger) { if (!stay) SendTrigger(p); }
                else SendCollision(p, stay ? "OnCollisionStay" : "OnCollisionEnter");
            }
            foreach (Pair p in before.Values)
                if (!p.trigger) SendCollision(p, "OnCollisionExit");
        }

        static void Step(Rigidbody rb, float dt, List<Collider> own, List<Collider> colliders, Dictionary<Collider, Shape> shapes,
            HashSet<Collider> done, List<Pair> pairs, Dictionary<(Collider, Collider), Pair> index)
        {
            Vector3 v = rb.velocity + rb.force / rb.mass * dt;
            rb.force = Vector3.zero;
            if (rb.useGravity) v = v + g * dt;
            v = v * MathF.Max(0f, 1f - rb.drag * dt);
            rb.velocity = v;
            if (own.Count == 0) { rb.transform.position = rb.transform.position + v * dt; return; }

            // Candidates: colliders on layers that meet one of the body's, near its path (a cube around the
            // body's box, as wide as the step's travel).
            var ownShape = new Shape[own.Count];
            float travel = v.magnitude * dt + ContactOffset, minSize = float.MaxValue;
            Vector3 lo = Vector3.zero, hi = Vector3.zero;
            for (int i = 0; i < own.Count; i++)
            {
                Shape s = ownShape[i] = own[i].WorldShape();
                lo = i == 0 ? s.Min : Min(lo, s.Min);
                hi = i == 0 ? s.Max : Max(hi, s.Max);
                minSize = MathF.Min(minSize, s.sphere ? s.r : MathF.Min(s.e.x, MathF.Min(s.e.y, s.e.z)));
            }
            Vector3 pad = new Vector3(travel, travel, travel);
            lo = lo - pad; hi = hi + pad;
            var ownSet = new HashSet<Collider>(own, ReferenceEqualityComparer.Instance);
            var cand = new List<Collider>();
            var candShape = new List<Shape>();
            foreach (Collider c in colliders)
            {
                // Colliders of bodies already stepped are skipped. So when two bodies meet, only
                // the one stepped first is pushed out and slowed, as if the other were fixed, and
                // the masses play no part. Unity shares the impulse between both bodies by their
                // masses.
                if (ownSet.Contains(c) || done.Contains(c) || !own.Exists(o => Meets(o, c))) continue;
                if (!shapes.TryGetValue(c, out Shape s)) shapes[c] = s = c.WorldShape();
                Vector3 a = s.Min, b = s.Max;
                if (a.x <= hi.x && b.x >= lo.x && a.y <= hi.y && b.y >= lo.y && a.z <= hi.z && b.z >= lo.z) { cand.Add(c); candShape.Add(s); }
            }

            // Sub-steps no longer than half the body's smallest collider, so a fast body cannot pass through.
            int steps = (int)MathF.Min(200f, MathF.Max(1f, MathF.Ceiling(v.magnitude * dt / MathF.Max(0.05f, minSize * 0.5f))));
            // Unity's default discrete detection does not sub-step, so a fast body that would pass
            // through a thin collider there is stopped here.
            float sdt = dt / steps;
            Vector3 offset = Vector3.zero;
            for (int k = 0; k < steps; k++)
            {
                offset = offset + rb.velocity * sdt;
                // Push out of the deepest solid overlap first, then look again (so a seam between two
                // flat boxes does not snag). A contact within the contact offset that the body approaches
                // is answered too, so the contact messages below see the speed after the contact.
                for (int iter = 0; iter < 4; iter++)
                {
                    float best = -ContactOffset; Vector3 bn = Vector3.zero; int bi = -1, bj = -1;
                    for (int i = 0; i < own.Count; i++)
                    {
                        if (own[i].isTrigger) continue;
                        for (int j = 0; j < cand.Count; j++)
                        {
                            if (cand[j].isTrigger || !Meets(own[i], cand[j])) continue;
                            Contact(ownShape[i].Moved(offset), candShape[j], out Vector3 n, out float pen, out Vector3 p);
                            if (pen > best && (pen > 0f || Vector3.Dot(rb.velocity, n) < 0f)) { best = pen; bn = n; bi = i; bj = j; }
                        }
                    }
                    if (bi < 0) break;
                    offset = offset + bn * MathF.Max(best, 0f);
                    rb.velocity = Respond(rb.velocity, bn, own[bi].sharedMaterial, cand[bj].sharedMaterial);
                }
                for (int i = 0; i < own.Count; i++)
                    for (int j = 0; j < cand.Count; j++)
                    {
                        Collider a = own[i], b = cand[j];
                        if (!Meets(a, b)) continue;
                        Contact(ownShape[i].Moved(offset), candShape[j], out Vector3 n, out float pen, out Vector3 p);
                        bool trigger = a.isTrigger || b.isTrigger;
                        if (trigger ? pen <= 0f : pen <= -ContactOffset) continue;
                        if (!index.TryGetValue((a, b), out Pair pr))
                        {
                            pr = new Pair { own = a, other = b, body = rb, trigger = trigger };
                            index[(a, b)] = pr;
                            pairs.Add(pr);
                        }
                        pr.point = p; pr.normal = n;
                    }
            }
            rb.transform.position = rb.transform.position + offset;
        }

        // Reflects the approaching normal speed times the bounciness (the larger of both materials; none
        // under the bounce threshold) and slows the sliding speed by friction times the normal impulse.
        static Vector3 Respond(Vector3 v, Vector3 n, PhysicMaterial m1, PhysicMaterial m2)
        {
            float vn = Vector3.Dot(v, n);
            if (vn >= 0f) return v;
            // Unity averages the two bounciness values by default, but here the larger one wins,
            // so one bouncy material makes the whole contact bouncy.
            float e = MathF.Max(m1 != null ? m1.bounciness : 0f, m2 != null ? m2.bounciness : 0f);
            if (-vn < BounceThreshold) e = 0f;
            float mu = ((m1 != null ? m1.dynamicFriction : 0.6f) + (m2 != null ? m2.dynamicFriction : 0.6f)) / 2;
            Vector3 vt = v - n * vn;
            float slide = vt.magnitude, loss = mu * -vn * (1f + e);
            vt = slide > loss ? vt * (1f - loss / slide) : Vector3.zero;
            return vt + n * (-vn * e);
        }


        static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z)); }
        static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z)); }

        // Each side's object gets the message, and so does its body's object when that is another object.
        static void Send(Collider c, Rigidbody body, string method, object arg)
        {
            if (c == null) return;
            c.gameObject.SendMessage(method, arg);
            if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(method, arg);
        }

        static void SendTrigger(Pair p)
        {
            Send(p.own, p.body, "OnTriggerEnter", p.other);
            if (p.other != null) Send(p.other, AttachedBody(p.other), "OnTriggerEnter", p.own);
        }

        // An ended contact has no points, as in Unity.
        static void SendCollision(Pair p, string method)
        {
            bool exit = method == "OnCollisionExit";
            Send(p.own, p.body, method, new Collision { collider = p.other, contacts = exit ? new ContactPoint[0] : new[] { new ContactPoint(p.point, p.normal) } });
            if (p.other != null)
                Send(p.other, AttachedBody(p.other), method, new Collision { collider = p.own, contacts = exit ? new ContactPoint[0] : new[] { new ContactPoint(p.point, -p.normal) } });
        }
    }
}
