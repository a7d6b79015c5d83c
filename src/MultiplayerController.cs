using System;
using UnityEngine;

/// <summary>The multiplayer mode of a race; each tier's reward period start is kept in PlayerPrefs.</summary>
public class MultiplayerController : MonoBehaviour
{
    public bool finish;

    /// <summary>The tier's period start; a restart starts a new period now.</summary>
    public static DateTime GetTime(int tier, bool restart = false)
    {
        string key = "multiplayerTime" + tier;
        if (restart || !PlayerPrefs.HasKey(key))
            PlayerPrefs.SetString(key, DateTime.Now.Ticks.ToString());
        return new DateTime(long.Parse(PlayerPrefs.GetString(key)));
    }
}
