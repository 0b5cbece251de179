// Stand-in for Unity Ads: an ad is always ready and ends at once with the result set here.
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
        /// <summary>How the next ad ends; a test may set it.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string zoneId)
        {
            return true;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            options.resultCallback(result);
        }
    }
}
