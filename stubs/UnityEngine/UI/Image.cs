// Stand-in for Unity UI's Image: the sprite it shows.
namespace UnityEngine.UI
{
    /// <summary>A UI image (state only).</summary>
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }
}
