// Stand-in for Unity's Sprite: a texture region.
namespace UnityEngine
{
    /// <summary>A part of a texture shown by sprite renderers and UI images.</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture };
        }
    }
}
