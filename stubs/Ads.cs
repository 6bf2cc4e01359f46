// Stand-in for the ads SDK (UnityEngine.Advertisements) that AdsManager plays its ads through: a video with a
// result callback (rewarded) reports that it was watched to the end; one without (an interstitial) is printed.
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
        public static void Show(string placementId, ShowOptions options = null)
        {
            Debug.Log("ad " + placementId + (options == null ? " shown" : " watched to the end"));
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
