/*
 * Builds a purchase popup for the current starter pack and sends the menu's back action to it.
 * OnEnable reads StarterPack.CurrentPack on each activation. It fills in the store price, car
 * sprite, life count, cash and hard-currency amounts, and turns the bonus badges on or off.
 * SetBonuses can later set the badges directly. Show saves the menu's back action before replacing
 * it with Hide, and Hide puts the saved value back. Buy passes the purchase to the serialized
 * StarterPack and then closes the popup.
 */
using UnityEngine;

public class PackPopupController : MonoBehaviour
{
    [SerializeField]
    StarterPack _StarterPack;
    [SerializeField]
    SpriteRenderer _CarIcon;
    [SerializeField]
    TextMesh _LifeAmount;
    [SerializeField]
    TextMesh _CashAmount, _CashAmountHard, _Price;
    [SerializeField]
    GameObject _ExtraLife, _NoAds, _DoubleCash, _WrongWay, _NearMiss, _Speeding;

    /// <summary>
    /// Filled by Show and written back to the menu by Hide, so closing the popup returns back
    /// handling to what was active before. If Hide runs without an earlier Show, it writes this
    /// field's unset value instead.
    /// </summary>
    System.Action previousBackAction;

    /// <summary>The store's product ID of a pack is this prefix plus the pack's IAPID.</summary>
    public const string StorePrefix = "com.syrivex.and.best_moto_race.iap.";

    void OnEnable()
    {
        if (StarterPack.CurrentPack != null)
        {
            string id = StorePrefix + StarterPack.CurrentPack.IAPID;
            _Price.text = ShopManager.instance.GetPrice(id);

            // CarOrder is used directly as an index into the cars list, so it must be within that
            // list's range.
            _CarIcon.sprite = CarsData.instance.cars[StarterPack.CurrentPack.CarOrder].carSprite;

            _LifeAmount.text = StarterPack.CurrentPack.ExtraLife.ToString();
            // The count text is always written, but the badge shows only for a positive count.
            _ExtraLife.SetActive(StarterPack.CurrentPack.ExtraLife > 0);

            _CashAmount.text = StarterPack.CurrentPack.CashAmount.ToString();
            _CashAmountHard.text = StarterPack.CurrentPack.HardAmount.ToString();

            // NoAds and DoubleCash are numeric flags: any nonzero value shows the badge.
            _NoAds.SetActive(StarterPack.CurrentPack.NoAds != 0);
            _DoubleCash.SetActive(StarterPack.CurrentPack.DoubleCash != 0);

            _Speeding.SetActive(StarterPack.CurrentPack.SpeedingBonus > 0);
            _NearMiss.SetActive(StarterPack.CurrentPack.NearMissBonus > 0);
        }
    }

    void Update()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        previousBackAction = MenuController.instance.backAction;
        MenuController.instance.backAction = Hide;
    }

    public void SetBonuses(int livesAmount, bool noAds, bool doubleCash, bool wrongWay, bool nearMiss, bool speeding)
    {
        _LifeAmount.text = livesAmount.ToString();
        _ExtraLife.SetActive(livesAmount > 0);
        _NoAds.SetActive(noAds);
        _DoubleCash.SetActive(doubleCash);
        _WrongWay.SetActive(wrongWay);
        _NearMiss.SetActive(nearMiss);
        _Speeding.SetActive(speeding);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        MenuController.instance.backAction = previousBackAction;
    }

    public void Buy()
    {
        _StarterPack.TryBuying();
        Hide();
    }

}
