/*
 * Connects the loading screen to a Firebase node used for version checking and signs in
 * anonymously after a login callback. Initialize creates the node reference, routes its errors to
 * Home and starts the login; the login callback then authenticates. ValidateVersion subscribes and
 * StopValidateVersion unsubscribes callers to the node's value and error events. Every failure
 * ends in Home.EndGoogleLoginAndVersionCheck so startup can go on.
 */
using UnityEngine;
using System;

public class Warof2KingsFirebase : MonoBehaviour
{
    private Home home;
    private IFirebase versionRoot;

    public void Initialize(Home home)
    {
        try
        {
            this.home = home;
            versionRoot = Firebase.CreateNew("https://YOUR_FIREBASE_APP.firebaseio.com/v");
            ((IQuery)versionRoot).Error += new EventHandler<ErrorEventArgs>(home.NotifyVersionValidationFailed);
            // SetGooglePlayLoginToken runs after login and needs versionRoot, which is set just
            // above.
            GooglePlayGameServicesIntegration.Login(new Action<string>(SetGooglePlayLoginToken), home);
        }
        catch (Exception e)
        {
            home.EndGoogleLoginAndVersionCheck();
        }
    }

    private void SetGooglePlayLoginToken(string loginToken)
    {
        try
        {
            // Success and failure arrive through these callbacks rather than through the
            // surrounding try.
            versionRoot.AuthAnonymously((AuthData authData) => {
                home.NotifyLoginSuccess();
            }, (FirebaseError fb_error) => {
                 home.NotifyVersionValidationAuthenticationFailed(null, fb_error);
             });

        }
        catch (Exception e)
        {
            home.EndGoogleLoginAndVersionCheck();
        }
    }

    public void ValidateVersion(EventHandler<ChangedEventArgs> callback, EventHandler<ErrorEventArgs> e_callback)
    {
        try
        {
            ((IQuery)versionRoot).Error += e_callback;
            ((IQuery)versionRoot).ValueUpdated += callback;
        }
        catch (Exception e)
        {
            home.EndGoogleLoginAndVersionCheck();
        }
    }

    public void StopValidateVersion(EventHandler<ChangedEventArgs> callback, EventHandler<ErrorEventArgs> e_callback)
    {
        try
        {
            // The null check makes repeat calls do nothing, because versionRoot is cleared below.
            if (versionRoot != null)
            {
                versionRoot.UnAuth();
                ((IQuery)versionRoot).ValueUpdated -= callback;
                ((IQuery)versionRoot).Error -= e_callback;
                versionRoot = null;
            }
        }
        catch (Exception e)
        {
            home.EndGoogleLoginAndVersionCheck();
        }
    }
}
