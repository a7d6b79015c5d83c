/*
 * Shop decal data: applies its texture to a material's _Decal property and its icon to a sprite
 * renderer.
 */
using UnityEngine;

[System.Serializable]
public class Decal
{
    public Texture DecalTexture;
    public Sprite DecalIcon;
    public int Price;
    public Vector2 pos;

    public void ApplyDecal(Material material)
    {
        material.SetTexture("_Decal",DecalTexture);
    }

    public void ChangeIcon(SpriteRenderer sprite)
    {
        sprite.sprite = DecalIcon;
    }
}
