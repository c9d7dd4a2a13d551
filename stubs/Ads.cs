// Stand-ins for the two ad SDKs (Unity Ads and StartApp): nothing is shown; they count what was
// asked of them. Advertisement reports `result`, Finished until a test sets it.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static int shown;
        public static ShowResult result = ShowResult.Finished;

        public static void Show() => shown++;

        public static void Show(string placementId, ShowOptions options)
        {
            shown++;
            options.resultCallback?.Invoke(result);
        }
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static bool initialised;
        public static bool? consent;
        public static int loaded, shown;

        public static void init() => initialised = true;
        public static void setUserConsent(string consentType, long timestamp, bool enabled) => consent = enabled;
        public static void loadAd() => loaded++;
        public static void showAd() => shown++;
    }
}
