/*
 * One deploy button for a soldier type. Initialize shows the button only for a non-null, unlocked
 * model, sets its cost label and icon, starts it disabled, and reports whether it is shown.
 * SetButtonActive, driven by the current power, records whether the soldier is affordable and
 * toggles the button. Activate and Deactivate, used around the tutorial, respect that recorded
 * state.
 */
using UnityEngine;

public class BattleSoldierIconView : MonoBehaviour {

    public SoldierModel soldierModel = null;
    private BattleController battleController = null;
    
    private UILabel powerRequiredLabel = null;
    private UIButton deployButton = null;

    /// <summary>
    /// This field remembers the last affordability so that Activate can restore the right state
    /// after the tutorial.
    /// </summary>
    private bool active = false;
    
    public bool Initialize(SoldierModel soldierModel, BattleController battleController, Transform anchorTarget, int anchorLeftRelative, int gapBetweenIcons, int width, int powerRequiredLabelHalfHeight) {
        this.battleController = battleController;
        this.soldierModel = soldierModel;
        this.powerRequiredLabel = transform.FindChild("Power Required Label").GetComponent<UILabel>();
        this.deployButton = GetComponent<UIButton>();

        if (soldierModel != null && Warof2Kings.IsSoldierUnlocked(soldierModel.Id)) {
            powerRequiredLabel.text = soldierModel.GetPowerCost().ToString();
            deployButton.normalSprite = soldierModel.GetIconName(0);

            deployButton.GetComponent<UISprite>().spriteName = deployButton.normalSprite;

            //  Initial value of button activity
            this.deployButton.isEnabled = false;

            gameObject.SetActive(true);
            return true;
        }
        gameObject.SetActive(false);
        return false;
    }

    public void SetButtonActive(bool active) {
        this.active = active;
        // Hidden icons skip the update entirely.
        if (gameObject.activeSelf) {
            if ((active && !deployButton.isEnabled) || (!active && deployButton.isEnabled)) {
                // The assignment sets the button state, and the cost label shows only while the
                // button is disabled.
                powerRequiredLabel.gameObject.SetActive(!(deployButton.isEnabled = active));
            }
        }
    }

    public void DeploySoldier() {
        NGUITools.PlaySound(SoundManager._deploySoldier);
        battleController.DeploySoldier(soldierModel);
    }

    public void Activate() {
        // Activate enables the button only when the soldier was affordable at the last power
        // update.
        if (!deployButton.isEnabled && active) {
            deployButton.isEnabled = true;
        }
    }

    public void Deactivate() {
        if (deployButton.isEnabled) {
            deployButton.isEnabled = false;
        }
    }
}
