/*
 * Fills a fixed set of child icon views with consecutive soldier models that end near the highest
 * unlocked id, and counts how many are shown. It returns icon geometry that the spell icon
 * collection needs. A change to the anchor update mode is deferred to the first Update after
 * setup. UpdatePower enables icons by comparing power to each soldier's cost.
 */
using UnityEngine;

public class BattleSoldierIconViewCollection : MonoBehaviour {
    private BattleController battleController;
    private BattleSoldierIconView[] battleSoldierIconViewArray;
    private UIWidget uiWidget;
    private int activeIconsCount = 0;

    private bool isAnchorUpdateToBeReset = false;

    public int[] Initialize(BattleController battleController, float groundHeightAbsolutePercentage) {
        SoldierModel[] soldierModelArray = Warof2Kings.GetAllSoldierModels();

        battleSoldierIconViewArray = GetComponentsInChildren<BattleSoldierIconView>(true);
        this.battleController = battleController;
        // Integer math on a 1000-pixel-wide screen: 1000 / 2 / 7 = 71, then 71 / 3 / 2 = 11.
        int centerFinderWidth = Screen.width / 2 / 7;
        int powerLabelCenter = centerFinderWidth / 3 / 2;

        uiWidget = GetComponent<UIWidget>();
        int height = uiWidget.topAnchor.absolute;
        // Integer division happens before rounding, so a height of 140 gives a gap of 20 and a
        // right anchor of -10.
        int gapBetweenIcons = Mathf.RoundToInt(height/7);
        uiWidget.rightAnchor.absolute = -gapBetweenIcons / 2;

        Transform anchorTarget = transform;
        int anchorLeftRelative = 0;
        //  iterate through only limited number of soldiers to show
        int j = 0;
        int i;

        // This is the start index into the models: with a highest unlocked id of 108 and five
        // views, 108 - 101 - 5 + 1 = 3, so models 3 to 7 fill the views; smaller values clamp to
        // 0.
        int soldiersToShow = Mathf.Max(0, Warof2Kings.playerModel.maximumUnlockedSoldierId - 101 - battleSoldierIconViewArray.Length + 1);
        for (i = 0, j = soldiersToShow; i < battleSoldierIconViewArray.Length; i++, j++) {
            if (battleSoldierIconViewArray[i].Initialize(soldierModelArray[j], battleController, anchorTarget, anchorLeftRelative, gapBetweenIcons, height, powerLabelCenter)) {
                activeIconsCount++;
            }
            // Each later icon anchors to the one before it, while the first anchors to the
            // collection.
            anchorTarget = battleSoldierIconViewArray[i].transform;
            anchorLeftRelative = 1;
        }
        uiWidget.ResetAnchors();
        isAnchorUpdateToBeReset = true;

        return new int[] { gapBetweenIcons, powerLabelCenter, centerFinderWidth };
    }

    private void Update() {
        if (isAnchorUpdateToBeReset) {
            // After one frame of normal layout, anchors recompute only on enable.
            uiWidget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
            uiWidget.ResetAnchors();
            isAnchorUpdateToBeReset = false;
        }
    }

    public void UpdatePower(float currentPower) {
        // Only the first activeIconsCount views are checked; for example, 50 power against a cost
        // of 40 enables that icon.
        for (int i = 0; i < activeIconsCount; i++) {
            battleSoldierIconViewArray[i].SetButtonActive(currentPower >= battleSoldierIconViewArray[i].soldierModel.GetPowerCost());
        }
    }

    public void Activate() {
        foreach (BattleSoldierIconView battleSoldierIconView in battleSoldierIconViewArray) {
            battleSoldierIconView.Activate();
        }
    }

    public void Deactivate() {
        foreach (BattleSoldierIconView battleSoldierIconView in battleSoldierIconViewArray) {
            battleSoldierIconView.Deactivate();
        }
    }
}
