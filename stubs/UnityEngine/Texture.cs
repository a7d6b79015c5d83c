// Stand-in for Unity's Texture, Texture2D, RenderTexture (with RenderTextureFormat, FilterMode): sizes and flags only.
namespace UnityEngine
{
    /// <summary>An image (no pixels here).</summary>
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>A 2D texture of a given size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32,
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear,
    }

    /// <summary>A render target (holds no pixels).</summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public bool autoGenerateMips { get; set; } = true;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public bool Create() => true;
        public void Release() { }
        public void DiscardContents() { }
    }
}
