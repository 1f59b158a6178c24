// Stand-in for Unity's 2D physics without a simulation: bodies keep velocity and gravity scale,
// box colliders answer overlap queries, and the host delivers contacts with SendMessage.

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;

        /// <summary>A sleeping body loses its motion.</summary>
        public void Sleep() { velocity = Vector2.zero; }

        public void WakeUp() { }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = velocity + (mode == ForceMode2D.Impulse ? force : force * Time.deltaTime);
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Vector2 Extent { get { return Vector2.zero; } }

        /// <summary>
        /// Fills results with the enabled colliders of active objects whose boxes overlap this one,
        /// leaving out triggers unless the filter uses them; returns how many it found.
        /// </summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int count = 0;
            foreach (GameObject o in Host.objects.ToArray())
            {
                if (!o.activeInHierarchy) continue;
                foreach (Collider2D other in o.GetComponents<Collider2D>())
                    if (count < results.Length && other != this && other.enabled && (contactFilter.useTriggers || !other.isTrigger) && Overlaps(other))
                        results[count++] = other;
            }
            return count;
        }

        bool Overlaps(Collider2D other)
        {
            Vector2 distance = (Vector2)transform.position + offset - ((Vector2)other.transform.position + other.offset);
            return Mathf.Abs(distance.x) * 2 < Extent.x + other.Extent.x && Mathf.Abs(distance.y) * 2 < Extent.y + other.Extent.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal override Vector2 Extent { get { return size; } }
    }

    /// <summary>A contact, made by the host and delivered as OnCollisionEnter2D's argument.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Vector2 relativeVelocity { get; }

        public Collision2D(GameObject other, Vector2 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
        }
    }
}
