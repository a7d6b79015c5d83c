// Stand-in for Unity UI's Text: the string it shows.
namespace UnityEngine.UI
{
    /// <summary>A UI text label (state only).</summary>
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
