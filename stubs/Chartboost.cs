// Stand-in for the Chartboost ad SDK (ChartboostSDK), an ad service: interstitials are cached and
// "shown" by printing so.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Pause = new CBLocation("Pause");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location)
        {
            cached.Add(location);
            Debug.Log("Chartboost: cached an interstitial for " + location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (cached.Remove(location)) Debug.Log("Chartboost: showed an interstitial for " + location);
        }

        /// <summary>
        /// This stub answers true at once, while the real SDK reports whether its startup has
        /// completed.
        /// </summary>
        public static bool isInitialized() => true;
        public static bool hasInterstitial(CBLocation location) => cached.Contains(location);
    }
}
