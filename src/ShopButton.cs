/*
 * A touchable shop button that shows an item's price and buys the item when released. Refresh
 * picks one of three displays: a store price when bundleID is not "0", a free label for the
 * tutorial or an available free case, or otherwise a hard-currency cost with its icon. Touch down
 * shrinks the button and starts tracking the touch. Dragging adds up the distance moved and the
 * time spent. On release the scale is restored, and the purchase goes ahead only if the touch
 * counts as a tap.
 */
using UnityEngine;
using MIVEFEN.Ads;

public class ShopButton : Touchable
{
    public ShopItemController controller;
    public TextMesh priceText;
    [Header("Case")]
    public TextMesh ammout;
    public SpriteRenderer ammountIcon;

    /// <summary>
    /// A touch that moves more than 30 units in total, or drags for longer than 0.5 s, is ignored
    /// on release.
    /// </summary>
    float admissibleOffset = 30f;
    float admissibleTime = 0.5f;
    Vector3 lastPos;
    float offset;
    float timeDrag = 0;
    /// <summary>
    /// Set by Refresh in the paid-case branch and charged in OnTouchUp, so a paid case is charged
    /// the cost from the last Refresh.
    /// </summary>
    float hardCost = 0;

    public Vector3 originalScale;

    private void Awake()
    {
        originalScale = gameObject.transform.localScale;
    }

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        // Any bundleID other than "0" is priced and bought through the store. "0" goes to the case
        // branch.
        if(controller.parameters.bundleID != "0")
        {
            if (priceText != null)
            {
                priceText.gameObject.SetActive(true);
                priceText.text = ShopManager.instance.GetPrice(controller.parameters.bundleID);              
            }
            if (ammout)
            {
                ammout.gameObject.SetActive(false);
            }
            if (ammountIcon)
            {
                ammountIcon.gameObject.SetActive(false);
            }
        }
        else
        {
            // Shows the free label during the shop tutorial, or when the case is available and the
            // VIP level cap allows free boxes.
            if (ShopControllerNew.ShowTutorial() || (controller.parameters.IsAvailable() && (InGameTSVManager.instance.GetVipModeLevelCap().free_box)))
            {
                if (priceText != null)
                {
                    priceText.gameObject.SetActive(true);
                    priceText.text = LocalizationManager.GetText("free_new2");
                }
                if (ammout)
                {
                    ammout.gameObject.SetActive(false);
                }
                if (ammountIcon)
                {
                    ammountIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                if (priceText != null)
                {
                    priceText.gameObject.SetActive(false);
                }
                // Unlike the other branches, these fields are used without null checks, so a paid
                // case needs both of them assigned.
                ammout.gameObject.SetActive(true);
                ammountIcon.gameObject.SetActive(true);
                // case_id is read with 1 subtracted, so case 1 reads cost entry 0. The same offset
                // is used when opening the case window.
                hardCost = InGameTSVManager.instance.GetPrizeidCost(controller.parameters.case_id - 1);
                ammout.text = hardCost.ToString();
                ammountIcon.sprite = SpriteManager.instance.hardIcon;               
            }
        }
    }

    public override void OnTouchDown(Vector2 touchPos)
    {
        lastPos = touchPos;
        offset = 0;
        timeDrag = 0;
        // Shrinks to 90% of the scale saved in Awake over 0.2 s as press feedback.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", originalScale * 0.9f, "time", 0.2f));
    }

    public override void OnTouchDrag(Vector2 touchPos)
    {
        // Distance adds up along the path, so moving away and back again still counts toward the
        // limit.
        offset += Vector2.Distance(lastPos, touchPos);
        timeDrag += Time.deltaTime;
        lastPos = touchPos;
    }

    public override void OnTouchUp()
    {
        // Restores the pressed scale on every release, before any early return.
        iTween.ScaleTo(gameObject, originalScale, 0.2f);
        // Ignores the release while the owning controller reports that it is moving.
        if (controller.controller != null && controller.controller.IsMove())
        {
            return;
        }
        if (AdManager.blockUI || offset > admissibleOffset || timeDrag > admissibleTime)
        {
            return;
        }
        // When ShopManager or controller is missing and MenuController exists, a failure popup is
        // shown and the method stops.
        if (ShopManager.instance == null || controller == null)
        {
            if (MenuController.instance != null)
            {
                MenuController.instance.ShowFailedPurchase(Translations.Get("popupTitle_purchaseFailed"));
                return;
            }
        }
        if (controller.parameters.bundleID != "0")
        {
            ShopManager.instance.Buy(controller.parameters);
        }
        else
        {

            // Paid path: the case is not free, the player has enough hard currency and no tutorial
            // is running. It debits hardCost, opens the case window and records the purchase.
            if (!(controller.parameters.IsAvailable() && (InGameTSVManager.instance.GetVipModeLevelCap().free_box)) && (decimal)hardCost <= ShopManager.instance.GetMoney(ShopManager.CurrencyType.hard) && ShopControllerNew.ShowTutorial() == false)
            {
                ShopManager.instance.DebitBalance((decimal)hardCost, ShopManager.CurrencyType.hard);

                MenuController.instance.caseWindows.TryShowCaseWindows(controller.parameters.case_id - 1);

                if (controller.parameters.shop_bookmark == ShopItemTabs.casePack)
                {
                    AnalyticsManager.case_normal();
                    AnalyticsManager.buy(controller.parameters);
                }
                controller.parameters.Buy();


            }
            else if (controller.parameters.IsAvailable() && (InGameTSVManager.instance.GetVipModeLevelCap().free_box) || ShopControllerNew.ShowTutorial())
            {
                // Free path: the tutorial or a free-allowed case opens without charge. TakeForFree
                // is skipped during the tutorial, and Refresh then updates the label.
                if (ShopControllerNew.ShowTutorial()) AnalyticsManager.tut_case_open();
                else AnalyticsManager.case_normal();

                MenuController.instance.caseWindows.TryShowCaseWindows(controller.parameters.case_id - 1);



                if (ShopControllerNew.ShowTutorial() == false)
                    controller.parameters.TakeForFree();

                ShopControllerNew.FinishShopTutorial();

                Refresh();

                
            }
            else
            {
                // Remaining case: the case is not free and the player cannot afford it. The cost
                // is formatted into the message, and a rich-text quad appends the hard-currency
                // icon; for example, a cost of 50 is inserted as 50.
                if ((decimal)hardCost > ShopManager.instance.GetMoney(ShopManager.CurrencyType.hard))
                {
                    string message = string.Format(LocalizationManager.GetText("popupTitle_noCashUpgradeLeft"), hardCost) + "<quad material=1 size=50/>";
                    MenuController.instance.ShowOneButtonPopup(message, "OK", () => MenuController.instance.CloseOneButtonPopup());
                    MenuController.instance.popupOneButton.AddHardIconMaterial();
                }
            }
        }
    }
}
