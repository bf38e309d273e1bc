// Stand-in for the Unity engine: 2D bodies, colliders and the box and circle casts.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Ignores the angle and gives the first collider, in object order, that touches the whole
    /// swept box; Unity turns the box by the angle and gives the closest hit.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        protected abstract Vector2 Size { get; }
        public Bounds bounds => new Bounds { center = transform.position, size = Size };
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        protected override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            var end = origin + direction * distance;
            var swept = new Bounds
            {
                center = new Vector2((origin.x + end.x) / 2, (origin.y + end.y) / 2),
                size = new Vector2(size.x + System.Math.Abs(end.x - origin.x), size.y + System.Math.Abs(end.y - origin.y)),
            };
            return new RaycastHit2D
            {
                collider = Engine.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)
                    .SelectMany(o => o.components.OfType<Collider2D>())
                    .FirstOrDefault(c => c.enabled && Engine.Touch(swept, c.bounds, 0.001f)),
            };
        }

        /// <summary>
        /// Cast as a square, so its corners reach where Unity's circle would not.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            BoxCast(origin, new Vector2(radius * 2, radius * 2), 0, direction, distance, layerMask);
    }
}
