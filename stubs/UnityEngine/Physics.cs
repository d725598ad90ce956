// Stand-in of the Unity engine (UnityEngine): plain physics on colliders' axis-aligned bounds; no forces.
// Each frame the bounds are tested: OnTriggerEnter/Stay/Exit (a trigger is involved) or OnCollisionEnter
// go to both objects when two start to overlap, go on overlapping, stop. Raycast, OverlapSphere and
// SweepTestAll (which passes through triggers, as the engine's sweeps) test the same bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] BuiltIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };
        static List<string> s_UserLayers = new List<string>();

        // The project's own layers get numbers from 9 up as they are first named (8 is the UI's, see ssGame.UILayerMask).
        public static int NameToLayer(string layerName)
        {
            int index = Array.IndexOf(BuiltIn, layerName);
            if (index >= 0)
                return index;
            if (!s_UserLayers.Contains(layerName))
                s_UserLayers.Add(layerName);
            return 9 + s_UserLayers.IndexOf(layerName);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Collision
    {
        public Collider collider;
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // World bounds: min and max corners.
        internal virtual void Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // The box of the eight corners: the world centre and the world images of the three half edges (the transform is
        // affine), each corner being the centre plus or minus each of them.
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            Vector3 half = size * 0.5f;
            Vector3 c = t.TransformPoint(center);
            Vector3 ex = t.TransformPoint(center + new Vector3(half.x, 0f, 0f)) - c;
            Vector3 ey = t.TransformPoint(center + new Vector3(0f, half.y, 0f)) - c;
            Vector3 ez = t.TransformPoint(center + new Vector3(0f, 0f, half.z)) - c;
            Vector3 extent = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x),
                Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
            min = c - extent;
            max = c + extent;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        // Every collider that this body's collider would meet moving along direction for distance.
        public RaycastHit[] SweepTestAll(Vector3 direction, float distance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Collider own = collider;
            if (own == null)
                return hits.ToArray();
            Vector3 min, max;
            own.Bounds(out min, out max);
            Vector3 half = (max - min) * 0.5f;
            Vector3 origin = (min + max) * 0.5f;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Physics.Colliders(-1))
            {
                // as the engine's sweeps, it passes through triggers
                if (c.gameObject == gameObject || c.isTrigger)
                    continue;
                // as Unity's, a sweep does not report a collider that the box already overlaps where it starts
                Vector3 cmin, cmax;
                c.Bounds(out cmin, out cmax);
                cmin -= half;
                cmax += half;
                if (origin.x > cmin.x && origin.x < cmax.x && origin.y > cmin.y && origin.y < cmax.y && origin.z > cmin.z && origin.z < cmax.z)
                    continue;
                RaycastHit hit;
                if (Physics.RayBox(origin, dir, distance, c, cmin, cmax, out hit))
                    hits.Add(hit);
            }
            return hits.ToArray();
        }
    }

    public static class Physics
    {
        static HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                RaycastHit hit;
                Vector3 min, max;
                c.Bounds(out min, out max);
                if (RayBox(origin, dir, distance, c, min, max, out hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((nearest - position).sqrMagnitude <= radius * radius)
                    found.Add(c);
            }
            return found.ToArray();
        }

        internal static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Scene.Objects())
                if ((layerMask & (1 << go.layer)) != 0 && go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (c is Collider && ((Collider)c).enabled)
                            list.Add((Collider)c);
            return list;
        }

        // Where the ray from origin along dir (unit) enters the box min..max within distance (slab test).
        internal static bool RayBox(Vector3 origin, Vector3 dir, float distance, Collider c, Vector3 min, Vector3 max, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float enter = 0f, exit = distance;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float o = Axis(origin, i), d = Axis(dir, i), lo = Axis(min, i), hi = Axis(max, i);
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi)
                        return false;
                    continue;
                }
                float t0 = (lo - o) / d, t1 = (hi - o) / d;
                if (t0 > t1)
                {
                    float swap = t0;
                    t0 = t1;
                    t1 = swap;
                }
                if (t0 > enter)
                {
                    enter = t0;
                    axis = i;
                }
                exit = Math.Min(exit, t1);
                // a ray from the box's face away from it (or from its edge, out of it) leaves it: no hit
                if (enter > exit || exit <= 0f)
                    return false;
            }
            hit.distance = enter;
            hit.point = origin + dir * enter;
            hit.collider = c;
            float face = axis >= 0 && Axis(dir, axis) > 0 ? -1f : 1f;
            hit.normal = new Vector3(axis == 0 ? face : 0f, axis == 1 ? face : 0f, axis == 2 ? face : 0f);
            return true;
        }

        static float Axis(Vector3 v, int i)
        {
            return i == 0 ? v.x : i == 1 ? v.y : v.z;
        }

        // Called once a frame by the frame loop.
        internal static void Step()
        {
            List<Collider> all = Colliders(-1);
            Vector3[] min = new Vector3[all.Count], max = new Vector3[all.Count];
            for (int i = 0; i < all.Count; i++)
                all[i].Bounds(out min[i], out max[i]);
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (Overlap(min[i], max[i], min[j], max[j]) && all[i].gameObject != all[j].gameObject)
                        now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
            foreach (KeyValuePair<Collider, Collider> pair in now)
                Tell(pair.Key, pair.Value, s_Touching.Contains(pair) ? "Stay" : "Enter");
            foreach (KeyValuePair<Collider, Collider> pair in s_Touching)
                if (!now.Contains(pair) && pair.Key && pair.Value)
                    Tell(pair.Key, pair.Value, "Exit");
            s_Touching = now;
        }

        static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        static void Tell(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.Deliver("OnTrigger" + phase, b);
                b.gameObject.Deliver("OnTrigger" + phase, a);
            }
            else if (phase == "Enter")
            {
                Collision toA = new Collision();
                toA.collider = b;
                Collision toB = new Collision();
                toB.collider = a;
                a.gameObject.Deliver("OnCollisionEnter", toA);
                b.gameObject.Deliver("OnCollisionEnter", toB);
            }
        }

        internal static void Reset()
        {
            s_Touching.Clear();
        }
    }
}
