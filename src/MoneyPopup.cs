/*
 * Shows only the currency object whose index equals the given CurrencyType's numeric value.
 */
using UnityEngine;

public class MoneyPopup : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _Currencies;

	protected void SetCurrency(ShopManager.CurrencyType type)
	{
		for (int i = 0; i < _Currencies.Length; i++)
		{
			_Currencies[i].SetActive(i == (int)type);
		}
	}
}
