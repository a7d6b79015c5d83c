using UnityEngine;

/// <summary>
/// Shared sprites (currency icons) for the menus.
/// </summary>
public class SpriteManager : MonoBehaviour
{
    public static SpriteManager instance;

    public Sprite hardIcon;

    private void Awake()
    {
        instance = this;
    }
}
