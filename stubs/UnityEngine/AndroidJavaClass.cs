// Stand-in for Unity's AndroidJavaClass: there is no Java bridge here, so every call answers the default.
namespace UnityEngine
{
    /// <summary>A Java class handle that reaches nothing; CallStatic returns default(T).</summary>
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className) { }
        public T CallStatic<T>(string methodName, params object[] args) => default(T);
    }
}
