using UnityEngine;

/// <summary>
/// A racer of a multiplayer match: the local player, or the opponent with the run the game server recorded.
/// </summary>
public class MultiplayerUser
{
    public int? position;
    public int? power;
    public int? carID;
    public float? raceTime;
    public int? endRace;
    public int[] crash;
    public bool stop;
    public float progress;

    string name;
    Sprite avatar;

    public MultiplayerUser(string name)
    {
        this.name = name;
    }

    public string getName()
    {
        return name;
    }

    public void setName(string name)
    {
        this.name = name;
    }

    public Sprite getAvatar()
    {
        return avatar;
    }

    public bool AvatarIsReady()
    {
        return avatar != null;
    }

    public bool isMultiplayerReady()
    {
        return power != null && carID != null && raceTime != null && endRace != null;
    }
}
