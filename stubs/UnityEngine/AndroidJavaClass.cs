// Stand-in for Unity's AndroidJavaClass: there is no Java bridge here; the music check answers Host.MusicActive, every other call the default.
namespace UnityEngine
{
    /// <summary>A Java class handle; CallStatic answers isMusicActive from the host's setting, anything else default(T).</summary>
    public class AndroidJavaClass : System.IDisposable
    {
        public AndroidJavaClass(string className) { }
        public void Dispose() { }
        public T CallStatic<T>(string methodName, params object[] args) => methodName == "isMusicActive" ? (T)(object)Host.MusicActive : default(T);
    }
}
