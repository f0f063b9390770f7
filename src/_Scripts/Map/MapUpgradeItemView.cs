/*
 * Shows one attribute row in the upgrades dialog: the current value, the next cost, and an upgrade
 * button. The button is disabled when the attribute is maxed or the player lacks gold. A click
 * asks PlayerModel to upgrade, then refreshes the whole dialog so every row sees the new gold
 * total. Initialize uses the existing layout and only enlarges the cost font. _Initialize lays the
 * row out from the given sizes but does not set gui.
 */
using UnityEngine;

public class MapUpgradeItemView : MonoBehaviour {
	public PlayerModel.AttributeType attributeType;
	private UILabel currentValue;
	private UILabel goldRequiredLabel;
	private UIButton upgradeButton;
	private UISprite goldIcon;
	
	private MapUpgradesDialogView dialogView;
	private MapGUIManager gui;
	
	public void Initialize(MapUpgradesDialogView dialog, MapGUIManager gui) {
		this.gui = gui;
		dialogView = dialog;
		
		currentValue = transform.FindChild("Value").GetComponent<UILabel>();
		
		upgradeButton = GetComponent<UIButton>();
		
		goldRequiredLabel = transform.FindChild("Gold").transform.FindChild("Value").GetComponent<UILabel>();
		goldRequiredLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
		// Takes the square root of the label's area, scaled against a 625×266 reference screen,
		// divided by 4, and never goes below the current size. For example, a 100×40 label on a
		// 1250×532 screen gives √(80 × 200 / 4) ≈ 63.
		goldRequiredLabel.fontSize = Mathf.Max(goldRequiredLabel.fontSize, Mathf.RoundToInt(Mathf.Sqrt(goldRequiredLabel.localSize.y * (Screen.height / 266f) * goldRequiredLabel.localSize.x * (Screen.width / 625f) / 4f)));
		
		Refresh();
	}
	
