// Stand-in for the MIVEFEN ads plug-in: a rewarded video is ready when Host.RewardedVideoCached says so.
using System;
using UnityEngine;

namespace MIVEFEN.Ads
{
    /// <summary>Showing a cached rewarded video at once raises the reward event, then the dismissed event.</summary>
    public class AdManager
    {
        public static AdManager Instance = new AdManager();
        public static bool blockUI;

        public static event Action RewardedVideoReceivedRewardEvent;
        public static event Action RewardedVideoDismissedEvent;

        public bool IsRewardedVideoCached()
        {
            return Host.RewardedVideoCached;
        }

        public void TryShowRewardedVideo()
        {
            if (!IsRewardedVideoCached()) return;
            RewardedVideoReceivedRewardEvent?.Invoke();
            RewardedVideoDismissedEvent?.Invoke();
        }

        internal static void Reset()
        {
            Instance = new AdManager();
            blockUI = false;
            RewardedVideoReceivedRewardEvent = null;
            RewardedVideoDismissedEvent = null;
        }
    }
}
