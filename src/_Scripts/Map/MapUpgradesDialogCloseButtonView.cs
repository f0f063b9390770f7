/*
 * On click, plays the button sound and asks the stored GUI manager to close the upgrades dialog.
 */
using UnityEngine;

public class MapUpgradesDialogCloseButtonView: MonoBehaviour {
	private MapGUIManager guiManager;
	
	public void Initialize(MapGUIManager gui) {
		guiManager = gui;
		
		UILabel label = transform.FindChild("Value").GetComponent<UILabel>();
	}
	
	public void GUIE_Close() {
		SoundManager.PlayButtonClickSound();
		guiManager.CloseUpgradesDialogView();
	}
}