	public void _Initialize(float topGap, float height, float dialogWidth, MapUpgradesDialogView dialogView) {
		this.dialogView = dialogView;
		
		// Leaves 5% of the dialog width on each side, e.g. a 600-wide dialog gives a 30-pixel
		// inset.
		int horizontalGap = (int) (0.1f * dialogWidth) / 2;
		
		UIWidget container = GetComponent<UIWidget>();
		container.topAnchor.absolute = - (int) topGap;
		container.bottomAnchor.absolute = - (int) height;
		container.leftAnchor.absolute = horizontalGap;
		container.rightAnchor.absolute = -container.leftAnchor.absolute;
		container.ResetAnchors();
		
		UISprite icon = transform.FindChild("Icon").GetComponent<UISprite>();
		icon.topAnchor.absolute = 0;
		icon.bottomAnchor.absolute = 0;
		icon.leftAnchor.absolute = 0;
		// The icon is a square as wide as the row is tall.
		icon.rightAnchor.absolute = (int) height;
		icon.ResetAnchors();
		
		// One thirtieth of the dialog width, e.g. 20 for a 600-wide dialog.
		int horizontalExtra = (int) (dialogWidth / 10f) / 3;
		
		float valueToDescriptionFraction = 0.4f;
		
		UILabel description = transform.FindChild("Description").GetComponent<UILabel>();
		description.topAnchor.absolute = 0;
		description.bottomAnchor.absolute = 0;
		description.leftAnchor.absolute = horizontalExtra;
		
		// Gives the description 40% of the width left after the icon and gap; a width of 600 and a
		// height of 50 give (600 − 50 − 20) × 0.4 = 212.
		description.rightAnchor.absolute = (int) ((dialogWidth - (icon.rightAnchor.absolute - icon.leftAnchor.absolute) - horizontalExtra) * valueToDescriptionFraction);
		description.ResetAnchors();
		description.fontSize = (int) (height * 0.5f);
		description.trueTypeFont = Warof2Kings.GetMainFont();
		
		currentValue = transform.FindChild("Value").GetComponent<UILabel>();
		currentValue.topAnchor.absolute = 0;
		currentValue.bottomAnchor.absolute = 0;
		currentValue.leftAnchor.absolute = horizontalExtra;
		// 0.6 × 0.3 / 0.4 = 0.45 of the description's right offset, so 212 becomes 95.
		currentValue.rightAnchor.absolute = (int) (description.rightAnchor.absolute * ((1f - valueToDescriptionFraction) * 0.3f / valueToDescriptionFraction));
		currentValue.ResetAnchors();
		currentValue.fontSize = description.fontSize;
		currentValue.trueTypeFont = Warof2Kings.GetMainFont();
		
		upgradeButton = transform.FindChild("Upgrade Button").GetComponent<UIButton>();
		UIWidget upgradeButtonWidget = upgradeButton.GetComponent<UIWidget>();
		upgradeButtonWidget.topAnchor.absolute = 0;
		upgradeButtonWidget.bottomAnchor.absolute = 0;
		upgradeButtonWidget.leftAnchor.absolute = horizontalExtra;
		upgradeButtonWidget.rightAnchor.absolute = 0;
		upgradeButtonWidget.ResetAnchors();
		
		goldIcon = upgradeButton.transform.FindChild("Gold Icon").GetComponent<UISprite>();
		// The gold icon is inset by 10% of the row height at the top and bottom, and its width is
		// the height minus both gaps, which keeps it square.
		float goldIconVerticalGap = 0.1f*height;
		goldIcon.bottomAnchor.absolute = (int) goldIconVerticalGap;
		goldIcon.topAnchor.absolute = -goldIcon.bottomAnchor.absolute;
		goldIcon.leftAnchor.absolute = horizontalExtra;
		goldIcon.rightAnchor.absolute = (int) (height - 2f * goldIconVerticalGap);
		goldIcon.ResetAnchors();
		
		goldRequiredLabel = upgradeButton.transform.FindChild("Gold Value").GetComponent<UILabel>();
		goldRequiredLabel.topAnchor.absolute = 0;
		goldRequiredLabel.bottomAnchor.absolute = 0;
		goldRequiredLabel.leftAnchor.absolute = 0;
		goldRequiredLabel.rightAnchor.absolute = 0;
		goldRequiredLabel.ResetAnchors();
		goldRequiredLabel.fontSize = description.fontSize;
		goldRequiredLabel.trueTypeFont = Warof2Kings.GetMainFont();
		
		Refresh();
	}
	
	public void GUIE_UpgradeAttributeSelected() {
		if(Warof2Kings.playerModel.UpgradeAttribute(attributeType)) {
			SoundManager.PlayUpgradeSound();
			// Refreshes every row because the spent gold can make other upgrades unaffordable.
			gui.upgraded = true;
			dialogView.RefreshAll();
		}
	}
	
	/// <summary>
	/// The maxed check comes first, so "MAX" replaces the cost even when gold would be enough.
	/// </summary>
	public void Refresh() {
		currentValue.text = Warof2Kings.playerModel.GetDisplayText(attributeType);
		
		//if attribute can't be upgraded anymore (i.e if it is alrady at max limit)
		if(Warof2Kings.playerModel.CheckIfMaxedOut(attributeType)) {
			goldRequiredLabel.text= "MAX";
			goldRequiredLabel.color = Color.red;
			upgradeButton.isEnabled = false;
		}
		//if attribute can be upgraded still
		else {
			goldRequiredLabel.text = Warof2Kings.playerModel.GetAttributeGoldCost(attributeType).ToString();
			//if player doesn't have sufficient gold
			if(Warof2Kings.playerModel.Gold < Warof2Kings.playerModel.GetAttributeGoldCost(attributeType)) {
				upgradeButton.isEnabled = false;
				goldRequiredLabel.color = Color.red;
			}
			//if player has sufficient gold
			else {
				//if upgrade button was disabled earlier i.e it was disabled due to insufficient gold
				if(!upgradeButton.isEnabled) {
					upgradeButton.isEnabled = true;
					goldRequiredLabel.color = Color.black;
				}
			}
		}
	}
}
