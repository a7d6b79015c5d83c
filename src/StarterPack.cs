/*
 * Offers the starter pack until it is bought, using a PlayerPrefs flag read on Awake into the
 * static CurrentPack. TryBuying buys the product named by the store prefix plus IAPID. On payment
 * it credits cash and hard currency, and sets a doubled-money flag whose key depends on NoAds. It
 * then clears CurrentPack so the offer disappears.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>The starter pack on offer and its purchase through the store.</summary>
public class StarterPack : MonoBehaviour
{
    public static StarterPackData CurrentPack;

    public StarterPackData pack;

    void Awake()
    {
        CurrentPack = PlayerPrefs.GetInt("starterPackBought", 0) == 0 ? pack : null;
    }

    public void TryBuying()
    {
        StarterPackData bought = CurrentPack;
        if (bought == null)
            return;
        StoreStandIn.Purchase(PackPopupController.StorePrefix + bought.IAPID, paid =>
        {
            if (!paid)
            {
                MenuController.instance.ShowFailedPurchase(Translations.Get("popupTitle_purchaseFailed"));
                return;
            }
            ShopManager.instance.CreditBalance(bought.CashAmount, ShopManager.CurrencyType.soft);
            ShopManager.instance.CreditBalance(bought.HardAmount, ShopManager.CurrencyType.hard);
            if (bought.DoubleCash != 0)
            {
                PlayerPrefs.SetInt(bought.NoAds != 0 ? "doubleMoneyNoAds" : "doubleMoney", 1);
            }
            PlayerPrefs.SetInt("starterPackBought", 1);
            CurrentPack = null;
        });
    }
}
