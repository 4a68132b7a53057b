// Stand-in for the ad network SDK: records what was started, loaded and shown; no ads are fetched.
using System.Collections.Generic;

namespace Services.Ads
{
    public static class AdNetwork
    {
        static readonly object gate = new object();
        static readonly List<string> started = new List<string>();
        static readonly List<string> bannersLoaded = new List<string>();
        static readonly List<string> interstitialsShown = new List<string>();

        /// <summary>App ids / units passed to Start, in order.</summary>
        public static IReadOnlyList<string> Started { get { lock (gate) return started.ToArray(); } }

        public static bool IsStarted { get { lock (gate) return started.Count > 0; } }
        public static int InterstitialShowCount { get { lock (gate) return interstitialsShown.Count; } }

        public static void Start(string appIdOrUnit)
        {
            lock (gate) started.Add(appIdOrUnit);
        }

        public static bool LoadBanner(string adUnitId)
        {
            lock (gate) bannersLoaded.Add(adUnitId);
            return true;
        }

        public static void ShowInterstitial(string adUnitId)
        {
            lock (gate) interstitialsShown.Add(adUnitId);
        }

        /// <summary>For tests: forget everything recorded.</summary>
        public static void Reset()
        {
            lock (gate) { started.Clear(); bannersLoaded.Clear(); interstitialsShown.Clear(); }
        }
    }
}
