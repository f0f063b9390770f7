/*
 * Opens the tutorial at once when help is pressed, unless the battle result or exit dialog is
 * showing; Initialize only stores the GUI view.
 */
using UnityEngine;

public class BattleHelpButton : MonoBehaviour {
    private BattleGUIView battleGUIView;

    public void Initialize(Vector2 dimensions, BattleGUIView battleGUIView) {
        this.battleGUIView = battleGUIView;
    }

    public void GUIE_HelpButtonPressed() {
        if (!battleGUIView.IsBattleDialogShown && !battleGUIView.IsExitDialogShown) {
            SoundManager.PlayButtonClickSound();
            battleGUIView.ShowTutorial(true);
        }
    }
}
