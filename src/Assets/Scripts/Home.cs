/*
 * Runs the startup loading screen: it checks the app version against a server, then creates the
 * game loader. When the version stored in PlayerPrefs is above this build's version, a Google
 * sign-in is tried and the update warning is shown; otherwise Firebase is asked for the server
 * version. The loading percentage follows a target that a backend timer raises one point at a
 * time, and if it passes 90 before a reply arrives, the checks are abandoned and the game starts.
 * StartGame runs at most once and waits while the update warning is open.
 */
using UnityEngine;
using System.Collections;

public class Home:MonoBehaviour
{
    public delegate void D_StartGame(string loginToken);

    private GUITexture guitexture;
    private MapSceneController mapSceneController;
    public UIRoot uiRoot;
    public UISprite loadingBackground;
    private UILabel loadingProgressLabel;
    private float progress, maxProgress;
    public Warof2Kings warOf2Kings;
    private bool loading;
    private Warof2KingsFirebase firebase;
    public UpdateWarning updateWarning;
    private bool loginEnded, firebaseStopped, updateProgressDuringBackendProcess, warningDialogOn, gameStarted;
    private int currentVersion = 7;
    private string ppkey_serverversion = "serverversion";
    private int LocalServerVersion
    {
        get
        {
            // This returns -1 when no version has been stored.
            return PlayerPrefs.GetInt(ppkey_serverversion, -1);
        }
        set
        {
            PlayerPrefs.SetInt(ppkey_serverversion, value);
        }
    }

    void Start()
    {
        PrepareGame();
    }

    public void NotifyLoginSuccess()
    {
        firebase.ValidateVersion(NotifyVersionChange, NotifyVersionValidationFailed);
    }

    public void NotifyVersionChange(object o, ChangedEventArgs fb_version)
    {
        // The float from the server is cut to an int and stored before the comparison, so the next
        // launch sees it. Only an exact match with this build's version starts the game.
        if(currentVersion == (LocalServerVersion = (int)fb_version.DataSnapshot.FloatValue))
        {
            StartGame();
        }
        else
        {
            ShowUpdateWarning();
        }
        
        // Whatever the result, the version listener is removed afterwards.
        StopFirebase();
    }

    public void NotifyVersionValidationFailed(object o, ErrorEventArgs fb_e_version)
    {
        EndGoogleLoginAndVersionCheck();
    }

    public void NotifyVersionValidationAuthenticationFailed(object o, FirebaseError fb_error)
    {
        EndGoogleLoginAndVersionCheck();
    }

    public void EndGoogleLoginAndVersionCheck()
    {
        // The loginEnded flag makes this run once, whether it is reached through a failure
        // callback, a caught exception or the progress timeout.
        if(!loginEnded)
        {
            loginEnded = true;
            // Resetting the stored version to -1 makes the next launch take the Firebase path
            // again.
            LocalServerVersion = -1;
            StopFirebase();
            StartGame();
        }
        
    }

    private void StopFirebase()
    {
        if(!firebaseStopped)
        {
            firebaseStopped = true;
            // StopFirebase may be called before the Firebase object exists (on the Google path),
            // so the null check is needed.
            if (firebase != null)
                firebase.StopValidateVersion(NotifyVersionChange, NotifyVersionValidationFailed);
        }
        
    }

    public void PrepareGame()
    {
        loadingProgressLabel = loadingBackground.GetComponentInChildren<UILabel>();
        loadingBackground.ResetAndUpdateAnchors();
        loadingProgressLabel.ResetAndUpdateAnchors();


        progress = 0;
        loadingProgressLabel.text = progress + "%";
        // The font size comes from the label width: a 200-wide label gets size 75.
        loadingProgressLabel.fontSize = (int)(loadingProgressLabel.localSize.x / 4f * 1.5f);
        BackgroundMusic.Play();
        StartLoading();
    }

    private void StartLoading()
    {
        progress = maxProgress = 0f;
        loadingBackground.gameObject.SetActive(true);
        StartCoroutine(CR_LoadProgress());
        Login();
    }

    private void Login()
    {
        UpdateProgressDuringBackendProcess();

        // With the default of -1 or any version up to 7, the Firebase check is used.
        if (LocalServerVersion > currentVersion)
        {
            GooglePlayGameServicesIntegration.Login(EndGoogleLogin, this);
        }
        else
        {
            (firebase = GameObject.Find("Firebase").GetComponent<Warof2KingsFirebase>()).Initialize(this);
        }
    }

    public void EndGoogleLogin(string token)
    {
        // The sign-in result is not looked at; this path always shows the update warning.
        ShowUpdateWarning();
    }

    private void UpdateProgressDuringBackendProcess()
    {
        updateProgressDuringBackendProcess = true;
        StartCoroutine(CR_UpdateProgressDuringBackendProcess());
    }

    private IEnumerator CR_UpdateProgressDuringBackendProcess()
    {
        WaitForSeconds delay = new WaitForSeconds(.15f);

        while (updateProgressDuringBackendProcess)
        {
            yield return delay;
            UpdateLoadProgress();

            // maxProgress goes up by one every 0.15 s, so with no other progress updates this
            // timeout fires after about 91 ticks, close to 14 s. Progress stops advancing while
            // the warning is shown, so the timeout cannot fire then.
            if (progress > 90)
                EndGoogleLoginAndVersionCheck();
        }
    }


    private void StartGame()
    {
        // The update warning blocks the start; closing it calls StartGame again.
        if (!gameStarted && !warningDialogOn)
        {
            // Stopping the backend timer here keeps the timeout from calling into a game that has
            // already started.
            updateProgressDuringBackendProcess = false;
            gameStarted = true;
            Warof2Kings loader = Instantiate(warOf2Kings);
            loader.Initialize();
            Warof2Kings.SetDeviceDPI(Screen.dpi);
        }
    }

    public void UpdateLoadProgress()
    {
        UpdateLoadProgress(1f);
    }

    public void UpdateLoadProgress(float f)
    {
        // This only raises the target, capped at 100; the percentage shown catches up in
        // CR_LoadProgress.
        maxProgress = Mathf.Min(100f, maxProgress + f);
    }

    private IEnumerator CR_LoadProgress()
    {
        WaitForSeconds delay = new WaitForSeconds(.01f);

        while (progress < 100)
        {
            yield return delay;

            // The displayed value climbs by one point every 0.01 s toward maxProgress and never
            // passes it.
            if(progress < maxProgress && !warningDialogOn)
                loadingProgressLabel.text = (progress = Mathf.Min(maxProgress, progress + 1f)) + "%";
        }
    }

    public void EndLoadProgress()
    {
        // This stops every coroutine on this component, including the backend timer, before the
        // screen jumps to 100% and the map opens.
        StopAllCoroutines();
        progress = 100;
        loadingProgressLabel.spacingX = 0;
        loadingProgressLabel.text = progress + "%";
        Warof2Kings.GoToMap();
    }

    public void ShowUpdateWarning()
    {
        // The flag is set before the dialog is shown; it pauses the percentage and keeps StartGame
        // from running.
        updateWarning.Show(warningDialogOn = true);
    }

    public void GUIE_GoToPlayStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dalsadex.warof2kings");
    }

    public void GUIE_CloseUpdateWarning()
    {
        updateWarning.Show(warningDialogOn = false);
        StartGame();
    }
}
