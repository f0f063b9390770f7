// Stand-in for the Google Play Games plug-in (a sign-in service): sign-in always succeeds, and each achievement
// reported is told to the host as "achievement ID".
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static PlayGamesPlatform instance;
        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }
        public static void Activate() { Social.Active = instance ?? (instance = new PlayGamesPlatform()); }

        public ILocalUser localUser { get { return this; } }
        public void Authenticate(Action<bool> callback) { callback(true); }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Engine.Report("achievement " + achievementID);
            callback(true);
        }
    }
}
