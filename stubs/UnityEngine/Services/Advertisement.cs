// Stand-in for the engine's ads service (UnityEngine.Advertisements): no ad network; a shown video
// "plays" at once and reports that it finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ads stand-in: video " + placementId + " played to the end");
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
