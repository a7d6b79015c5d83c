// Stand-in for Unity's Collision: what OnCollisionEnter receives.
namespace UnityEngine
{
    /// <summary>A contact with another collider.</summary>
    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }
}
