using System;
using UnityEngine;

public class MultiplayerTimer : MonoBehaviour
{
    public LocalizedLabelCanvas timerText;

    public static Action endTime;

    public int tier;

    public DateTime end;

    public int resetTime;

    private void OnEnable()
    {
        tier = InGameTSVManager.instance.GetTier(StageController.s_currentStageID);
        end = MultiplayerController.GetTime(tier);
        resetTime = InGameTSVManager.instance.GetRewardsResetTimeMultiplayer(tier);
    }

    private void Update()
    {
        // The rewards reset resetTime hours after the tier's stored time; e.g. with end at 10:00
        // and resetTime 24, the timer runs until 10:00 the next day.
        if (end.AddHours(resetTime) > DateTime.Now)
        {
            timerText.gameObject.SetActive(true);
            TimeSpan timeSpan = end.AddHours(resetTime) - DateTime.Now;
            // Pads each part to two digits, e.g. 7 becomes "07". The hours are whole hours, so 47
            // hours left on a 48-hour tier read 47.
            string hours = ((int)timeSpan.TotalHours).ToString("00");
            string minutes = timeSpan.Minutes <= 9 ? "0" + timeSpan.Minutes : timeSpan.Minutes.ToString();
            string seconds = timeSpan.Seconds <= 9 ? "0" + timeSpan.Seconds : timeSpan.Seconds.ToString();
            timerText.localizationParams = new string[3] { hours, minutes, seconds };
            timerText.Refresh();
        }
        else
        {
            timerText.gameObject.SetActive(false);
            if (endTime != null)
            {
                endTime();
            }
            // The tier's period starts again from now, and the timer counts the new one.
            end = MultiplayerController.GetTime(tier, true);
        }
    }
}
