/*
 * Gives scene-wide access to two serialized popups. Awake stores the instance statically, and the
 * public methods pass their arguments on unchanged.
 */
using System;
using UnityEngine;

public class PopupsController : MonoBehaviour
{
	#region Singleton

	public static PopupsController instance;

	#endregion

	#region Private fields

	[SerializeField]
	BuyPopup buyPopup;
	[SerializeField]
	BuyCurrencyPopup buyCurrencyPopup;

	#endregion

	#region MonoBehaviour Callbacks

	void Awake()
	{
		// Each Awake overwrites this, so callers reach the controller that woke last; it is null
		// before any Awake.
		instance = this;
	}

	#endregion

	#region Public methods

	public void ShowBuyPopup(string buyText, Action OnBuy, Action OnCancel, ShopManager.CurrencyType currencyType, int currencyAmount)
	{
		buyPopup.ShowPopup(buyText, OnBuy, OnCancel, currencyType, currencyAmount);
	}
		
	public void ShowBuyCurrencyPopup(ShopManager.CurrencyType currencyType, int currencyAmount)
	{
		buyCurrencyPopup.Show(currencyType, currencyAmount);
	}

	#endregion
}
