// Stand-in for the Tapsell rewarded-video ad service (TapsellSDK.Tapsell), with only the members
// that the game's scripts call. No ad network is reached and nothing is shown: every request
// answers at once with an ad for its zone, and an ad that showAd was given reaches the reward
// listener set after it, completed and rewarded. Without an ad nothing is shown or rewarded, and
// an ad is shown once at most. Only a test's own calls make the service run out of ads
// (NoAdAvailable) or expire the ads it answered (ExpireAds).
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
        private static readonly List<(TapsellAd, Action<TapsellAd>)> answered = new List<(TapsellAd, Action<TapsellAd>)>();

        /// <summary>Set by a test: a request then answers that no ad is available.</summary>
        public static bool NoAdAvailable;

        public static void initialize(string appKey)
        {
            Debug.Log("Tapsell: initialized");
        }

        public static void requestAd(string zoneId, bool cached, Action<TapsellAd> onAdAvailable, Action<string> onNoAdAvailable,
            Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellAd> onExpiring)
        {
            if (NoAdAvailable)
            {
                onNoAdAvailable(zoneId);
                return;
            }
            numberOfAds++;
            TapsellAd ad = new TapsellAd { adId = "ad" + numberOfAds, zoneId = zoneId };
            answered.Add((ad, onExpiring));
            onAdAvailable(ad);
        }

        /// <summary>A test's call: every answered ad not yet shown expires, as it does after a while.</summary>
        public static void ExpireAds()
        {
            List<(TapsellAd, Action<TapsellAd>)> expiring = answered.FindAll(a => !shownAdIds.Contains(a.Item1.adId));
            answered.Clear();
            foreach ((TapsellAd ad, Action<TapsellAd> onExpiring) in expiring)
            {
                onExpiring(ad);
            }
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
