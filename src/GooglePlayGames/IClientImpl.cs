/*
 * Platform hooks for Play Games: a platform configuration, a per-player token client, and player
 * stats fetched through a native client pointer and reported with a status code. The token client
 * gives the email both directly and by callback, plus access and id tokens.
 */
using System;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(string playerId, bool reset);

        void GetPlayerStats(IntPtr apiClientPtr, Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface TokenClient
    {
        string GetEmail();

        void GetEmail(Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
