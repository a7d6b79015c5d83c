// Stand-in for Unity's Renderer, MeshRenderer and SpriteRenderer: material, sprite and enabled state, unit-box bounds.
using System;

namespace UnityEngine
{
    /// <summary>Draws nothing; holds its materials (its own copies once read, as Unity's .material does).</summary>
    public class Renderer : Component
    {
        Material[] mats;
        [NonSerialized] bool ownMaterials;

        public Material material
        {
            get { return materials[0]; }
            set { materials = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (mats == null || mats.Length == 0) mats = new[] { new Material() };
                else if (!ownMaterials) mats = Array.ConvertAll(mats, m => m is null ? null : new Material(m));
                ownMaterials = true;
                return mats;
            }
            set
            {
                mats = value;
                ownMaterials = true;
            }
        }

        public Bounds bounds => transform.WorldBox(Vector3.zero, Vector3.one);

        public bool enabled { get; set; } = true;
    }

    /// <summary>A mesh renderer (state only).</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A sprite renderer: the sprite and tint it shows.</summary>
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
