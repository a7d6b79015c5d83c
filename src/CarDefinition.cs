/*
 * Gives a menu car its name and blank 1x1 sprites and textures, one decal for each of decalCount.
 */
using UnityEngine;

/// <summary>A car as the menus show it: name, icon and decals (blank placeholders here).</summary>
public class CarDefinition
{
    public string displayName;
    public Sprite carSprite;
    public Decal[] decals;
    public Color[] decalsColors = { new Color(1f, 1f, 1f), Color.gray };

    public CarDefinition(string name, int decalCount)
    {
        displayName = name;
        carSprite = Blank();
        // A decalCount of zero gives an empty decal array.
        decals = new Decal[decalCount];
        for (int i = 0; i < decalCount; i++)
        {
            decals[i] = new Decal { DecalTexture = new Texture2D(1, 1), DecalIcon = Blank() };
        }
    }

    static Sprite Blank()
    {
        // The sprite is pivoted at its centre at 100 pixels per unit, so the one pixel spans 0.01
        // world units.
        return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100f);
    }
}
