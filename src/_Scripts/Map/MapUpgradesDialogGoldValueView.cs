/*
 * Shows the player's gold in the upgrades dialog and turns the label red when the gold is exactly
 * zero; no other colour is set here.
 */
using UnityEngine;

public class MapUpgradesDialogGoldValueView : MonoBehaviour {
	private UISprite icon;
	private UILabel label;
	
	public void Initialize() {
		
		label = transform.FindChild("Value").GetComponent<UILabel>();
	}
	
	public void Refresh() {
		label.text = Warof2Kings.playerModel.Gold.ToString();
		if(Warof2Kings.playerModel.Gold == 0f) {
			label.color = Color.red;
		}
	}
}
