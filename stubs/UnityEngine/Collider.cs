// Stand-in for Unity's Collider and BoxCollider: boxes the frame loop tests for contacts and raycasts.
namespace UnityEngine
{
    /// <summary>A collision box; a plain Collider counts as a unit box.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds => transform.WorldBox(LocalCenter, LocalSize);
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;
    }

    /// <summary>A box collider of the given size around the given local centre.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }
}
