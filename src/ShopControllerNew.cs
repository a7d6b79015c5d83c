/*
 * Builds the shop screen from the shop table, placing each offered item side by side along x
 * inside content, and rebuilds it whenever the screen is enabled. Purchases anywhere report
 * through ItemBought, which raises the static buyItem event. While the screen is enabled it
 * listens to that event and refreshes every ShopButton under content. The shop tutorial lives in
 * one PlayerPrefs key that moves from 0 to 1 to 2, and the static queries tell menus whether any
 * timed pack is on sale or not yet displayed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The shop screen: lays out the shop table's items and keeps the shop tutorial and offer state.</summary>
public class ShopControllerNew : MonoBehaviour
{
    const string TutorialKey = "shopTutorial";

    public static event Action buyItem;

    public ShopItemController itemPrefab;
    public Transform content;

    /// <summary>
    /// Items built by the last Refresh, kept so that the next Refresh can destroy them first.
    /// </summary>
    readonly List<ShopItemController> items = new List<ShopItemController>();
    Vector3 lastContentPos;
    /// <summary>
    /// Set in each LateUpdate to whether content's local position changed since the frame before,
    /// as it does while the list scrolls.
    /// </summary>
    bool moving;

    public static bool SpecialOffersAvailable()
    {
        // IsAvailable may start a pack's offer clock the first time it is asked.
        return InGameTSVManager.instance.shopItems.Exists(i => i.pack_duration > 0 && i.IsAvailable());
    }

    public static bool IsNewSpecialPack()
    {
        return InGameTSVManager.instance.shopItems.Exists(i => i.pack_duration > 0 && i.IsAvailable() && !i.displayed);
    }

    /// <summary>The tutorial starts when the shop first shows its items (0 = not yet, 1 = running, 2 = done).</summary>
    public static void InitItem()
    {
        // Only moves the key from 0 to 1, so a running or finished tutorial is never restarted.
        if (PlayerPrefs.GetInt(TutorialKey, 0) == 0)
        {
            PlayerPrefs.SetInt(TutorialKey, 1);
        }
    }

    public static bool ShowTutorial()
    {
        return PlayerPrefs.GetInt(TutorialKey, 0) == 1;
    }

    public static void FinishShopTutorial()
    {
        PlayerPrefs.SetInt(TutorialKey, 2);
        ItemBought();
    }

    public static void ItemBought()
    {
        if (buyItem != null)
        {
            buyItem();
        }
    }

    void OnEnable()
    {
        buyItem += RefreshButtons;
        // Subscribing here and unsubscribing in OnDisable means only a shown shop refreshes its
        // buttons after a purchase.
        Refresh(null);
    }

    void OnDisable()
    {
        buyItem -= RefreshButtons;
    }

    void RefreshButtons()
    {
        foreach (ShopButton button in content.GetComponentsInChildren<ShopButton>())
        {
            button.Refresh();
        }
    }

    void LateUpdate()
    {
        moving = content.localPosition != lastContentPos;
        lastContentPos = content.localPosition;
    }

    public bool IsMove()
    {
        return moving;
    }

    public void Refresh(object arg)
    {
        foreach (ShopItemController item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();

        float x = 0f;
        foreach (ShopItemParameters parameters in InGameTSVManager.instance.shopItems)
        {
            // Timed packs whose offer has ended are skipped; items with no pack_duration always
            // show.
            if (parameters.pack_duration > 0 && !parameters.IsAvailable())
            {
                continue;
            }
            ShopItemController item = Instantiate(itemPrefab);
            item.transform.parent = content;
            item.transform.localPosition = new Vector3(x, 0f, 0f);
            // Each item starts where the previous one ended: with widths 4 and 6, items sit at x
            // 0, 4 and 10.
            x += item.sizeBox.x;
            item.controller = this;
            item.Init(parameters);
            item.gameObject.SetActive(true);
            items.Add(item);
        }
        // Syncs the stored position so the next LateUpdate reports movement only if content moves
        // after this.
        lastContentPos = content.localPosition;
    }
}
