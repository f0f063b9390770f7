/*
 * Sets the spell strip's anchors with a left offset of half the icon gap, then initializes every
 * child spell icon. The icon width equals the height argument. Activate and Deactivate fan out to
 * all icons.
 */
using UnityEngine;

public class BattleSpellIconViewCollection : MonoBehaviour {
    private BattleController battleController;
    private BattleSpellIconView[] battleSpellIconViewArray;

    public void Initialize(BattleController battleController, float groundHeightAbsolutePercentage, int gapBetweenIcons, int powerRequiredLabelHalfHeight, int height) {
        battleSpellIconViewArray = GetComponentsInChildren<BattleSpellIconView>(true);
        this.battleController = battleController;

        UIWidget uiWidget = GetComponent<UIWidget>();
        uiWidget.bottomAnchor.absolute = 0;
        uiWidget.topAnchor.absolute = 0;
        // A gap of 20 gives a left offset of 10, the mirror of the soldier strip's right offset of
        // -10.
        uiWidget.leftAnchor.absolute = gapBetweenIcons / 2;
        uiWidget.rightAnchor.absolute = 0;
        uiWidget.ResetAndUpdateAnchors();

        int width = height;

        for (int i = 0; i < battleSpellIconViewArray.Length; i++) {
            // The label half-height argument is received by each icon as its name font size.
            battleSpellIconViewArray[i].Initialize(battleController, gapBetweenIcons, width, powerRequiredLabelHalfHeight);
        }
    }

    public void Activate() {
        foreach (BattleSpellIconView battleSpellIconView in battleSpellIconViewArray) {
            battleSpellIconView.Activate();
        }
    }

    public void Deactivate() {
        foreach (BattleSpellIconView battleSpellIconView in battleSpellIconViewArray) {
            battleSpellIconView.Deactivate();
        }
    }
}
