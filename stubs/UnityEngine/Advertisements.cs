// Stand-in for Unity Ads: supported, ready once initialized; Show prints and reports NextResult (Finished unless a test sets it) at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Skipped, Finished }

    public class ShowOptions
    {
        public bool pause { get; set; }
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static bool isSupported => true;
        public static bool allowPrecache { get; set; }
        public static ShowResult NextResult { get; set; } = ShowResult.Finished;

        public static void Initialize(string appId, bool testMode = false)
        {
            initialized = true;
            Host.WriteLine("[ads] unity ads initialize " + appId + (testMode ? " (test mode)" : ""));
        }

        public static bool isReady(string zoneId = null) => initialized;

        /// <summary>
        /// Unity Ads plays an ad and reports its result later; this stub only prints, then invokes
        /// the callback at once with NextResult.
        /// </summary>
        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            Host.WriteLine("[ads] unity ads show " + (zoneId ?? "default zone"));
            options?.resultCallback?.Invoke(NextResult);
        }

        internal static void Reset() { initialized = false; allowPrecache = false; NextResult = ShowResult.Finished; }
    }
}
