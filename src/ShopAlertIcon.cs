/*
 * Shows a bobbing alert icon for a shop entry. Refresh hides the icon, then shows it in two cases.
 * The first is a case box whose free time has passed, when the VIP cap allows free boxes. The
 * second is a special entry when a new special pack exists. Refresh runs on enable, on each
 * buyItem event, and from Update once the stored time passes while the icon is hidden.
 */
using System;
using UnityEngine;

public class ShopAlertIcon : MonoBehaviour
{
    public GameObject icon;
    public DateTime? avalibleDate;

    public bool caseBox = false;
    public bool special = false;

    float minY;
    float maxY;

    private void Awake()
    {
        // The bob range is 2.2 units on either side of the icon's world y at Awake.
        minY = icon.transform.position.y - 2.2f;
        maxY = icon.transform.position.y + 2.2f;
    }

    private void OnEnable()
    {
        ShopControllerNew.buyItem += Refresh;

        Refresh();
    }

    private void OnDisable()
    {
        ShopControllerNew.buyItem -= Refresh;
    }

    private void Update()
    {
        if (avalibleDate != null)
        {
            // Rechecks once the free-case time has passed while the icon is hidden.
            if (avalibleDate < DateTime.Now && !icon.activeSelf)
            {
                Refresh();
            }
        }

        // Taking the absolute value of sin(5t) sends the icon from min to max and back once every
        // π/5 s, about 0.63 s.
        float sine = Mathf.Sin(Time.time * 5);
        float desiredY = Mathf.Lerp(minY, maxY, Mathf.Abs(sine));
        icon.transform.position = new Vector3(icon.transform.position.x, desiredY, icon.transform.position.z);
    }

    public void Refresh()
    {
        icon.SetActive(false);

        if (caseBox)
        {
            ShopItemParameters freeCaseParams = InGameTSVManager.instance.GetFreeCase();
            avalibleDate = freeCaseParams.SinceWhenAvailable();
            icon.SetActive(avalibleDate < DateTime.Now && InGameTSVManager.instance.GetVipModeLevelCap().free_box);
        }

        if (special)
        {
            // This check runs only when the case check left the icon hidden, so either condition
            // alone is enough to show it.
            if (icon.transform.gameObject.activeSelf == false)
            {
                icon.SetActive(ShopControllerNew.IsNewSpecialPack());
            }
        }
    }
}
