/*
 * Shows the player's power as a whole number on a child label. Initialize caches the widgets,
 * forces black text when asked and resets the text to "0"; UpdatePower then rewrites it.
 */
using UnityEngine;

/**
 * 
 * VIEW
 * 
 */
public class BattleGUIPowerView : MonoBehaviour {
    /**
     * 
     * Fields
     * 
     */
    private UIWidget powerUIWidget;
    private UIWidget powerIconSpriteUIWidget;
    private UILabel powerLabel;

    /**
     * 
     * Methods
     * 
     */
    public void Initialize(Vector2 dimensions, bool blackFont) {
        powerUIWidget = GetComponent<UIWidget>();
        powerIconSpriteUIWidget = transform.FindChild("Icon").GetComponent<UISprite>();
        powerLabel = transform.FindChild("Label").GetComponent<UILabel>();
        powerLabel.color = blackFont ? Color.black : powerLabel.color;
        powerLabel.text = "0";
    }

    /**
     * 
     * Updating methods 
     * 
     */
    public void UpdatePower(float currentPower) {
        // Mathf.Round sends halves to the even number, so 2.5 shows as 2 and 3.5 as 4.
        powerLabel.text = Mathf.Round(currentPower).ToString();
    }
}
