// Stand-in for the Google Play Games service (sign-in, achievements and leaderboard screens,
// achievement unlocks and score reports). Nothing leaves the machine: sign-in always succeeds, and
// every request is printed (Debug.Log) and recorded in Requests for tests to read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public static class PlayGames
    {
        /// <summary>What the game asked, in order, e.g. "sign in", "unlock CgkI-1", "score 1200 leaderboard".</summary>
        public static readonly List<string> Requests = new List<string>();

        public static bool IsSignedIn { get; private set; }

        public static void SignIn(Action<bool> callback)
        {
            IsSignedIn = true;
            Record("sign in");
            callback(true);
        }

        public static void ShowAchievements()
        {
            Record("show achievements");
        }

        public static void ShowLeaderboard(string leaderboardId)
        {
            Record("show leaderboard " + leaderboardId);
        }

        public static void UnlockAchievement(string achievementId)
        {
            Record("unlock " + achievementId);
        }

        public static void ReportScore(long score, string leaderboardId)
        {
            Record("score " + score + " " + leaderboardId);
        }

        /// <summary>Test hook: signs out and forgets the requests.</summary>
        public static void Reset()
        {
            IsSignedIn = false;
            Requests.Clear();
        }

        private static void Record(string request)
        {
            Requests.Add(request);
            Debug.Log("Game services stand-in: " + request);
        }
    }
}
