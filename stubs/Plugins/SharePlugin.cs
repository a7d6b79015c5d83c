// Stand-in for the native share plug-in: no share sheet here; the last share is recorded.
/// <summary>Records what the game asked to share.</summary>
public static class SharePlugin
{
    public static string LastEmail, LastSubject, LastBody;

    public static void Share(string email, string subject, string body, string defaultEmail, bool showCC)
    {
        LastEmail = email;
        LastSubject = subject;
        LastBody = body;
    }

    internal static void Reset()
    {
        LastEmail = LastSubject = LastBody = null;
    }
}
