using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The map-select screen: an open map starts its race, a locked one is bought with soft currency.
/// </summary>
public class SceneSelectController : MonoBehaviour
{
    public SceneButton[] buttons;

    /// <summary>
    /// Race scene of each map, by Global.SceneType.
    /// </summary>
    public string[] sceneNames;

    /// <summary>
    /// Free maps and bought ones are open.
    /// </summary>
    private void OnEnable()
    {
        foreach (SceneButton button in buttons)
        {
            button.SetAvailable(button.price == 0 || PlayerPrefs.GetInt("scene_" + button.sceneType, 0) == 1);
        }
    }

    public void SelectScene(SceneButton button)
    {
        Global.sceneType = button.sceneType;
        SceneManager.LoadScene(sceneNames[(int)button.sceneType]);
    }

    /// <summary>
    /// Short of the price, the player is told how much soft currency is missing.
    /// </summary>
    public void BuyScene(SceneButton button)
    {
        int missing = button.price - (int)ShopManager.instance.GetMoney(ShopManager.CurrencyType.soft);
        if (missing > 0)
        {
            PopupsController.instance.ShowBuyCurrencyPopup(ShopManager.CurrencyType.soft, missing);
            return;
        }
        PopupsController.instance.ShowBuyPopup(Translations.Get("popupTitle_buyScene"), () =>
        {
            ShopManager.instance.DebitBalance(button.price, ShopManager.CurrencyType.soft);
            PlayerPrefs.SetInt("scene_" + button.sceneType, 1);
            button.SetAvailable(true);
            MenuController.instance.UpdateMoney();
        }, null, ShopManager.CurrencyType.soft, button.price);
    }
}
