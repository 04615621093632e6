// Stand-in for Unity's 2D physics: gravity, Rigidbody2D (dynamic bodies fall and move, kinematic ones
// stay), box colliders, the layer collision matrix, and OnTriggerEnter2D / OnCollisionEnter2D sent to both
// sides of a new contact, to each collider's object and to its body's object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
            {
                s_Ignored.Add(pair);
            }
            else
            {
                s_Ignored.Remove(pair);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return s_Ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        /// <summary>
        /// Unlike Unity, this stub never pushes bodies apart or bounces them. A contact only sends
        /// messages, and only on the step when a pair first overlaps. No Stay or Exit messages are
        /// sent.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            var colliders = new List<Collider2D>();
            foreach (Component component in PlayerLoop.Components.ToArray())
            {
                if (component is Rigidbody2D body && body.gameObject.activeInHierarchy)
                {
                    body.Move(deltaTime);
                }
                else if (component is Collider2D collider && collider.enabled && collider.gameObject.activeInHierarchy)
                {
                    colliders.Add(collider);
                }
            }

            var contacts = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody;
                    Rigidbody2D bodyB = b.attachedRigidbody;
                    bool moving = IsDynamic(bodyA) || IsDynamic(bodyB);
                    if (!moving || bodyA == bodyB || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || !a.Overlaps(b))
                    {
                        continue;
                    }
                    contacts.Add((a, b));
                    if (!s_Contacts.Contains((a, b)))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            s_Contacts = contacts;

            foreach (var (a, b) in entered)
            {
                if (!a.enabled || !b.enabled)
                {
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    Notify(a, "OnTriggerEnter2D", b);
                    Notify(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Notify(a, "OnCollisionEnter2D", new Collision2D(b, a));
                    Notify(b, "OnCollisionEnter2D", new Collision2D(a, b));
                }
            }
        }

        static bool IsDynamic(Rigidbody2D body) => body != null && body.bodyType == RigidbodyType2D.Dynamic;

        static void Notify(Collider2D own, string message, object argument)
        {
            Send(own.gameObject, message, argument);
            Rigidbody2D body = own.attachedRigidbody;
            if (body != null && body.gameObject != own.gameObject)
            {
                Send(body.gameObject, message, argument);
            }
        }

        static void Send(GameObject target, string message, object argument)
        {
            if (!target.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                if (behaviour.m_Awoken)
                {
                    behaviour.Send(message, argument);
                }
            }
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float gravityScale = 1f;
        public Vector2 velocity;
        public float angularVelocity;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        internal void Move(float deltaTime)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            velocity += Physics2D.gravity * gravityScale * deltaTime;
            transform.position += (Vector3)(velocity * deltaTime);
            if (angularVelocity != 0)
            {
                transform.rotation = Quaternion.AngleAxis(angularVelocity * deltaTime, Vector3.forward) * transform.rotation;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// The body on this object or the nearest parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The world box around the collider's corners.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);

        /// <summary>
        /// This compares world-axis boxes, so a rotated box counts as the box that encloses it.
        /// Unity tests the true shapes.
        /// </summary>
        internal bool Overlaps(Collider2D other)
        {
            Bounds a = bounds;
            Bounds b = other.bounds;
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                var result = new Bounds(transform.TransformPoint(offset), Vector3.zero);
                for (int corner = 0; corner < 4; corner++)
                {
                    var local = new Vector3(offset.x + size.x * ((corner & 1) == 0 ? -0.5f : 0.5f), offset.y + size.y * (corner < 2 ? -0.5f : 0.5f));
                    result.Encapsulate(new Bounds(transform.TransformPoint(local), Vector3.zero));
                }
                return result;
            }
        }
    }

    /// <summary>
    /// What one side of a contact is told: the other side's collider and body, and its own collider.
    /// </summary>
    public sealed class Collision2D
    {
        internal Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }
}
