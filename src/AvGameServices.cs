using UnityEngine;
using UnityEngine.Advertisements;

using GooglePlayGames;


/// <summary>
/// Game services: achievements and leaderboard through Google Play Games, rewarded videos through
/// the ads service. Screens that need the player signed in sign in first.
/// </summary>
public static class AvGameServices
{
    private const string LEADERBOARD_ID = "leaderboard_distance";
    private const string REWARDED_VIDEO_PLACEMENT = "rewardedVideo";


    public static void ShowAchievements()
    {
        SignIn(() =>
        {
            PlayGames.ShowAchievements();
        });
    }

    public static void ShowLeaderBoard()
    {
        SignIn(() =>
        {
            PlayGames.ShowLeaderboard(LEADERBOARD_ID);
        });
    }

    public static void UnlockAchievement(string achievementId)
    {
        SignIn(() =>
        {
            PlayGames.UnlockAchievement(achievementId);
        });
    }

    public static void ReportScore(long score)
    {
        SignIn(() =>
        {
            PlayGames.ReportScore(score, LEADERBOARD_ID);
        });
    }

    /// <summary>
    /// The callback gets true only when the video played to the end; skipped or failed gives false.
    /// </summary>
    public static void ShowRewardedAd(RewardedAdResult callback)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = (ShowResult result) =>
        {
            AvDebug.Log("Rewarded video result: " + result);

            if(callback != null)
            {
                callback(result == ShowResult.Finished);
            }
        };

        Advertisement.Show(REWARDED_VIDEO_PLACEMENT, options);
    }

    /// <summary>
    /// Runs onSignedIn right away when signed in, otherwise after a successful sign-in.
    /// </summary>
    private static void SignIn(System.Action onSignedIn)
    {
        if(PlayGames.IsSignedIn)
        {
            onSignedIn();
            return;
        }

        PlayGames.SignIn((bool success) =>
        {
            AvDebug.Log("Game services sign-in: " + success);

            if(success)
            {
                onSignedIn();
            }
        });
    }
}
