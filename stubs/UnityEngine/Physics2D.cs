// Stand-in for Unity's 2D physics: bodies move by their velocity, box triggers in world space report
// OnTriggerEnter2D/Stay2D/Exit2D between layers that collide, and OverlapCircleAll finds colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Bodies here have no gravity, mass or drag and only move by their velocity, while a dynamic
    /// Unity body falls under gravity by default.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour { }

    /// <summary>
    /// Every box acts as a trigger here, with no isTrigger flag and no Rigidbody2D needed on either
    /// side; Unity sends trigger messages only for trigger colliders where at least one of the two
    /// objects has a body.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal Vector2 Center { get { return transform.position + Vector3.Scale(transform.lossyScale, offset); } }
        internal Vector2 Half { get { Vector3 s = Vector3.Scale(transform.lossyScale, size); return new Vector2(Mathf.Abs(s.x) / 2, Mathf.Abs(s.y) / 2); } }

        internal bool Contains(Vector2 p)
        {
            Vector2 c = Center, h = Half;
            return Mathf.Abs(p.x - c.x) <= h.x && Mathf.Abs(p.y - c.y) <= h.y;
        }
    }

    public static class Physics2D
    {
        private static readonly bool[,] ignored = new bool[32, 32];
        private static Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)> contacts = new Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        internal static void Reset(bool layers)
        {
            if (layers) System.Array.Clear(ignored, 0, ignored.Length);
            contacts.Clear();
        }

        /// <summary>The contacts of colliders on these objects end, with OnTriggerExit2D on both sides.</summary>
        internal static void EndContacts(IEnumerable<GameObject> objects)
        {
            HashSet<GameObject> leaving = new HashSet<GameObject>(objects);
            foreach (var pair in contacts.Where(p => leaving.Contains(p.Value.Item1.gameObject) || leaving.Contains(p.Value.Item2.gameObject)).ToList())
            {
                contacts.Remove(pair.Key);
                Send(pair.Value, "OnTriggerExit2D");
            }
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Distance(c, point) <= radius).ToArray();
        }

        private static float Distance(BoxCollider2D c, Vector2 p)
        {
            Vector2 center = c.Center, h = c.Half;
            float dx = Mathf.Max(Mathf.Abs(p.x - center.x) - h.x, 0), dy = Mathf.Max(Mathf.Abs(p.y - center.y) - h.y, 0);
            return Mathf.Sqrt(dx * dx + dy * dy);
        }

        private static List<BoxCollider2D> Colliders() { return Engine.Live<BoxCollider2D>().Where(c => c.enabled).ToList(); }

        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

            List<BoxCollider2D> colliders = Colliders();
            Vector2[] centers = colliders.Select(c => c.Center).ToArray(), halves = colliders.Select(c => c.Half).ToArray();
            var now = new Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Vector2 d = centers[i] - centers[j], h = halves[i] + halves[j];
                    if (!ignored[a.gameObject.layer, b.gameObject.layer] && Mathf.Abs(d.x) < h.x && Mathf.Abs(d.y) < h.y)
                        now[a.id < b.id ? (a.id, b.id) : (b.id, a.id)] = (a, b);
                }
            var before = contacts;
            contacts = now;
            foreach (var pair in now)
                Send(pair.Value, before.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in before.Where(p => !now.ContainsKey(p.Key)))
                Send(pair.Value, "OnTriggerExit2D");
        }

        private static void Send((BoxCollider2D, BoxCollider2D) pair, string message)
        {
            if (!pair.Item1.gameObject.destroyed) pair.Item1.gameObject.SendMessage(message, pair.Item2);
            if (!pair.Item2.gameObject.destroyed) pair.Item2.gameObject.SendMessage(message, pair.Item1);
        }
    }
}
