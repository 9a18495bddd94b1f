// Stand-in for the Facebook SDK's FB entry point (Facebook.Unity.FB). Nothing goes over the network:
// Init, login and sharing answer at once, and FBStandIn lets a test make the next login or share
// cancel or fail.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        public static bool IsLoggedIn { get; internal set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("Facebook stand-in: initialized");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            FBStandIn.Outcome outcome = FBStandIn.NextLogin;
            FBStandIn.NextLogin = FBStandIn.Outcome.Success;

            LoginResult result;
            if (outcome == FBStandIn.Outcome.Success)
            {
                IsLoggedIn = true;
                result = new LoginResult(null, false, "{\"access_token\":\"standin-token\"}", new AccessToken());
                result.ResultDictionary["access_token"] = "standin-token";
            }
            else
            {
                // A login that does not go through brings no raw answer, so the game drops what it
                // wanted to do after it.
                result = new LoginResult(outcome == FBStandIn.Outcome.Fail ? "Login failed" : null,
                    outcome == FBStandIn.Outcome.Cancel, string.Empty, null);
            }
            Debug.Log("Facebook stand-in: login " + outcome);

            if (callback != null)
            {
                callback(result);
            }
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            FBStandIn.Outcome outcome = FBStandIn.NextShare;
            FBStandIn.NextShare = FBStandIn.Outcome.Success;

            ShareResult result;
            if (outcome == FBStandIn.Outcome.Success)
            {
                FBStandIn.ShareCount++;
                string postId = "standin-post-" + FBStandIn.ShareCount;
                result = new ShareResult(null, false, "{\"postId\":\"" + postId + "\"}", postId);
                result.ResultDictionary["postId"] = postId;
            }
            else if (outcome == FBStandIn.Outcome.Cancel)
            {
                result = new ShareResult(null, true, "{\"cancelled\":true}", null);
                result.ResultDictionary["cancelled"] = true;
            }
            else
            {
                result = new ShareResult("Share failed", false, "{\"error\":\"Share failed\"}", null);
                result.ResultDictionary["error"] = "Share failed";
            }
            Debug.Log("Facebook stand-in: share link " + outcome);

            if (callback != null)
            {
                callback(result);
            }
        }
    }

    /// <summary>
    /// Test hook for the stand-in: the next login or share answers with the outcome set here (then
    /// goes back to Success). Reset logs out and forgets Init and the share count.
    /// </summary>
    public static class FBStandIn
    {
        public enum Outcome
        {
            Success,
            Cancel,
            Fail
        }

        public static Outcome NextLogin = Outcome.Success;
        public static Outcome NextShare = Outcome.Success;

        /// <summary>Shares that went through since the last Reset.</summary>
        public static int ShareCount;

        public static void Reset()
        {
            NextLogin = Outcome.Success;
            NextShare = Outcome.Success;
            ShareCount = 0;
            FB.IsInitialized = false;
            FB.IsLoggedIn = false;
        }
    }
}
