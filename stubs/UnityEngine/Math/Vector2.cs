// Stand-in for Unity's Vector2.
namespace UnityEngine
{
    /// <summary>A 2D vector or point; == compares approximately, as in Unity.</summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 left => new Vector2(-1f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);

        public static float Distance(Vector2 a, Vector2 b) => Vector3.Distance(a, b);

        public static bool operator ==(Vector2 lhs, Vector2 rhs) => Vector3.Dot((Vector3)lhs - rhs, (Vector3)lhs - rhs) < 9.99999944E-11f;

        public static bool operator !=(Vector2 lhs, Vector2 rhs) => !(lhs == rhs);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public override bool Equals(object other) => other is Vector2 v && x == v.x && y == v.y;
        public override int GetHashCode() => System.HashCode.Combine(x, y);
    }
}
