// Stand-in of the Unity engine (UnityEngine): plain physics on colliders' axis-aligned bounds; no forces.
// Each frame the bounds are tested: OnTriggerEnter/Stay/Exit (a trigger is involved) or OnCollisionEnter
// go to both objects when two start to overlap, go on overlapping, stop. Raycast, OverlapSphere and
// SweepTestAll test the same bounds.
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

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = t.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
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
                if (c.gameObject == gameObject)
                    continue;
                RaycastHit hit;
                if (Physics.RayBox(origin, dir, distance, c, half, out hit))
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
                if (RayBox(origin, dir, distance, c, Vector3.zero, out hit) && (!found || hit.distance < hitInfo.distance))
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

        // A ray (or a box of half size `grow` moving along it) against a collider's bounds: the slab test.
        internal static bool RayBox(Vector3 origin, Vector3 dir, float distance, Collider c, Vector3 grow, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 min, max;
            c.Bounds(out min, out max);
            min -= grow;
            max += grow;
            float enter = 0f, exit = distance;
            int axis = -1;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return false;
                    continue;
                }
                float t0 = (lo[i] - o[i]) / d[i], t1 = (hi[i] - o[i]) / d[i];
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
                if (enter > exit)
                    return false;
            }
            hit.distance = enter;
            hit.point = origin + dir * enter;
            hit.collider = c;
            float[] n = new float[3];
            if (axis >= 0)
                n[axis] = d[axis] > 0 ? -1f : 1f;
            hit.normal = new Vector3(n[0], n[1], n[2]);
            return true;
        }

        // Called once a frame by the frame loop.
        internal static void Step()
        {
            List<Collider> all = Colliders(-1);
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].gameObject != all[j].gameObject && Overlap(all[i], all[j]))
                        now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
            foreach (KeyValuePair<Collider, Collider> pair in now)
                Tell(pair.Key, pair.Value, s_Touching.Contains(pair) ? "Stay" : "Enter");
            foreach (KeyValuePair<Collider, Collider> pair in s_Touching)
                if (!now.Contains(pair) && pair.Key && pair.Value)
                    Tell(pair.Key, pair.Value, "Exit");
            s_Touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.Bounds(out amin, out amax);
            b.Bounds(out bmin, out bmax);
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
