// Stand-in for Unity's Camera and FlareLayer: state and a simple viewport and screen mapping.
using System;

namespace UnityEngine
{
    /// <summary>A camera (renders nothing): target texture, far plane, world-to-viewport and screen-to-ray mapping.</summary>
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

        /// <summary>The ray from the camera through a point of its 1920 x 1080 screen (pixels from the bottom left): the same view.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.rotation * new Vector3(position.x - 960f, position.y - 540f, 540f / 0.57735f));
        }
    }

    /// <summary>A camera's lens-flare switch.</summary>
    public sealed class FlareLayer : Behaviour
    {
    }
}
