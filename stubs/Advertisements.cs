// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: no video plays here. An ad
// "shows" by printing so, then ends with the outcome in result, which a test may change.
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
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId = null) => ready;

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Debug.Log("Unity Ads: showed " + (placementId ?? "an ad") + ", " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
