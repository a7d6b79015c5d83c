// Stand-in for Unity's Debug: logs to the console.
namespace UnityEngine
{
    /// <summary>Console logging.</summary>
    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }
}
