/*
 * Root of the battle GUI. Initialize builds the child views in a fixed order: the health bars
 * return dimensions that are passed to the power, gold and help views, and the soldier icons
 * return geometry that the spell icons need. After setup the class mostly forwards update and show
 * calls from battle code to the right child. It also runs the tutorial flow: ShowTutorial opens
 * the guide after an optional delay and disables every icon, and EndTutorial, which the guide
 * calls, starts or unpauses the battle and re-enables the icons.
 */
using UnityEngine;
using System.Collections;

public class BattleGUIView : MonoBehaviour {
    /**
     * 
     * Fields
     * 
     */
    private BattleGUIHealthBarViewCollection battleGUIHealthBarViewCollection;
    private BattleSoldierIconViewCollection battleSoldierIconViewCollection;
    private BattleSpellIconViewCollection battleSpellIconViewCollection;
    private BattleGUIPowerView battleGUIPowerView;
    private BattleDialogBoxView battleDialogBoxView;
    private BattleGUIGoldView battleGUIGoldView;
    private ExitGameView exitGameView;
    private BattleController battleController;
    private BattleGuide guide;
    private TroopSizeWarning warning;
    private Camera uiCamera;

    private bool isBattleDialogShown = false;
    private bool isTutorialShown = false;
    /**
     * 
     * Methods
     * 
     */
    public void Initialize(float kingHealth, float demonHealth, BattleController battleController, float groundHeightAbsolutePercentage) {
        this.battleController = battleController;

        UIRoot uiRoot = GetComponent<UIRoot>();
        // On a 1920x1080 screen, 1080 / 1920 = 0.5625, and 0.5625 / 0.4256 ≈ 1.3217, so
        // manualHeight = round(320 × 1.3217) = 423.
        float screenFactor = (float) Screen.height / Screen.width / 0.4256f;
        uiRoot.manualHeight = Mathf.RoundToInt(320 * screenFactor);

        // Find a right Camera for UI
        uiCamera = transform.FindChild("Camera").GetComponent<Camera>();

        battleGUIHealthBarViewCollection = transform.FindChild("Health Bars").GetComponent<BattleGUIHealthBarViewCollection>();
        Vector2 dimensions = battleGUIHealthBarViewCollection.Initialize(kingHealth, demonHealth);
        battleSoldierIconViewCollection = transform.FindChild("Soldier Icons").GetComponent<BattleSoldierIconViewCollection>();
        // The returned array is {gapBetweenIcons, powerLabelCenter, centerFinderWidth}, so the
        // spell icons must be set up after the soldier icons.
        int[] iconGeometry = battleSoldierIconViewCollection.Initialize(battleController, groundHeightAbsolutePercentage);
        battleSpellIconViewCollection = transform.FindChild("Spell Icons").GetComponent<BattleSpellIconViewCollection>();
        battleSpellIconViewCollection.Initialize(battleController, groundHeightAbsolutePercentage, iconGeometry[0], iconGeometry[1], iconGeometry[2]);

        // Black label text is used only in the INDIAN region, for both the power and gold views.
        bool blackFont = Warof2Kings.GetCurrentBattleDataModel().GetRegionType() == Wo2KData.MapRegionType.INDIAN;
        battleGUIPowerView = transform.FindChild("Power").GetComponent<BattleGUIPowerView>();
        battleGUIPowerView.Initialize(dimensions, blackFont);
        battleGUIGoldView = transform.FindChild("Gold").GetComponent<BattleGUIGoldView>();
        battleGUIGoldView.Initialize(dimensions, uiCamera, blackFont);
        transform.FindChild("Help").GetComponent<BattleHelpButton>().Initialize(dimensions, this);

        // Passing true also finds inactive children; [0] throws if no such child exists.
        battleDialogBoxView = GetComponentsInChildren<BattleDialogBoxView>(true)[0];
        battleDialogBoxView.Initialize();
        exitGameView = GetComponentsInChildren<ExitGameView>(true)[0];
        exitGameView.Initialize(false, GetComponent<UIRoot>(), this);

        // BattleGuide.Initialize returns the guide itself, which lets the call and the assignment
        // share one line.
        guide = GetComponentsInChildren<BattleGuide>(true)[0].Initialize(this);
        warning = GetComponentsInChildren<TroopSizeWarning>(true)[0];
        warning.Initialize();
    }

