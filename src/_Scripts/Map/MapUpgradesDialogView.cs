/*
 * Coordinates the upgrades dialog: it initialises the gold display, the close button and each
 * attribute row, and scales every label font to the screen height. RefreshAll updates the gold
 * value and all rows together. Show refreshes the GUI manager and the dialog contents before
 * activating it, and Close refreshes the manager before hiding it.
 */
using UnityEngine;

public class MapUpgradesDialogView : MonoBehaviour {
	private MapGUIManager guiManager;
	
	public MapUpgradesDialogGoldValueView goldValueView;
	public MapUpgradeItemView[] upgradeItemViewArray;
	public MapUpgradesDialogCloseButtonView closeButtonView;
	
	public void Initialize(MapGUIManager guiManager) {
		this.guiManager = guiManager;
		
		goldValueView.Initialize();
		closeButtonView.Initialize(guiManager);
		
		UILabel[] labels = GetComponentsInChildren<UILabel>(true);
		foreach(UILabel label in labels) {
			// Scales fonts against a 266-pixel reference height and never shrinks them, so a
			// 532-pixel screen turns size 20 into 40.
			label.fontSize = Mathf.Max(label.fontSize, (int) (label.fontSize * Screen.height / 266f));
		}
		
		foreach(MapUpgradeItemView view in upgradeItemViewArray) {
			view.Initialize(this, guiManager);
		}
	}
	
	public void RefreshAll() {
		goldValueView.Refresh();
		foreach(MapUpgradeItemView view in upgradeItemViewArray) {
			view.Refresh();
		}
	}
	
	public void Show() {
		guiManager.Refresh();
		RefreshAll();
		gameObject.SetActive(true);
	}
	
	public void Close() {
		guiManager.Refresh();
		gameObject.SetActive(false);
	}
}
