// Stand-in for the Tapsell rewarded-video ad service (TapsellSDK.Tapsell), with only the members
// that the game's scripts call. No ad network is reached and nothing is shown: every request
// answers at once with an ad for its zone, and an ad that showAd was given reaches the reward
// listener set after it, completed and rewarded. Without an ad nothing is shown or rewarded, and
// an ad is shown once at most.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapsellSDK
{
    public static class Tapsell
    {
        private static int numberOfAds;
        private static TapsellAd shownAd;
        private static readonly HashSet<string> shownAdIds = new HashSet<string>();

        public static void initialize(string appKey)
        {
            Debug.Log("Tapsell: initialized");
        }

        public static void requestAd(string zoneId, bool cached, Action<TapsellAd> onAdAvailable, Action<string> onNoAdAvailable,
            Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellAd> onExpiring)
        {
            numberOfAds++;
            onAdAvailable(new TapsellAd { adId = "ad" + numberOfAds, zoneId = zoneId });
        }

        public static void showAd(TapsellAd ad, TapsellShowOptions showOptions)
        {
            if (ad != null && shownAdIds.Add(ad.adId))
            {
                Debug.Log("Tapsell: ad " + ad.adId + " shown in " + ad.zoneId);
                shownAd = ad;
            }
        }

        /// <summary>The ad shown last, if not yet reported, reaches the listener.</summary>
        public static void setRewardListener(Action<TapsellAdFinishedResult> listener)
        {
            if (shownAd != null)
            {
                TapsellAd ad = shownAd;
                shownAd = null;
                listener(new TapsellAdFinishedResult { adId = ad.adId, zoneId = ad.zoneId, completed = true, rewarded = true });
            }
        }
    }
}
