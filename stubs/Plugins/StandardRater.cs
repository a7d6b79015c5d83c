// Stand-in for the MIVEFEN rate-us plug-in (StandardRater, IRaterWindow): remembers the answer; a high rating opens the store page.
using UnityEngine;

namespace MIVEFEN.Rater.Standard
{
    /// <summary>A window that asks the player to rate the game.</summary>
    public interface IRaterWindow
    {
    }

    /// <summary>The rating flow: the player's last answer, reward amounts and feedback address (settings with defaults).</summary>
    public class StandardRater
    {
        public enum Answer
        {
            None,
            Later,
            Low,
            High,
        }

        public static StandardRater Instance = new StandardRater();

        public int RateRewardHard = 5;
        public int RateRewardSoft = 500;
        public string RaterFeedbackMail = "feedback@example.com";
        public string StoreUrl = "market://details?id=com.example.game";
        public Answer LastAnswer;

        public void NoAction()
        {
            LastAnswer = Answer.Later;
        }

        public void LowAction()
        {
            LastAnswer = Answer.Low;
        }

        public void HighAction()
        {
            LastAnswer = Answer.High;
            Application.OpenURL(StoreUrl);
        }

        public void HighActionWithoutRedirection()
        {
            LastAnswer = Answer.High;
        }

        internal static void Reset()
        {
            Instance = new StandardRater();
        }
    }
}
