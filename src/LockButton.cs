/*
 * SetAvailable stores availability, writes the price label and shows the lock overlay objects only
 * while the button is unavailable.
 */
using UnityEngine;

public class LockButton : Touchable
{
	public GameObject[] lockedObject;
	public TextMesh priceText;
	public int price;
	protected bool available;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	public virtual void SetAvailable(bool value)
	{
		priceText.text = price.ToString ();
		available = value;
		for (int i = 0; i < lockedObject.Length; i++) {
			lockedObject[i].SetActive (!value);
		}
	}

}
