// Stand-in for Unity Ads: an ad is ready unless a test says not, and ends at once with the result
// set here.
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
        /// <summary>Whether an ad is loaded; a test may clear it.</summary>
        public static bool ready = true;

        public static bool IsReady(string zoneId)
        {
            return ready;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            options.resultCallback(result);
        }
    }
}
