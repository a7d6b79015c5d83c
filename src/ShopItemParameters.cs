/*
 * Holds one shop table row, filled by matching each column name to the public field of the same
 * name. It decides from times kept in PlayerPrefs as tick strings whether the row is on offer. A
 * free case keeps, per case_id, when it next becomes free, and TakeForFree pushes that time
 * free_hours ahead. A timed pack keeps, per bundleID, when the offer was first checked, and
 * InitPack adds pack_duration hours to it. Buy and TakeForFree both end by raising the shop's
 * purchase event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>One row of the shop table (an item, case or pack), with its times kept in PlayerPrefs.</summary>
public class ShopItemParameters
{
    public string bundleID;
    public string title_translation;
    public ShopItemTabs shop_bookmark;
    public int car_model_id;
    public int case_id;
    public int vip_points_amount;
    public int soft_amount;
    public int hard_amount;
    public int label;
    public float old_price;
    public int pack_duration;
    public int free_hours;
    public bool timerAvailable;
    public Sprite sprite_soft;
    public Sprite sprite_hard;
    public bool displayed;

    public ShopItemParameters(Dictionary<string, string> row)
    {
        foreach (KeyValuePair<string, string> cell in row)
        {
            var field = typeof(ShopItemParameters).GetField(cell.Key);
            // Enum columns are parsed by member name; other columns convert with the invariant
            // culture, so 1.99 reads the same under any locale.
            field.SetValue(this, field.FieldType.IsEnum
                ? Enum.Parse(field.FieldType, cell.Value)
                : Convert.ChangeType(cell.Value, field.FieldType, CultureInfo.InvariantCulture));
        }
    }

    public int GetSoft()
    {
        return soft_amount;
    }

    public int GetHard()
    {
        return hard_amount;
    }

    /// <summary>A case: free to take now; a timed pack: still on sale; anything else: always.</summary>
    public bool IsAvailable()
    {
        if (bundleID == "0")
        {
            // A row with bundleID "0" is a free case: with free_hours 0 it is never offered.
            return free_hours > 0 && CaseTimer();
        }
        // For example, with pack_duration 24 and a first check at noon, the pack stays on sale
        // until noon the next day.
        return pack_duration == 0 || DateTime.Now < InitPack();
    }

    public bool CaseTimer()
    {
        return SinceWhenAvailable() <= DateTime.Now;
    }

    /// <summary>Starts the pack's time on its first offer and returns when the offer ends.</summary>
    public DateTime InitPack()
    {
        string key = "packStart_" + bundleID;
        if (!PlayerPrefs.HasKey(key))
        {
            SaveTime(key, DateTime.Now);
        }
        return LoadTime(key).AddHours(pack_duration);
    }

    public DateTime SinceWhenAvailable()
    {
        string key = "caseFree_" + case_id;
        // A case never taken is free at once, because MinValue lies before any current time.
        return PlayerPrefs.HasKey(key) ? LoadTime(key) : DateTime.MinValue;
    }

    public void Buy()
    {
        ShopControllerNew.ItemBought();
    }

    public void TakeForFree()
    {
        SaveTime("caseFree_" + case_id, DateTime.Now.AddHours(free_hours));
        ShopControllerNew.ItemBought();
    }

    static DateTime LoadTime(string key)
    {
        // Reads back the tick count that SaveTime wrote under the same key.
        return new DateTime(long.Parse(PlayerPrefs.GetString(key)));
    }

    static void SaveTime(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.Ticks.ToString());
    }
}
