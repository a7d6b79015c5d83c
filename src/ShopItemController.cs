/*
 * Shows one shop offer: Init fills the reward slots, badges and a crossed-out old price from a
 * ShopItemParameters, then schedules a layout refresh. After Init, Update re-reads the same
 * parameters every frame. For timed packs it keeps the countdown current and asks the owning
 * controller to refresh once the offer is no longer available. For case packs it runs the case
 * countdown instead, and for any other offer it hides the old price and the timer. OnDrawGizmos
 * only draws the item's bounds in the scene view.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;

public class ShopItemController : MonoBehaviour
{
    public ShopControllerNew controller;

    public LocalizedLabel title;

    public LocalizedLabel oldPirce;

    public LocalizedLabel timer;

    public ShopItemSlot[] slots;

    [HideInInspector]
    public ShopItemParameters parameters;

    public Vector2 sizeBox;

    public GameObject best;

    public GameObject most;

    public HorizontalContainer[] horizontalContainers;

    public void Init(ShopItemParameters item)
    {
        parameters = item;

        if (title != null)
        {
            title.localizationId = item.title_translation;
            title.Refresh();
        }

        var index = 0;

        // Rewards fill the slots in a fixed order (car, soft, hard, case, VIP), each present
        // reward taking the next free slot, so slots needs as many entries as the item has
        // rewards.
        if (item.car_model_id != 0)
        {
            // The slot receives the car model id minus one.
            slots[index].InitCar(item.car_model_id - 1);
            index++;
        }

        if (item.GetSoft() > 0)
        {
            slots[index].InitSoft(item.GetSoft(), item.sprite_soft);
            index++;
        }

        if (item.GetHard() > 0)
        {
            slots[index].InitHard(item.GetHard(), item.sprite_hard);
            index++;
        }

        if (item.case_id > 0)
        {
            slots[index].InitCase(item.case_id);
            index++;
        }

        if (item.vip_points_amount > 0)
        {
            slots[index].InitVip(item.vip_points_amount);
            index++;
        }

        // A label of 1 shows the "most" badge and 2 the "best" badge; any other value hides both.
        if (most)
        {
            most.SetActive(parameters.label == 1);
        }

        if (best)
        {
            best.SetActive(parameters.label == 2);
        }


        if (oldPirce != null && parameters.old_price != 0 && parameters.pack_duration != 0 && parameters.shop_bookmark != ShopItemTabs.casePack)
        {
            oldPirce.gameObject.transform.parent.gameObject.SetActive(true);
            // Without store metadata the label falls back to old_price followed by " USD".
            var meta = ShopManager.instance.GetProductMeta(parameters.bundleID);
            float price = parameters.old_price;
            string str = parameters.old_price + " USD";

            if (meta != null)
            {
                // The store price is truncated to whole units, raised by a truncated 30% and,
                // outside the listed currencies, given a .99 ending: 4.99 becomes 4, then 4 + 1 =
                // 5, then 5.99, while 480 JPY becomes 480 + 144 = 624.
                price = (int)meta.localizedPrice;
                price += (int)(price * 0.3f);

                string[] weird_no_cents_currency_codes = {
                    "CLP", "COP", "COU", "CRC", "CZK", "HUF", "INR", "IDR", "JPY",
                    "KZT", "LBP", "NGN", "PKR", "PHP", "RUB", "KRW", "TWD", "THB", "VND"
                };

                if (Array.IndexOf(weird_no_cents_currency_codes, meta.isoCurrencyCode) == -1)
                    price += 0.99f;

                // A number with separators (thousands and cents alike) inside the store string is
                // swapped, keeping the currency symbol and layout; a price string with no separator
                // is left unchanged.
                str = Regex.Replace(meta.localizedPriceString, @"\d+([.,]\d+)+", price.ToString());
            }

            oldPirce.localizationParams = new[] { str };
            oldPirce.Refresh();
        }

        if (timer != null)
        {
            timer.gameObject.SetActive(parameters.timerAvailable);
        }

        ShopControllerNew.InitItem();

        item.displayed = true;

        // Container refresh runs after a delay of one frame's duration, not within this call.
        Invoke("Refresh", Time.deltaTime);
    }

    public void Refresh()
    {
        foreach (var item in horizontalContainers)
        {
            item.Refresh();
        }
    }

    private void Update()
    {
        if (parameters.old_price != 0 && parameters.pack_duration != 0 && parameters.shop_bookmark != ShopItemTabs.casePack)
        {
            // This check runs every frame, so the controller is refreshed each frame for as long
            // as the pack stays unavailable.
            if (controller != null && !parameters.IsAvailable())
            {
                controller.Refresh(null);
            }

            if (parameters.timerAvailable)
            {
                // The countdown runs to the time InitPack returns.
                TimeSpan remainingTime = parameters.InitPack() - DateTime.Now;
                timer.gameObject.SetActive(true);
                timer.localizationParams = TimeSpanToStringArray(remainingTime);
                timer.Refresh();
            }
        }
        else if (parameters.shop_bookmark == ShopItemTabs.casePack)
        {
            if (oldPirce != null)
                oldPirce.gameObject.transform.parent.gameObject.SetActive(parameters.old_price != 0f);

            if (parameters.CaseTimer())
            {
                if (timer != null)
                {
                    // The case's time is up: its button shows it free again.
                    ShopButton button = timer.gameObject.activeSelf ? GetComponentInChildren<ShopButton>() : null;
                    if (button)
                        button.Refresh();
                    timer.gameObject.SetActive(false);
                }
            }
            else
            {
                try
                {
                    if (parameters.timerAvailable)
                    {
                        // The timer is hidden once the time until SinceWhenAvailable is no longer
                        // positive; any exception thrown while updating it is ignored.
                        var remainingTime = parameters.SinceWhenAvailable() - DateTime.Now;
                        timer.gameObject.SetActive(remainingTime.TotalSeconds > 0);
                        timer.localizationParams = TimeSpanToStringArray(remainingTime);
                        timer.Refresh();
                    }
                }
                catch
                {
                }
            }
        }
        else
        {
            if (oldPirce != null)
                oldPirce.gameObject.transform.parent.gameObject.SetActive(false);
            if (timer != null)
                timer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gives two-digit hours, minutes and seconds for the localized timer. Hours come from
    /// TotalHours, so they run past 24: 1 day 2 h 5 min 7 s gives "26", "05", "07".
    /// </summary>
    private string[] TimeSpanToStringArray(TimeSpan time)
    {
        var result_1 = time.TotalHours < 10
            ? "0" + (int)time.TotalHours
            : ((int)time.TotalHours).ToString();
        var result_2 = time.Minutes < 10 ? "0" + time.Minutes : time.Minutes.ToString();
        var result_3 = time.Seconds < 10 ? "0" + time.Seconds : time.Seconds.ToString();

        return new[] { result_1, result_2, result_3 };
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // The Vector2 size is drawn as a flat red box with zero depth, centered on the item.
        Gizmos.DrawWireCube(transform.position, sizeBox);
    }
}
