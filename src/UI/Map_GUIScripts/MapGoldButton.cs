/*
 * Shows the player's gold on the map. Pressing it opens the upgrades dialog unless a map dialog or
 * the story is showing.
 */
using UnityEngine;

public class MapGoldButton : MonoBehaviour
{
    private UIWidget buttonWidget;
    private UIWidget icon;
    private UILabel label;

    private MapGUIManager guiManager;
    private MapScrollView map;
    
    public void Initialize(MapGUIManager guiManager, MapScrollView map)
    {
        this.guiManager = guiManager;
        
        this.map = map;

        buttonWidget = GetComponent<UIWidget>();
        icon = transform.FindChild("Gold Icon").GetComponent<UIWidget>();
        label = transform.FindChild("Gold Value").GetComponent<UILabel>();

        label.overflowMethod = UILabel.Overflow.ShrinkContent;

        // Font size grows with the screen but never drops below the set size. It is the square
        // root of the label area, scaled by height/266 and width/625, divided by 5. For example, a
        // 100×20 label on a 625×266 screen gives sqrt(400) = 20.
        label.fontSize = Mathf.Max(label.fontSize, Mathf.RoundToInt(Mathf.Sqrt(label.localSize.y * (Screen.height / 266f) * label.localSize.x * (Screen.width / 625f) / 5f)));

        Refresh();
    }

    public void Refresh()
    {
        label.text = Warof2Kings.playerModel.Gold.ToString(); 
    }

    public void GUIE_ShowUpgradesDialog()
    {
        SoundManager.PlayButtonClickSound();

        if (!map.IsDialogOpen() && !guiManager.showingStory)
        {
            guiManager.ShowUpgradesDialogView();
        }
    }
}
