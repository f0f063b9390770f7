/*
 * Lays out the two gate health bars and a region sigil across the top of the battle GUI, then
 * forwards health changes and blink requests to the matching bar. Initialize must run before any
 * other call, because it finds and caches the child bar views that the update methods write to. It
 * sizes the bars from the screen width and returns a vector that the caller uses as layout
 * dimensions for other widgets.
 */
using UnityEngine;

public class BattleGUIHealthBarViewCollection : MonoBehaviour {
    /**
     * 
     * Fields 
     * 
     */
    private BattleGUIHealthBarView kingGateHealthBarView;
    private BattleGUIHealthBarView demonGateHealthBarView;

    /**
     * 
     * Methods
     * 
     */
    public Vector2 Initialize(float kingHealth, float demonHealth) {
        kingGateHealthBarView = transform.Find("King Health Bar").GetComponent<BattleGUIHealthBarView>();
        demonGateHealthBarView = transform.Find("Demon Health Bar").GetComponent<BattleGUIHealthBarView>();
        UIWidget uiWidget = GetComponent<UIWidget>();
        // The bar strip takes 45% of the screen width, so a 1000-pixel-wide screen gives a width
        // of 450.
        int width = (int) (Screen.width * 0.45f);
        int height = (int) (Screen.height * 0.15f);

        UISprite sigil = transform.FindChild("sigil").GetComponent<UISprite>();
        // Only these five region types change the sigil; any other value keeps the sprite set on
        // the prefab.
        switch (Warof2Kings.GetCurrentBattleDataModel().GetRegionType()) {
            case Wo2KData.MapRegionType.ARAB:
                sigil.spriteName = "great desert battle sigil";
                break;
            case Wo2KData.MapRegionType.ASIAN:
                sigil.spriteName = "dragon islands sigil";
                break;
            case Wo2KData.MapRegionType.DEMON:
                sigil.spriteName = "demon sigil";
                break;
            case Wo2KData.MapRegionType.INDIAN:
                sigil.spriteName = "mystic jungles sigil";
                break;
            case Wo2KData.MapRegionType.WESTERN:
                sigil.spriteName = "frozen north battle sigil";
                break;
        }

        // Integer math with a width of 450 gives a sigil of 56 and two bars of (450 - 56) / 2 =
        // 197 each.
        int sigilWidth = width / 8;
        int barWidth = (width - sigilWidth) / 2;
        int fontSize = (uiWidget.topAnchor.absolute - uiWidget.bottomAnchor.absolute) / 3;
        
        kingGateHealthBarView.Initialize(kingHealth, 0, barWidth, fontSize);
        // The two bars get mirrored offsets (barWidth and -barWidth) in opposite argument
        // positions, so they extend from the sigil toward opposite sides.
        demonGateHealthBarView.Initialize(demonHealth, -barWidth, 0, fontSize);

        // X centres the used strip on screen: (1000 - (56 + 394)) / 2 = 275; Y is the widget's
        // anchored height.
        return new Vector2((Screen.width - (sigilWidth + barWidth * 2)) / 2, uiWidget.topAnchor.absolute - uiWidget.bottomAnchor.absolute);
    }

    public void BlinkKingHealthBar() {
        kingGateHealthBarView.Blink();
    }

    /**
     * 
     * Updating Methods 
     * 
     */
    public void UpdateKingGateHealth(float currentKingGateHealth) {
        kingGateHealthBarView.Health = currentKingGateHealth;
    }

    public void UpdateDemonGateHealth(float currentDemonGateHealth) {
        demonGateHealthBarView.Health = currentDemonGateHealth;
    }
}
