/*
 * Handles the rating prompt's choices: each path clears Global.showRater, reports the choice to
 * StandardRater.Instance as a no, low or high action, and hides this window's game object.
 * RateAction picks the action from an index. RateHigh and RateLow also schedule a thanks popup by
 * name, after one second and half a second.
 */
using UnityEngine;
using MIVEFEN.Rater.Standard;

public class RaterWindow : MonoBehaviour, IRaterWindow
{
    public void RateAction(int i)
    {
        Global.showRater = false;
        // Indexes other than 0, 1 and 2 do nothing beyond clearing the flag.
        switch (i)
        {
            case 0:
                StandardRater.Instance.NoAction();
                gameObject.SetActive(false);
                break;
            case 1:
                StandardRater.Instance.LowAction();
                gameObject.SetActive(false);
                break;
            case 2:
                StandardRater.Instance.HighAction();
                gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    private void OnDisable()
    {
        Global.showRater = false;
    }

    void RateHigh()
    {
        Global.showRater = false;
        StandardRater.Instance.HighAction();
        gameObject.SetActive(false);
        Invoke("ShowThanks", 1f);
    }

    void RateLow()
    {
        Global.showRater = false;
        StandardRater.Instance.LowAction();
        gameObject.SetActive(false);
        Invoke("ShowThanks", 0.5f);
    }

    public void RateLater()
    {
        Global.showRater = false;
        StandardRater.Instance.NoAction();
        gameObject.SetActive(false);
    }

    void ShowThanks()
    {
        Global.showRater = false;
        MenuController.instance.ShowOneButtonPopup(Translations.Get("rater_feedack"), Translations.Get("button_ok"), MenuController.instance.CloseOneButtonPopup);
    }
}
