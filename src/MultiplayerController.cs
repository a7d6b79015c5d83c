using System;
using UnityEngine;

/// <summary>The multiplayer mode of a race; each tier's reward period start is kept in PlayerPrefs.</summary>
public class MultiplayerController : MonoBehaviour
{
    public bool finish;

    public static DateTime GetTime(int tier)
    {
        string key = "multiplayerTime" + tier;
        if (!PlayerPrefs.HasKey(key))
            PlayerPrefs.SetString(key, DateTime.Now.Ticks.ToString());
        return new DateTime(long.Parse(PlayerPrefs.GetString(key)));
    }
}
