/*
 * The exit confirmation dialog on the map. Initialize finds the message and buttons, insets the
 * widget by 10% of screen width and 5% of screen height, and scales font sizes from a reference
 * height of 266 pixels. Show activates the view and pauses time, and Close resumes time and hides
 * it. Both check open, so repeated calls do nothing. Yes closes the dialog and exits the game. No
 * goes through MapGUIManager, which also tells the map the dialog closed.
 */
using UnityEngine;
using System.Collections;

public class MapExitGameView : MonoBehaviour
{
    private bool open = false;

    private MapGUIManager mapGUIManager;

    private UILabel message;
    private GameObject yesButton;
    private GameObject noButton;

    private int initialOffset;

    public void Initialize(bool isMapLevel, UIRoot uiRoot, MapGUIManager guiManager)
    {
        mapGUIManager = guiManager;

        message = transform.FindChild("Message").GetComponent<UILabel>();
        yesButton = transform.FindChild("Yes").gameObject;
        noButton = transform.FindChild("No").gameObject;

        float horizontalMargin = Screen.width * 0.1f;
        float verticalMargin = Screen.height * 0.05f;

        UIWidget widget = GetComponent<UIWidget>();
        widget.leftAnchor.absolute = (int)horizontalMargin;
        // Negated so the right inset mirrors the left; top and bottom work the same way.
        widget.rightAnchor.absolute = -widget.leftAnchor.absolute;
        widget.bottomAnchor.absolute = (int)verticalMargin;
        widget.topAnchor.absolute = -widget.bottomAnchor.absolute;

        widget.ResetAndUpdateAnchors();

        UILabel yesButtonLabel = transform.FindChild("Yes").transform.FindChild("Label").GetComponent<UILabel>();
        UILabel noButtonLabel = transform.FindChild("No").transform.FindChild("Label").GetComponent<UILabel>();
        UILabel messageBackgroundLabel = transform.FindChild("bg").GetComponent<UILabel>();

        // Scales fonts relative to a 266-pixel-tall screen. For example, at 1064 pixels the factor
        // is 4, so size 10 becomes 40.
        float scaleFactor = Screen.height / 266f;

        yesButtonLabel.fontSize = (int)(yesButtonLabel.fontSize * scaleFactor);
        noButtonLabel.fontSize = (int)(noButtonLabel.fontSize * scaleFactor);
        message.fontSize = (int)(message.fontSize * scaleFactor);

        message.overflowMethod = UILabel.Overflow.ShrinkContent;
    }   

    public void Show()
    {
        if (!open)
        {
            open = true;

            gameObject.SetActive(true);
            Time.timeScale = 0f;
        }
    }

    private void ShowMessage(bool show)
    {
        message.transform.gameObject.SetActive(show);
        yesButton.SetActive(show);
        noButton.SetActive(show);
    }

    private IEnumerator CR_UnFurl()
    {
        int numberOfSteps = 10;
        WaitForSeconds delay = new WaitForSeconds(0.35f / numberOfSteps);

        for (int i = 0; i < numberOfSteps; i++)
        {
            yield return delay;
        }

        ShowMessage(true);
        Time.timeScale = 0f;
    }

    private IEnumerator CR_Furl()
    {
        ShowMessage(false);

        int numberOfSteps = 10;
        WaitForSeconds delay = new WaitForSeconds(0.15f / numberOfSteps);

        for (int i = 0; i < numberOfSteps - 2; i++)
        {
            yield return delay;
        }

        gameObject.SetActive(false);
        open = false;
    }

    public void Close()
    {
        if (open)
        {
            // Restores normal time, undoing the pause from Show.
            Time.timeScale = 1f;

            gameObject.SetActive(false);
            open = false;
        }
    }

    public void GUIClick_Yes()
    {
        NGUITools.PlaySound(SoundManager._buttonClick);

        Close();
        Warof2Kings.ExitGame();

    }

    public void GUIClick_No()
    {
        NGUITools.PlaySound(SoundManager._buttonClick);

        mapGUIManager.CloseExitDialogView();
    }
}
