// Stand-in for Unity: plain 2D physics. Bodies keep their data and nothing moves by itself; boxes
// touch when they overlap or share an edge.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }
    public enum RigidbodyConstraints2D { None = 0, FreezePosition = 3, FreezeRotation = 4 }

    /// <summary>
    /// Velocity and gravityScale are only stored in this stub. Unlike Unity, no physics step
    /// applies them, so a body moves only when its transform is set.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public RigidbodyConstraints2D constraints;

        /// <summary>An impulse on a body of mass 1 adds to its velocity.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
        public bool IsTouching(Collider2D other) => Physics2D.Touch(bounds.center, bounds.size, other.bounds);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public override Bounds bounds => new Bounds { center = transform.position, size = size };
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct Bounds { public Vector3 center, size; }

    public static class Physics2D
    {
        /// <summary>
        /// The angle is ignored here, unlike Unity, which rotates the box by it.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && Touch(point, size, c.bounds)).ToArray();

        internal static bool Touch(Vector2 point, Vector2 size, Bounds box) =>
            Math.Abs(point.x - box.center.x) <= (size.x + box.size.x) / 2f + 0.001f && Math.Abs(point.y - box.center.y) <= (size.y + box.size.y) / 2f + 0.001f;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 up => new Vector2(0f, 1f);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
    }
}
