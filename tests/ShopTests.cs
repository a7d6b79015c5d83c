/*
 * Drives the shop's Unity components without a scene, using xUnit tests. Setup builds the
 * singletons, menu popup and case windows every test relies on, and helpers assemble items,
 * buttons, shops and alerts by hand, wiring fields before the objects become active. Tests move
 * state forward through PlayerPrefs timestamps, StoreStandIn product registrations and Host.Step
 * or Host.Run. They then assert on label text, active flags and the hard-currency balance. Every
 * test calls Setup first, because the helpers read InGameTSVManager.instance and
 * ShopManager.instance.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Used to reach fields declared on OfferBox and PackPopupController themselves, which the
    /// tests set and read by reflection.
    /// </summary>
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
    MenuController menu;

    void Setup()
    {
        Host.Reset();
        new InGameTSVManager();
        Make<ShopManager>();
        Make<CarsData>();
        Make<SpriteManager>();
        menu = Make<MenuController>();
        // The popup's text and button labels are children of the popup, so the popup's active flag
        // is what tests check to see whether it was shown.
        var popup = menu.popupOneButton = Make<OneButtonPopupController>();
        popup.text = Make<TextMesh>(popup);
        popup.button = Make<TextMesh>(popup);
        popup.text.gameObject.AddComponent<MeshRenderer>();
        // The popup starts hidden, so a later activeSelf of true shows that code under test opened
        // it.
        popup.gameObject.SetActive(false);
        menu.caseWindows = Make<CaseWindows>();
        // Three windows, which tests index as 0, 1 and 2 to see which case was opened.
        menu.caseWindows.windows = new[] { new GameObject(), new GameObject(), new GameObject() };
        // Turns the tutorial off for most tests; the tutorial test deletes the "shopTutorial" key
        // to make ShowTutorial true again.
        ShopControllerNew.FinishShopTutorial();
    }

    /// <summary>
    /// Adds the component to a fresh GameObject, parented under parent or left at the root when
    /// parent is null.
    /// </summary>
    static T Make<T>(Component parent = null) where T : Component => Child(parent).AddComponent<T>();

    /// <summary>
    /// The object is inactive when the component is added, so Unity defers the component's Awake
    /// and OnEnable until the caller wires fields and activates it.
    /// </summary>
    static T Off<T>() where T : Component
    {
        var go = new GameObject();
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static GameObject Child(Component parent)
    {
        var go = new GameObject();
        // Unity's bool conversion for Component treats null and destroyed objects as false, so
        // those fall back to the root.
        go.transform.parent = parent ? parent.transform : null;
        return go;
    }

    static ShopItemParameters Row(int index) => InGameTSVManager.instance.shopItems[index];

    static decimal Hard => ShopManager.instance.GetMoney(ShopManager.CurrencyType.hard);

    /// <summary>
    /// Adds 100 hard currency; the tutorial test then expects 50 after a paid case.
    /// </summary>
    static void Credit() => ShopManager.instance.CreditBalance(100, ShopManager.CurrencyType.hard);

    /// <summary>
    /// Five hidden slots are built under a single horizontal container. Init runs only for a
    /// non-null row, so Item(null) gives a blank template.
    /// </summary>
    static ShopItemController Item(ShopItemParameters row = null)
    {
        var item = Make<ShopItemController>();
        // oldPirce sits on a grandchild: a TextMesh under an extra child of the item.
        item.oldPirce = Make<TextMesh>(Child(item).transform).gameObject.AddComponent<LocalizedLabel>();
        item.timer = Make<TextMesh>(item).gameObject.AddComponent<LocalizedLabel>();
        item.oldPirce.localizationId = "shop_old_price";
        item.timer.localizationId = "shop_timer";
        item.best = Child(item);
        item.most = Child(item);
        item.horizontalContainers = new[] { Make<HorizontalContainer>(item) };
        item.slots = new ShopItemSlot[5];
        for (int i = 0; i < 5; i++)
        {
            var slot = item.slots[i] = Make<ShopItemSlot>(item.horizontalContainers[0]);
            slot.icon = slot.gameObject.AddComponent<SpriteRenderer>();
            slot.amount = slot.gameObject.AddComponent<TextMesh>();
            slot.caseSprites = new Sprite[3];
            slot.gameObject.SetActive(false);
        }
        // Test one expects slots spread from x = -2 to x = 2 after Init and one Host.Step.
        if (row != null)
            item.Init(row);
        return item;
    }

    /// <summary>
    /// The controller is active only when a row is given, so Button(null).controller stays an
    /// inactive template.
    /// </summary>
    static ShopButton Button(ShopItemParameters row)
    {
        var button = Off<ShopButton>();
        button.controller = Item(row);
        button.transform.parent = button.controller.transform;
        button.priceText = Make<TextMesh>(button);
        button.ammout = Make<TextMesh>(button);
        button.ammountIcon = Make<SpriteRenderer>(button);
        button.controller.gameObject.SetActive(row != null);
        // The button is activated last, so its enable-time code sees priceText, ammout and
        // ammountIcon already set.
        button.gameObject.SetActive(true);
        return button;
    }

    /// <summary>
    /// The itemPrefab and an empty content are set while the shop is inactive. Activation then
    /// fills content, which the timer test counts as eight children.
    /// </summary>
    static ShopControllerNew Shop()
    {
        var shop = Off<ShopControllerNew>();
        shop.itemPrefab = Button(null).controller;
        shop.content = new GameObject().transform;
        shop.gameObject.SetActive(true);
        return shop;
    }

    static void Expire(string key, double hoursAgo)
    {
        // Stores local time minus hoursAgo as a tick string; for example 49 writes a time 49 hours
        // back.
        PlayerPrefs.SetString(key, DateTime.Now.AddHours(-hoursAgo).Ticks.ToString());
    }

    [Fact]
    public void ItemInitFillsSlotsInOrderAndBadge()
    {
        Setup();
        var item = Item(Row(3));
        Host.Step();

        // The expected amounts are read from the five slots in order; the fourth slot is expected
        // to be empty.
        Assert.Equal(new[] { "Coupe", "5000", "50", "", "50" }, Array.ConvertAll(item.slots, s => s.amount.text));
        Assert.True(item.best.activeSelf && !item.most.activeSelf && Row(3).displayed);
        Assert.Equal(-2f, item.slots[0].transform.localPosition.x, 3);
        Assert.Equal(2f, item.slots[4].transform.localPosition.x, 3);
    }

    [Fact]
    public void OldPriceWithAndWithoutCents()
    {
        Setup();
        // Builds a new item on each call, so each read reflects the product registered at that
        // moment.
        Func<string> old = () => Item(Row(3)).oldPirce.localizationParams[0];
        Assert.Equal("20 USD", old());
        // The expected strings keep the registered currency symbol, with cents for USD and none
        // for JPY.
        StoreStandIn.RegisterProduct("special_1", new ProductMetadata("$9.99", "USD", 9.99m));
        Assert.Equal("$11.99", old());
        StoreStandIn.RegisterProduct("special_1", new ProductMetadata("¥1,200", "JPY", 1200m));
        Assert.Equal("¥1560", old());
    }

    [Fact]
    public void ItemUpdateTimersAndExpiredPack()
    {
        Setup();
        var pack = Item(Row(3));
        var freeCase = Item(Row(0));
        Host.Step();
        Assert.Equal("47", pack.timer.localizationParams[0]);
        Assert.False(freeCase.timer.gameObject.activeSelf);

        // TakeForFree starts the free-case wait, so after a Step the timer appears with minutes
        // and seconds.
        Row(0).TakeForFree();
        Host.Step();
        Assert.True(freeCase.timer.gameObject.activeSelf);
        Assert.Equal(new[] { "03", "59" }, freeCase.timer.localizationParams[..2]);

        var shop = Shop();
        Assert.Equal(8, shop.content.childCount);

        // Backdating the pack start by 49 hours removes one row on the next Step, so the count
        // goes from 8 to 7.
        Expire("packStart_special_1", 49);
        Host.Step();
        Assert.Equal(7, shop.content.childCount);
        shop.gameObject.SetActive(false);
    }

    [Fact]
    public void UnpaidStorePurchaseGrantsNothingPaidGrantsVipAndCase()
    {
        Setup();
        StoreStandIn.RegisterProduct("hard_1", new ProductMetadata("$0.99", "USD", 0.99m));
        // Only special_1 is marked paid; hard_1 is registered but unpaid, so the first purchase is
        // expected to fail.
        StoreStandIn.SetPaid("special_1");
        var button = Button(Row(6));
        Assert.Equal("$0.99", button.priceText.text);

        button.OnTouchUp();
        Host.Step();
        Assert.Equal(0m, Hard);
        Assert.Equal(Translations.Get("popupTitle_purchaseFailed"), menu.popupOneButton.text.text);

        button = Button(Row(3));
        button.OnTouchUp();
        // Touched twice before a single Step; the test expects the VIP race bonus of 1.25 and
        // window 0 to be open.
        button.OnTouchUp();
        Host.Step();
        Assert.Equal(1.25f, InGameTSVManager.instance.GetVipModeLevelCap().GetBonusRace());
        Assert.True(menu.caseWindows.windows[0].activeSelf);
    }

    [Fact]
    public void PaidCaseDebitsItsCostThenAsksForCash()
    {
        Setup();
        Credit();
        var button = Button(Row(1));
        // The expected debit comes from the table entry for id 1 and must match the amount label.
        var cost = (decimal)InGameTSVManager.instance.GetPrizeidCost(1);
        Assert.Equal(cost.ToString(), button.ammout.text);

        button.OnTouchUp();
        Assert.Equal(100m - cost, Hard);
        Assert.True(menu.caseWindows.windows[1].activeSelf);

        // Draining the balance to zero makes the next touch fail: the balance stays 0 and the
        // one-button popup opens.
        ShopManager.instance.DebitBalance(Hard, ShopManager.CurrencyType.hard);
        button.OnTouchUp();
        Assert.Equal(0m, Hard);
        Assert.True(menu.popupOneButton.gameObject.activeSelf);
    }

    [Fact]
    public void TutorialCaseFreeThenPaidCaseNeedsGemsThenFreeCaseOnce()
    {
        Setup();
        PlayerPrefs.DeleteKey("shopTutorial");
        var shop = Shop();
        // Finds the ShopButton under the i-th row of the shop's content.
        Func<int, ShopButton> button = i => shop.content.GetChild(i).GetComponentInChildren<ShopButton>();
        Assert.True(ShopControllerNew.ShowTutorial());
        Assert.Equal("FREE", button(1).priceText.text);
        // The tutorial case opens window 2 and ends the tutorial.
        button(2).OnTouchUp();
        Assert.True(menu.caseWindows.windows[2].activeSelf);
        Assert.False(ShopControllerNew.ShowTutorial());

        button(1).OnTouchUp();
        Assert.True(menu.popupOneButton.gameObject.activeSelf);
        Credit();
        // With 100 credited, the paid case leaves 50.
        button(1).OnTouchUp();
        Assert.Equal(50m, Hard);

        Assert.Equal("FREE", button(0).priceText.text);
        // The free case charges nothing and moves availability about four hours ahead.
        button(0).OnTouchUp();
        Assert.Equal(50m, Hard);
        Assert.True(menu.caseWindows.windows[0].activeSelf);
        Assert.InRange((Row(0).SinceWhenAvailable() - DateTime.Now).TotalHours, 3.9, 4);

        // A touch during the wait charges 20, taking the balance from 50 to 30.
        button(0).OnTouchUp();
        Assert.Equal(30m, Hard);
        Expire("caseFree_1", 0.1);
        Host.Step();
        Assert.True(button(0).priceText.gameObject.activeSelf);
        shop.gameObject.SetActive(false);
    }

    [Fact]
    public void AlertIconFreeCaseSpecialPackBobbing()
    {
        Setup();
        var caseAlert = Alert(true);
        var specialAlert = Alert(false);
        Assert.True(caseAlert.icon.activeSelf && specialAlert.icon.activeSelf);
        Host.Run(0.2f);
        Assert.InRange(caseAlert.icon.transform.position.y, 0.5f, 2.2f);

        Row(0).TakeForFree();
        Assert.False(caseAlert.icon.activeSelf);
        Expire("caseFree_1", 0.1);
        // Both the stored key and avalibleDate are set into the past, so the icon returns on the
        // next Step.
        caseAlert.avalibleDate = DateTime.Now.AddSeconds(-1);
        Host.Step();
        Assert.True(caseAlert.icon.activeSelf);

        Row(3).displayed = true;
        // Marking the pack displayed and buying it hides the special alert.
        Row(3).Buy();
        Assert.False(specialAlert.icon.activeSelf);
        caseAlert.gameObject.SetActive(false);
        specialAlert.gameObject.SetActive(false);
    }

    static ShopAlertIcon Alert(bool caseBox)
    {
        var alert = Off<ShopAlertIcon>();
        alert.icon = Child(alert);
        alert.caseBox = caseBox;
        // The two flags are always opposite, so each icon watches only one source.
        alert.special = !caseBox;
        alert.gameObject.SetActive(true);
        return alert;
    }

    [Fact]
    public void OfferBoxOnlyWhileSpecialOffers()
    {
        Setup();
        var box = Off<OfferBox>();
        var container = new GameObject();
        // _Container is set before activation, so the box's enable-time check shows or hides it.
        typeof(OfferBox).GetField("_Container", Private).SetValue(box, container);
        box.gameObject.SetActive(true);
        Assert.True(container.activeSelf);

        Expire("packStart_special_1", 49);
        // Toggling enabled runs OnEnable again, so the box re-checks offers after the pack has
        // been backdated.
        box.enabled = false;
        box.enabled = true;
        Assert.False(container.activeSelf);
    }

    [Fact]
    public void PackPopupContentsBuyAndBack()
    {
        Setup();
        var pack = Make<StarterPack>();
        StarterPack.CurrentPack = new StarterPackData { IAPID = "starter", CarOrder = 2, CashAmount = 5000, HardAmount = 40, NoAds = 1, NearMissBonus = 1 };
        StoreStandIn.RegisterProduct(PackPopupController.StorePrefix + "starter", new ProductMetadata("$4.99", "USD", 4.99m));
        var popup = Off<PackPopupController>();
        // Each private non-Action field is filled: GameObjects get a new object, the StarterPack
        // field gets pack, and any other field gets a component of its type on a new object.
        foreach (FieldInfo f in typeof(PackPopupController).GetFields(Private))
            if (f.FieldType != typeof(Action))
                f.SetValue(popup, f.FieldType == typeof(GameObject) ? new GameObject() : f.FieldType == typeof(StarterPack) ? pack : Child(null).AddComponent(f.FieldType));
        Func<string, object> get = n => typeof(PackPopupController).GetField(n, Private).GetValue(popup);
        Action back = () => { };
        // Stores a known back action, so the test can check that Show replaces it and the popup
        // click restores it.
        menu.backAction = back;

        popup.Show();
        Assert.Equal(new[] { "$4.99", "5000", "40" }, Array.ConvertAll(new[] { "_Price", "_CashAmount", "_CashAmountHard" }, n => ((TextMesh)get(n)).text));
        Assert.Equal(new[] { false, true, false, true }, Array.ConvertAll(new[] { "_ExtraLife", "_NoAds", "_DoubleCash", "_NearMiss" }, n => ((GameObject)get(n)).activeSelf));
        Assert.NotSame(back, menu.backAction);

        popup.Buy();
        Host.Step();
        Assert.True(menu.popupOneButton.gameObject.activeSelf);
        // The click restores the saved back action; the balance stays 0.
        menu.OneButtonPopupClick();
        Assert.Same(back, menu.backAction);
        Assert.Equal(0m, Hard);

        // With no current pack, Buy is expected to close the popup.
        StarterPack.CurrentPack = null;
        popup.Show();
        popup.Buy();
        Assert.False(popup.gameObject.activeSelf);
    }
}
