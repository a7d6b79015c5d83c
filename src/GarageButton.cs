/*
 * Writes the fixed price into its label at start and lets callers show or hide that label.
 */
using UnityEngine;

public class GarageButton : Touchable
{
	public TextMesh priceText;
	public int price;

	// Use this for initialization
	void Start ()
	{
		priceText.text = price.ToString ();
	}

	public void ShowPrice(bool value){
		priceText.gameObject.SetActive (value);
	}
}
