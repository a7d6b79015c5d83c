using UnityEngine;

/// <summary>
/// Tells the player how much more of a currency is needed.
/// </summary>
public class BuyCurrencyPopup : MoneyPopup
{
    public TextMesh amount;

    public void Show(ShopManager.CurrencyType currencyType, int currencyAmount)
    {
        amount.text = currencyAmount.ToString("N0");
        SetCurrency(currencyType);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
