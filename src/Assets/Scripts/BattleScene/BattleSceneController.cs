/*
 * Sets up the battle scene in Start and then relays power, gold and result updates to the GUI.
 * Start resets the per-battle id counter and reads the current battle data. It then initializes
 * the controller, camera, field, background, both gates, the king, the touch area and the GUI, in
 * an order where each step uses earlier results. Ground heights come from the battlefield view,
 * and gate healths feed the GUI. The GUI must exist before the gates receive it. Finally the king
 * and gates are handed to the controller and the battle starts. Escape opens the exit dialog.
 */
using UnityEngine;


public class BattleSceneController : MonoBehaviour {
    /**
     * 
     * Fields 
     * 
     */
    private BattleDataModel battleDataModel;
    /// <summary>
    /// This static counter is shared by every instance; starting at -1 makes the first id 0.
    /// </summary>
    private static int soldierId = -1;

    public BattleCamera battleCamera;
    public BattleFieldView battlefieldView;
    public DemonGate demonGate;
    public KingGate kingGate;
    public BackgroundView backgroundView;
    public King king;
    public TouchArea touchArea;
    public BattleGUIView battleGUIView;

    private BattleController battleController;

    /**
     * 
     * Methods
     * 
     */
    public static int GetBattleSessionUniqueSoldierId() {
        soldierId = soldierId + 1;
        return soldierId;
    }

    public static void ResetBattleSessionUniqueSoldierId() {
        soldierId = -1;
    }

    private void Start () {
        // Resetting the counter here gives the demon gate id 0, the king gate 1 and the king 2.
        ResetBattleSessionUniqueSoldierId();
        battleDataModel = Warof2Kings.GetCurrentBattleDataModel();
        battleController = GetComponent<BattleController>();
        battleController.Initialize(this);
    
        battleCamera.Initialize();
        // The final flag is true only for the ASIAN and WESTERN regions.
        battlefieldView.Initialize(1, battleCamera, battleDataModel.GetTerrainSprite(), battleDataModel.GetRegionType() == Wo2KData.MapRegionType.ASIAN || battleDataModel.GetRegionType() == Wo2KData.MapRegionType.WESTERN);
        backgroundView.Initialize(battlefieldView.groundHeightAbsolute, battleCamera, battleDataModel.GetBackgroundSprite());
        
        demonGate.Initialize(GetBattleSessionUniqueSoldierId(), battlefieldView.groundHeight, battleCamera, battleController, battleDataModel.GetDemonGateHealth());
        kingGate.Initialize(GetBattleSessionUniqueSoldierId(), battlefieldView.groundHeight, battleCamera, battleController);

        king.Initialize(GetBattleSessionUniqueSoldierId(), battlefieldView.groundHeight, battleCamera, battleController, demonGate, kingGate, demonGate);

        touchArea.Initialize(king, battlefieldView.groundHeightAbsolute, battleCamera, battleController);

        // The ground height is passed as a fraction of the camera view height: a ground of 2 with
        // a view height of 10 gives 0.2.
        battleGUIView.Initialize(kingGate.currentHealth, demonGate.currentHealth, battleController, battlefieldView.groundHeightAbsolute/battleCamera.viewSize.y);
        kingGate.SetBattleGUIView(battleGUIView);
        demonGate.SetBattleGUIView(battleGUIView);

        battleController.SetKingAndGates(king, kingGate, demonGate);
        battleController.StartBattle();
    }

    /**
     * 
     * Methods called by walls
     * 
     */
    public void ShowBattleEndedDialog(bool victory, float collectedGoldAmount) {
        if (victory) {
            battleGUIView.ShowBattleDialogBoxView(true, battleDataModel, collectedGoldAmount);
        } else {
            // A defeat always reports 0 gold, whatever amount was collected.
            battleGUIView.ShowBattleDialogBoxView(false, battleDataModel, 0f);
        }
    }

    public void UpdatePowerView(float currentPower) {
        battleGUIView.UpdatePower(currentPower);
    }

    public void UpdateGoldView(float currentGold) {
        battleGUIView.UpdateGold(currentGold);
    }

    public Vector3 GetGoldGUIPosition() {
        return battleGUIView.GetGoldGUIPosition();
    }

    void Update() {
        // Unity also reports the Android back button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            battleGUIView.ShowExitDialogView();
        }
    }
}
