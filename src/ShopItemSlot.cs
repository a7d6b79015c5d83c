/*
 * Shows one reward of a shop item by activating its object and setting the icon sprite and amount
 * text; each Init method chooses the sprite and text for one kind of reward.
 */
using UnityEngine;

/// <summary>One reward shown in a shop item: its icon and amount.</summary>
public class ShopItemSlot : MonoBehaviour
{
    public SpriteRenderer icon;
    public TextMesh amount;
    public Sprite[] caseSprites;
    public Sprite vipSprite;

    public void InitCar(int modelIndex)
    {
        Show(CarsData.instance.cars[modelIndex].carSprite, CarsData.instance.cars[modelIndex].displayName);
    }

    public void InitSoft(int value, Sprite sprite)
    {
        Show(sprite, value.ToString());
    }

    public void InitHard(int value, Sprite sprite)
    {
        Show(sprite, value.ToString());
    }

    public void InitCase(int caseId)
    {
        // Case ids start at 1, so case 1 shows caseSprites[0], and cases show no amount.
        Show(caseSprites[caseId - 1], string.Empty);
    }

    public void InitVip(int points)
    {
        Show(vipSprite, points.ToString());
    }

    void Show(Sprite sprite, string text)
    {
        gameObject.SetActive(true);
        icon.sprite = sprite;
        amount.text = text;
    }
}
