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

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("Facebook stand-in: initialized");
            onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            FBStandIn.Outcome outcome = FBStandIn.NextLogin;
            FBStandIn.NextLogin = FBStandIn.Outcome.Success;

            // A login that does not go through brings no raw answer, so the game drops what it
            // wanted to do after it.
            Dictionary<string, object> answer = new Dictionary<string, object>();
            if (outcome == FBStandIn.Outcome.Success)
            {
                IsLoggedIn = true;
                answer["access_token"] = "standin-token";
            }
            Debug.Log("Facebook stand-in: login " + outcome);
            callback(new LoginResult(outcome == FBStandIn.Outcome.Fail ? "Login failed" : null,
                outcome == FBStandIn.Outcome.Cancel, answer));
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            FBStandIn.Outcome outcome = FBStandIn.NextShare;
            FBStandIn.NextShare = FBStandIn.Outcome.Success;

            Dictionary<string, object> answer = new Dictionary<string, object>();
            if (outcome == FBStandIn.Outcome.Success)
            {
                FBStandIn.ShareCount++;
                answer["postId"] = "standin-post-" + FBStandIn.ShareCount;
            }
            else if (outcome == FBStandIn.Outcome.Cancel)
            {
                answer["cancelled"] = true;
            }
            else
            {
                answer["error"] = "Share failed";
            }
            Debug.Log("Facebook stand-in: share link " + outcome);
            callback(new ShareResult(outcome == FBStandIn.Outcome.Fail ? "Share failed" : null,
                outcome == FBStandIn.Outcome.Cancel, answer));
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
