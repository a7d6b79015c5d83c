// Stand-in for Unity's Camera and FlareLayer: state and a simple viewport mapping.
using System;

namespace UnityEngine
{
    /// <summary>A camera (renders nothing): target texture, far plane and world-to-viewport mapping.</summary>
    public sealed class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public float farClipPlane { get; set; } = 1000f;

        /// <summary>A 60-degree 16:9 view: (0.5, 0.5) straight ahead, z the depth along the camera's forward.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = Math.Max(p.z, 0.01f) * 0.57735f;
            return new Vector3(0.5f + p.x / (halfHeight * 16f / 9f) * 0.5f, 0.5f + p.y / halfHeight * 0.5f, p.z);
        }
    }

    /// <summary>A camera's lens-flare switch.</summary>
    public sealed class FlareLayer : Behaviour
    {
    }
}