    public void ShowTutorial(bool now) {
        // The flag keeps repeated requests from starting a second coroutine until EndTutorial
        // clears it.
        if (!isTutorialShown) {
            isTutorialShown = true;
            StartCoroutine(CR_ShowTutorial(now ? 0f : 0.5f));
        }
    }

    private IEnumerator CR_ShowTutorial(float delay) {
        yield return new WaitForSeconds(delay);
        guide.Show();
        // The icons are disabled only after the guide is shown, so no deploy or spell can fire
        // while it is open.
        battleSoldierIconViewCollection.Deactivate();
        battleSpellIconViewCollection.Deactivate();
    }

    public void EndTutorial() {
        isTutorialShown = false;
        // If the tutorial came up before the battle started, closing it starts the battle;
        // otherwise it only lifts the pause.
        if (!battleController.Battling) {
            battleController.StartBattle();
        } else if (battleController.Paused) {
            battleController.Paused = false;
        }
        battleSoldierIconViewCollection.Activate();
        battleSpellIconViewCollection.Activate();
    }
    
    public bool Paused {
        get {
            return battleController.Paused;
        }
        set {
            battleController.Paused = value;
        }
    }

    public bool IsBattleOn {
        get {
            return battleController.Battling;
        }
    }

    public void BlinkKingHealthBar() {
        battleGUIHealthBarViewCollection.BlinkKingHealthBar();
    }

    /**
     * 
     * Updating Methods 
     * 
     */
    public void UpdateKingGateHealth(float currentKingGateHealth) {
        battleGUIHealthBarViewCollection.UpdateKingGateHealth(currentKingGateHealth);
    }

    public void UpdateDemonGateHealth(float currentDemonGateHealth) {
        battleGUIHealthBarViewCollection.UpdateDemonGateHealth(currentDemonGateHealth);
    }

    public void UpdatePower(float currentPower) {
        battleGUIPowerView.UpdatePower(currentPower);
        // Power also decides which soldier deploy buttons are affordable.
        battleSoldierIconViewCollection.UpdatePower(currentPower);
    }

    public void UpdateGold(float currentGold) {
        battleGUIGoldView.UpdateGold(currentGold);
    }

    public Vector3 GetGoldGUIPosition() {
        return battleGUIGoldView.GetCurrentPosition();
    }

    public void ShowBattleDialogBoxView(bool isVictory, BattleDataModel battleDataModel, float goldCollectedInCurrentBattle) {
        // The exit dialog is closed first so it cannot sit over the result dialog.
        exitGameView.Close();
        // A reward soldier is looked up only on victory; a null model shows the dialog without an
        // icon or name.
        SoldierModel newSoldierModel = isVictory ? battleDataModel.GetNewSoldierModel() : null;
        if (newSoldierModel == null) {
            battleDialogBoxView.Show(isVictory, null, null, goldCollectedInCurrentBattle);
        } else {
            battleDialogBoxView.Show(isVictory, newSoldierModel.GetIconName(0), newSoldierModel.GetName(), goldCollectedInCurrentBattle);
        }
        // Nothing in this class clears this flag, so the help button stays blocked after a result
        // is shown.
        isBattleDialogShown = true;
    }


    public bool IsTutorialShown {
        get {
            return isTutorialShown;
        }
    }

    public bool IsBattleDialogShown {
        get {
            return isBattleDialogShown;
        }
    }

    public bool IsExitDialogShown {
        get {
            return exitGameView.open;
        }
    }

    public void ShowExitDialogView() {
        exitGameView.Show();
    }

    public void ShowTroopSizeWarning() {
        warning.Show();
    }
}
