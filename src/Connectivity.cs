using UnityEngine;

/// <summary>Whether the device can reach the internet.</summary>
public static class Connectivity
{
    public static bool IsInternetConnected()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
