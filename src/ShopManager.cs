/*
 * Keeps the soft and hard balances as PlayerPrefs ints, does debits as negative credits, and looks
 * up store prices. Buy hands the item's bundleID to the store. On a paid result it credits both
 * currencies and the VIP points, opens the case window for a case, and raises the shop's purchase
 * event. A failed payment shows a popup and changes no balance.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>The player's soft and hard currency (kept in PlayerPrefs) and the store's products and purchases.</summary>
public class ShopManager : MonoBehaviour
{
    public enum CurrencyType
    {
        soft = 0,
        hard = 1
    }

    public static ShopManager instance;

    void Awake()
    {
        instance = this;
    }

    public decimal GetMoney(CurrencyType type)
    {
        // The key is the enum name followed by "Currency", for example softCurrency.
        return PlayerPrefs.GetInt(type + "Currency", 0);
    }

    public void CreditBalance(decimal amount, CurrencyType type)
    {
        PlayerPrefs.SetInt(type + "Currency", (int)(GetMoney(type) + amount));
    }

    public void DebitBalance(decimal amount, CurrencyType type)
    {
        CreditBalance(-amount, type);
    }

    public string GetPrice(string productId)
    {
        ProductMetadata meta = GetProductMeta(productId);
        return meta != null ? meta.localizedPriceString : string.Empty;
    }

    public ProductMetadata GetProductMeta(string productId)
    {
        return StoreStandIn.GetMetadata(productId);
    }

    public void Buy(ShopItemParameters item)
    {
        StoreStandIn.Purchase(item.bundleID, paid =>
        {
            if (!paid)
            {
                MenuController.instance.ShowFailedPurchase(Translations.Get("popupTitle_purchaseFailed"));
                return;
            }
            CreditBalance(item.GetSoft(), CurrencyType.soft);
            CreditBalance(item.GetHard(), CurrencyType.hard);
            PlayerPrefs.SetInt("vipPoints", PlayerPrefs.GetInt("vipPoints", 0) + item.vip_points_amount);
            // case_id counts from 1 here, while the case window takes an index counting from 0.
            if (item.case_id > 0)
                MenuController.instance.caseWindows.TryShowCaseWindows(item.case_id - 1);
            ShopControllerNew.ItemBought();
        });
    }
}
