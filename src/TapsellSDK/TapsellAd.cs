/*
 * Serializable pair of ad ID and zone ID naming one ad.
 */
using System;

namespace TapsellSDK
{
    [Serializable]
    public class TapsellAd
    {
        public string adId;
        public string zoneId;
    }
}
