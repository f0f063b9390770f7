/*
 * A spell button with a cooldown. A blocker sprite's fill drains from 1 to 0 in 0.2-second ticks
 * over the spell's charge time, and the button is enabled once the fill is empty. Casting invokes
 * the spell and disables the button, which shows the blocker again and restarts the charge.
 * Activate and Deactivate, used around the tutorial, leave a charging button disabled.
 */
using UnityEngine;
using System.Collections;

public class BattleSpellIconView : MonoBehaviour {
    /// <summary>
    /// This value is set in the inspector and selects the spell model.
    /// </summary>
    public Wo2KData.SpellType type;
    private SpellModel spellModel = null;
    private BattleController battleController = null;
    
    private UIButton deployButton = null;
    private UISprite blocker;
    private WaitForSeconds chargeDelay;
    private float chargeAmount;

    public void Initialize(BattleController battleController, int gapBetweenIcons, int width, int nameFontSize) {
        spellModel = Warof2Kings.GetSpellModel(type);
        this.battleController = battleController;
        deployButton = GetComponent<UIButton>();

        gameObject.SetActive(true);

        deployButton.disabledSprite = null;
        deployButton.hoverSprite = null;
        deployButton.isEnabled = false;

        blocker = transform.FindChild("Charging").GetComponent<UISprite>();
        float chargeInterval = 0.2f;
        chargeDelay = new WaitForSeconds(chargeInterval);
        // A 5-second charge time gives 0.04 per tick, which is 25 ticks.
        chargeAmount = chargeInterval / spellModel.GetChargeTime();
        StartCoroutine(CR_Charge());
    }

    private IEnumerator CR_Charge() {
        blocker.fillAmount = 1f;
        while (blocker.fillAmount > 0f) {
            // Clamping to 0 lets the loop end even when the fill does not divide evenly.
            blocker.fillAmount = Mathf.Max(blocker.fillAmount - chargeAmount, 0f);
            yield return chargeDelay;
        }
        SetButtonOn(true);
    }

    private void SetButtonOn(bool on) {
        // Enabling the button hides the blocker, and disabling it shows the blocker.
        blocker.gameObject.SetActive(!(deployButton.isEnabled = on));
        if (blocker.gameObject.activeSelf) StartCoroutine(CR_Charge());
    }
    
    public void GUIE_InvokeSpell() {
        battleController.InvokeSpell(spellModel);
        SetButtonOn(false);
    }
    
    public void Activate() {
        // The button is not enabled while the blocker shows that the spell is still charging.
        if (!deployButton.isEnabled && !blocker.gameObject.activeSelf) {
            deployButton.isEnabled = true;
        }
    }

    public void Deactivate() {
        if (deployButton.isEnabled) {
            deployButton.isEnabled = false;
        }
    }
}
