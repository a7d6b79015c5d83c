using System;
using UnityEngine;

/// <summary>
/// The main menu: opens its screens, holds the Back-button handler, drives the one-button popup and shows the money.
/// </summary>
public class MenuController : MonoBehaviour
{
    public static MenuController instance;

    public Action backAction;

    public event Action RefreshEvent;

    public CaseWindows caseWindows;

    public OneButtonPopupController popupOneButton;

    public GameObject modeSelect;

    public GameObject freeRide;

    public GameObject sceneSelect;

    public GameObject stageSelect;

    public GameObject garage;

    public GameObject language;

    public TextMesh softMoney;

    public TextMesh hardMoney;

    private Action popupAction;

    private Action popupBackAction;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && backAction != null)
        {
            Back();
        }
    }

    /// <summary>
    /// The Back button (and the device's Escape key).
    /// </summary>
    public void Back()
    {
        if (backAction != null)
        {
            backAction();
        }
    }

    /// <summary>
    /// The popup's button and Back both run onButton; the Back handler from before the popup is kept for CloseOneButtonPopup.
    /// </summary>
    public void ShowOneButtonPopup(string message, string buttonText, Action onButton)
    {
        if (!popupOneButton.gameObject.activeSelf)
        {
            popupBackAction = backAction;
        }
        popupOneButton.text.text = message;
        popupOneButton.button.text = buttonText;
        popupAction = onButton;
        backAction = onButton;
        popupOneButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// The one-button popup's button.
    /// </summary>
    public void OneButtonPopupClick()
    {
        popupAction();
    }

    public void CloseOneButtonPopup()
    {
        popupOneButton.gameObject.SetActive(false);
        backAction = popupBackAction;
    }

    public void ShowFailedPurchase(string message)
    {
        ShowOneButtonPopup(message, Translations.Get("button_ok"), CloseOneButtonPopup);
    }

    public void UpdateMoney()
    {
        softMoney.text = ShopManager.instance.GetMoney(ShopManager.CurrencyType.soft).ToString("N0");
        hardMoney.text = ShopManager.instance.GetMoney(ShopManager.CurrencyType.hard).ToString("N0");
    }

    public void OpenGarageFromStageSelect()
    {
        Open(garage, stageSelect);
    }

    /// <summary>
    /// The list lies over the options pane; closing it tells the listening panes to relabel.
    /// </summary>
    public void OpenLanguage()
    {
        Open(language, null);
        Action close = backAction;
        backAction = () =>
        {
            close();
            if (RefreshEvent != null)
            {
                RefreshEvent();
            }
        };
    }

    public void OpenFreeRide()
    {
        Global.isStoryMode = false;
        Open(freeRide, modeSelect);
    }

    public void OpenSceneSelect()
    {
        Global.isStoryMode = false;
        Open(sceneSelect, modeSelect);
    }

    /// <summary>
    /// Story mode: a story race is no daily race.
    /// </summary>
    public void OpenStageSelect()
    {
        Global.isStoryMode = true;
        Global.playModeType = Global.PlayModeType.free_mode;
        Open(stageSelect, modeSelect);
    }

    /// <summary>
    /// Shows screen in place of from; Back goes the other way and gives the earlier Back handler back.
    /// </summary>
    private void Open(GameObject screen, GameObject from)
    {
        Action previous = backAction;
        if (from)
        {
            from.SetActive(false);
        }
        screen.SetActive(true);
        backAction = () =>
        {
            screen.SetActive(false);
            if (from)
            {
                from.SetActive(true);
            }
            backAction = previous;
        };
    }

    /// <summary>
    /// String-table key of an objective type's name (title: the form shown as a heading).
    /// </summary>
    public static string GetNameModeObjective(int objectiveType, bool title)
    {
        return "objective_" + objectiveType + (title ? "_title" : "");
    }

    public static string GetVipModeTranslation()
    {
        return "vip_mode_time";
    }

    public static string GetBonusDescriptModeObjective(int objectiveType)
    {
        return "bonus_objective_" + objectiveType;
    }
}
