using UnityEngine;

/// <summary>
/// The race's sound effects. There is no audio device here: it keeps the last effect played and
/// whether the horn is sounding.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public float coinSoundLength = 1f;
    public string lastSound;
    public bool hornPlaying;

    void Awake()
    {
        instance = this;
    }

    public void PlayBrakeSound()
    {
        lastSound = "brake";
    }

    public void PlayOvertakeSound()
    {
        lastSound = "overtake";
    }

    public void PlaySharpTurnSound()
    {
        lastSound = "sharpTurn";
    }

    public void PlayHornSound()
    {
        lastSound = "horn";
        hornPlaying = true;
    }

    public void StopHornSound()
    {
        hornPlaying = false;
    }

    public float GetCoinSoundLength()
    {
        return coinSoundLength;
    }
}
