/// <summary>
/// The game's session state shared by the menus and the race: mode, race type, scene and counters.
/// </summary>
public static class Global
{
    public enum PlayModeType
    {
        free_mode,
        daily_race
    }

    public enum RaceTypeEnum
    {
        single,
        multiplayer
    }

    public enum SceneType
    {
        city,
        night_city
    }

    public static PlayModeType playModeType;
    public static RaceTypeEnum raceMode;
    public static SceneType sceneType;
    public static bool isStoryMode;
    public static bool isVipMode;
    public static bool isMultiplayerMode;
    public static bool showRater;
    public static int dailyReward;
    public static int RacesPlayed
    {
        get { return UnityEngine.PlayerPrefs.GetInt("racesPlayed", 0); }
        set { UnityEngine.PlayerPrefs.SetInt("racesPlayed", value); }
    }
    public static int SessionsCount;

    /// <summary>The car of the last finished race, kept in PlayerPrefs.</summary>
    public static string FavouriteCarName
    {
        get { return UnityEngine.PlayerPrefs.GetString("favouriteCar", ""); }
        set { UnityEngine.PlayerPrefs.SetString("favouriteCar", value); }
    }

    /// <summary>km/h to units (metres) per second.</summary>
    public static float GetUnitySpeed(float speed)
    {
        return speed / 3.6f;
    }
}
