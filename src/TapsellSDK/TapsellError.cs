/*
 * Serializable error message paired with the zone it concerns.
 */
using System;

namespace TapsellSDK
{
    [Serializable]
    public class TapsellError
    {
        public string error;
        public string zoneId;
    }
}
