// Stand-in for Unity's Rect.
namespace UnityEngine
{
    /// <summary>A 2D rectangle by position and size.</summary>
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
