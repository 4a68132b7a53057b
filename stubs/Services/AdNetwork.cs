// Stand-in for the ad network SDK: records what was started, loaded and shown, and whether each
// request asked for personalized ads; no ads are fetched. Like the SDK, it loads and shows ads only
// on the main UI thread, the one that started it.
using System;
using System.Collections.Generic;

namespace Services.Ads
{
    public static class AdNetwork
    {
        static readonly object gate = new object();
        static readonly List<string> started = new List<string>();
        static readonly List<string> bannersLoaded = new List<string>();
        static readonly List<string> interstitialsShown = new List<string>();
        static readonly List<bool> personalized = new List<bool>();
        static int mainThread;

        /// <summary>App ids / units passed to Start, in order.</summary>
        public static IReadOnlyList<string> Started { get { lock (gate) return started.ToArray(); } }

        /// <summary>For each start, banner and interstitial request in order: whether it asked for personalized ads.</summary>
        public static IReadOnlyList<bool> Personalized { get { lock (gate) return personalized.ToArray(); } }

        public static bool IsStarted { get { lock (gate) return started.Count > 0; } }
        public static int InterstitialShowCount { get { lock (gate) return interstitialsShown.Count; } }

        public static void Start(string appIdOrUnit, bool personalizedAds)
        {
            lock (gate) { started.Add(appIdOrUnit); personalized.Add(personalizedAds); mainThread = Environment.CurrentManagedThreadId; }
        }

        public static bool LoadBanner(string adUnitId, bool personalizedAds)
        {
            OnMainThread();
            lock (gate) { bannersLoaded.Add(adUnitId); personalized.Add(personalizedAds); }
            return true;
        }

        public static void ShowInterstitial(string adUnitId, bool personalizedAds)
        {
            OnMainThread();
            lock (gate) { interstitialsShown.Add(adUnitId); personalized.Add(personalizedAds); }
        }

        static void OnMainThread()
        {
            if (Environment.CurrentManagedThreadId != mainThread) throw new InvalidOperationException("Ads must be loaded and shown on the main UI thread.");
        }

        /// <summary>For tests: forget everything recorded.</summary>
        public static void Reset()
        {
            lock (gate) { started.Clear(); bannersLoaded.Clear(); interstitialsShown.Clear(); personalized.Clear(); }
        }
    }
}
