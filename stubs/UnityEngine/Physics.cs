// Stand-in for Unity's Physics: ray, line and box casts against the colliders' simple shapes with layer masks, and
// OnTriggerEnter when a collider's centre enters a trigger collider (checked every fixed step). No simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<KeyValuePair<Collider, Collider>> inside = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, Vector3 grow, Quaternion orient)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Component c in Engine.components)
            {
                Collider col = c as Collider;
                if (col == null || !col.live || ((1 << col.gameObject.layer) & layerMask) == 0)
                    continue;
                float d = col.Cast(origin, dir, grow, orient);
                if (d >= 0f && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = col, point = origin + dir * d, distance = d });
            }
            // Hits are sorted nearest first, so RaycastAll's array is ordered here, while Unity
            // leaves its order undefined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return First(Cast(origin, direction, maxDistance, layerMask, Vector3.zero, Quaternion.identity), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layermask)
        {
            return Cast(origin, direction, maxDistance, layermask, Vector3.zero, Quaternion.identity).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            return Cast(start, end - start, (end - start).magnitude, layerMask, Vector3.zero, Quaternion.identity).Count > 0;
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance)
        {
            return First(Cast(center, direction, maxDistance, DefaultRaycastLayers, halfExtents, orientation), out hitInfo);
        }

        internal static void FixedStep()
        {
            List<Collider> cols = new List<Collider>();
            foreach (Component c in Engine.components)
                if (c is Collider && c.live)
                    cols.Add((Collider)c);
            inside.RemoveWhere(p => !p.Key.live || !p.Value.live);
            foreach (Collider t in cols)
            {
                if (!t.isTrigger)
                    continue;
                foreach (Collider o in cols)
                {
                    if (o.gameObject == t.gameObject)
                        continue;
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(t, o);
                    // Entry means the other collider's centre is inside this trigger, and no
                    // Rigidbody is needed; Unity tests shape overlap and needs a Rigidbody on one
                    // side.
                    if (!t.Contains(o.WorldCenter))
                        inside.Remove(pair);
                    else if (inside.Add(pair))
                    {
                        Engine.Send(t.gameObject, "OnTriggerEnter", o);
                        Engine.Send(o.gameObject, "OnTriggerEnter", t);
                    }
                }
            }
        }

        internal static void Reset() { inside.Clear(); }
    }
}
