// Stand-in for Unity's TextMesh: 3D text state.
namespace UnityEngine
{
    /// <summary>A text label in the world: its text and colour.</summary>
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}
