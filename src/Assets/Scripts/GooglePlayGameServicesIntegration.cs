/*
 * Static wrapper around Google Play Games sign-in and achievements, with the state shared across
 * calls. Login sets up the platform once and records whether sign-in succeeded. Achievements are
 * only reported after a successful sign-in.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;

public class GooglePlayGameServicesIntegration
{
    private static bool connected = false, initialized = false;

	public static void Initialize()
    {
        if (!initialized)
        {
            var config = new PlayGamesClientConfiguration.Builder()
                .Build();
            PlayGamesPlatform.InitializeInstance(config);
            // recommended for debugging:
            PlayGamesPlatform.DebugLogEnabled = false;
            // Activate the Google Play Games platform
            PlayGamesPlatform.Activate();

            initialized = true;
        }
    }


    public static void Login(Action<string> callback, Home home)
    {
        try
        {
            Initialize();

            Social.localUser.Authenticate((success) =>
            {
                connected = success;
                // The callback gets the result as the text "True" or "False".
                callback(success.ToString());
            });
        }
        catch (Exception)
        {
            // Only exceptions thrown while starting the sign-in end up here; the home screen then
            // gives up on login and goes ahead.
            home.EndGoogleLoginAndVersionCheck();
        }
    }

    public static void SetAchievementFinished(string achievementId)
    {
        if(connected)
            Social.ReportProgress(achievementId, 100.0f,
                success =>
                {
                });
	}
}
