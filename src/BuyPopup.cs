/*
 * A purchase prompt. ShowPopup fills the text and amount, stores both callbacks and shows the
 * popup. Buy and Cancel hide it first, then run the matching callback.
 */
using System;
using UnityEngine;

/// <summary>
/// Asks to confirm a purchase paid with an amount of one currency.
/// </summary>
public class BuyPopup : MoneyPopup
{
    public TextMesh text;

    public TextMesh amount;

    private Action onBuy;

    private Action onCancel;

    public void ShowPopup(string buyText, Action onBuy, Action onCancel, ShopManager.CurrencyType currencyType, int currencyAmount)
    {
        text.text = buyText;
        // N0 groups thousands with no decimals in the current culture, for example 12500 as
        // 12,500.
        amount.text = currencyAmount.ToString("N0");
        SetCurrency(currencyType);
        this.onBuy = onBuy;
        this.onCancel = onCancel;
        gameObject.SetActive(true);
    }

    public void Buy()
    {
        gameObject.SetActive(false);
        // Called without a null check, unlike onCancel, so ShowPopup must be given a buy action.
        onBuy();
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
        if (onCancel != null)
        {
            onCancel();
        }
    }
}
