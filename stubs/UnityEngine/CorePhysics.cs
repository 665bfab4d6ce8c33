// Stand-in of the Unity engine: plain trigger physics. Each fixed step, every pair of overlapping
// active colliders (world-space boxes, rotation ignored) of which one belongs to a Rigidbody (on its
// object or a parent) gets OnTriggerEnter once when they start to overlap and OnTriggerExit when
// they part, sent to both objects with the other collider.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual Vector3 Center { get { return transform.position; } }
        internal virtual Vector3 Size { get { return Vector3.zero; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }

        internal override Vector3 Size
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            }
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The position is set at once in this stub. In Unity the move is carried out during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    public static class Physics
    {
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static void Reset()
        {
            touching.Clear();
        }

        static Rigidbody Body(Collider c)
        {
            Transform t = c.transform;
            return c.GetComponent<Rigidbody>() ?? (t.parent != null ? t.parent.GetComponent<Rigidbody>() : null);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.Center - b.Center, s = (a.Size + b.Size) * 0.5f;
            return Mathf.Abs(d.x) < s.x && Mathf.Abs(d.y) < s.y && Mathf.Abs(d.z) < s.z;
        }

        internal static void Step()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in PlayerLoop.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled)
                            all.Add(c);
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody ra = Body(all[i]), rb = Body(all[j]);
                    // Every overlapping pair counts as a trigger in this stub. Unity sends trigger
                    // messages only when at least one of the two colliders is a trigger, and sends
                    // collision messages otherwise.
                    if ((ra != null || rb != null) && ra != rb && Overlap(all[i], all[j]))
                        now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
                }
            foreach (KeyValuePair<Collider, Collider> pair in now)
                if (!touching.Contains(pair))
                    Send("OnTriggerEnter", pair);
            foreach (KeyValuePair<Collider, Collider> pair in touching)
                if (!now.Contains(pair) && pair.Key && pair.Value && pair.Key.gameObject.activeInHierarchy && pair.Value.gameObject.activeInHierarchy)
                    Send("OnTriggerExit", pair);
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(string message, KeyValuePair<Collider, Collider> pair)
        {
            if (pair.Key && pair.Value)
            {
                pair.Key.gameObject.SendMessage(message, pair.Value);
                if (pair.Key && pair.Value)
                    pair.Value.gameObject.SendMessage(message, pair.Key);
            }
        }
    }
}
