// Stand-in for Unity's Physics and RaycastHit: box overlaps send contact messages; raycasts hit boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Contacts between enabled colliders on active objects, and raycasts against them.</summary>
    public static class Physics
    {
        /// <summary>
        /// Pairs that stop overlapping simply drop out when this set is replaced, so this stub
        /// sends no OnTriggerExit, OnCollisionStay or OnCollisionExit, unlike Unity. It also needs
        /// no Rigidbody on either collider, whereas Unity sends contact messages only when one
        /// takes part.
        /// </summary>
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (var go in EngineLoop.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        static bool Related(Transform a, Transform b)
        {
            for (Transform t = a; !(t is null); t = t.parentT) if (t == b) return true;
            for (Transform t = b; !(t is null); t = t.parentT) if (t == a) return true;
            return false;
        }

        /// <summary>One physics step: OnCollisionEnter on first contact; OnTriggerEnter then OnTriggerStay every step for triggers.</summary>
        internal static void Simulate()
        {
            List<Collider> all = LiveColliders();
            var boxes = all.ConvertAll(c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Vector3 a0 = boxes[i].min, a1 = boxes[i].max, b0 = boxes[j].min, b1 = boxes[j].max;
                    if (a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z
                        && !Related(all[i].transform, all[j].transform))
                        now.Add((all[i], all[j]));
                }
            foreach (var (a, b) in now)
            {
                bool first = !touching.Contains((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    if (first)
                    {
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                    }
                    Send(a, "OnTriggerStay", b);
                    Send(b, "OnTriggerStay", a);
                }
                else if (first)
                {
                    Send(a, "OnCollisionEnter", new Collision(b));
                    Send(b, "OnCollisionEnter", new Collision(a));
                }
            }
            touching = now;
        }

        static void Send(Collider to, string message, object arg)
        {
            if (to.destroyed) return;
            foreach (var c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour b) EngineLoop.Call(b, message, arg);
        }

        /// <summary>The nearest collider box on the layer mask that the ray enters within maxDistance (not those it starts inside).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool hit = false;
            double best = maxDistance;
            Vector3 o = ray.origin, d = ray.direction.normalized;
            foreach (var c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds box = c.bounds;
                double enter = double.NegativeInfinity, exit = double.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    double origin = Pick(o, axis), dir = Pick(d, axis), lo = Pick(box.min, axis), hi = Pick(box.max, axis);
                    if (Math.Abs(dir) < 1e-9)
                    {
                        if (origin < lo || origin > hi) exit = double.NegativeInfinity;
                        continue;
                    }
                    double t0 = (lo - origin) / dir, t1 = (hi - origin) / dir;
                    enter = Math.Max(enter, Math.Min(t0, t1));
                    exit = Math.Min(exit, Math.Max(t0, t1));
                }
                if (enter < 0 || enter > exit || enter > best) continue;
                best = enter;
                hit = true;
                hitInfo = new RaycastHit { collider = c };
            }
            return hit;
        }

        static double Pick(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        internal static void Reset() => touching.Clear();
    }

    /// <summary>What a raycast hit.</summary>
    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is reported here; Unity's RaycastHit also gives point, normal and
        /// distance.
        /// </summary>
        public Collider collider { get; internal set; }
    }
}
