/*
 * Pause dialog for leaving a battle: Show opens it and freezes game time unless another battle
 * dialog or tutorial is already up, while Close restores time and hides it. Yes closes it and goes
 * to the map; No only closes it. Initialize must run first, since Show reads the GUI manager.
 */
using UnityEngine;
using System.Collections;

public class ExitGameView : MonoBehaviour 
{
	/// <summary>
	/// Guards Show and Close so repeated calls do nothing.
	/// </summary>
	public bool open = false;
	
	private BattleGUIView battleGUIManager;

	private UILabel message;

	private GameObject yesButton;
	private GameObject noButton;

	public void Initialize(bool isMapLevel, UIRoot uiRoot, BattleGUIView guiManager)
	{
		this.battleGUIManager = guiManager;
		
		message = transform.FindChild("Message").GetComponent<UILabel>();
		yesButton = transform.FindChild("Yes").gameObject;
		noButton = transform.FindChild("No").gameObject;
	}

	private void Roll(int rollLength)
	{
	}

	public void Show()
	{
		if (!open && !battleGUIManager.IsBattleDialogShown && !battleGUIManager.IsTutorialShown)
		{
			open = true;
			gameObject.SetActive(true);
			Time.timeScale = 0;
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
		
		// Ten waits of 0.035 s each add up to 0.35 s before the message and buttons appear.
		var delay = new WaitForSeconds(0.35f / numberOfSteps);
		
		for (var i = 0; i < numberOfSteps; i++)
		{
			yield return delay;
		}
		
		ShowMessage(true);
		Time.timeScale = 0;
	}

	private IEnumerator CR_Furl()
	{
		ShowMessage(false);
		
		int numberOfSteps = 10;
		
		// Ten waits of 0.015 s each add up to 0.15 s.
		var delay = new WaitForSeconds(0.15f / numberOfSteps);
		
		for (var i = 0; i < numberOfSteps; i++)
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
			Time.timeScale = 1;
			gameObject.SetActive(false);
			open = false;
		}
	}
	
	public void GUIClick_Yes()
	{
		SoundManager.PlayButtonClickSound();
		// Close runs first, so time scale is back to 1 before GoToMap is called.
		Close();
		Warof2Kings.GoToMap();
	}
	
	public void GUIClick_No()
	{
		SoundManager.PlayButtonClickSound();
		Close();
	}
}
