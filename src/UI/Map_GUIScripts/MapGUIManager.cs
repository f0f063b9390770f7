/*
 * Holds the map screen's UI panels. Initialize takes the scroll map, sets up the loading, gold,
 * upgrades and exit views found among its children, and shows the story. Each Show and Close
 * method tells the map before changing its view. The upgrading flag blocks location selection
 * while the upgrades dialog is open, and upgraded marks changes that are saved once, on close.
 */
using UnityEngine;

public class MapGUIManager : MonoBehaviour
{
    private MapGoldButton goldButton;
    private MapUpgradesDialogView upgradesDialogView;

    public MapLoadingDialogView mapLoadingDialogView;
    public MapExitGameView exitGameView;

    private MapScrollView map;
    public bool showingStory;

    public bool upgrading;
    public bool upgraded;

    public void Initialize(MapScrollView map)
    {
        this.map = map;

        mapLoadingDialogView.Initialize(map);

        // Passing true includes inactive children. Indexing [0] requires at least one to exist.
        goldButton = GetComponentsInChildren<MapGoldButton>(true)[0];
        goldButton.Initialize(this, map);

        upgradesDialogView = GetComponentsInChildren<MapUpgradesDialogView>(true)[0];
        upgradesDialogView.Initialize(this);
        
        exitGameView = GetComponentsInChildren<MapExitGameView>(true)[0];
        exitGameView.Initialize(true, GetComponent<UIRoot>(), this);

        Story story = transform.FindChild("Story").GetComponent<Story>().Initialize(this);
        story.Show();
    }

    public void ShowPointer(MapSceneController mapSceneController)
    {
        GetComponentInChildren<MapNextLocationPointer>().
            Initialize().PointAt(mapSceneController.GetNextLocation());
    }

    public void Refresh()
    {
        goldButton.Refresh();
    }

    public void ShowLoadingDialogView()
    {
        map.ShowLoadingDialogView();

        mapLoadingDialogView.Show();
    }

    public void ShowUpgradesDialogView()
    {
        upgrading = true;

        map.ShowUpgradesDialog();

        upgradesDialogView.Show();
    }

    public bool Upgrading
    {
        get
        {
            return upgrading;
        }
    }

    public void CloseUpgradesDialogView()
    {
        upgrading = false;
        
        // Saves only if something was upgraded, then clears the flag so later closes do not save
        // again.
        if (upgraded)
        {
            Warof2Kings.SaveUpgrades();

            upgraded = false;
        }

        map.CloseUpgradesDialog();
        upgradesDialogView.Close();
    }

    public void ShowExitDialogView()
    {
        map.ShowExitDialog();
        exitGameView.Show();
    }

    public void CloseExitDialogView()
    {
        map.CloseExitDialog();
        exitGameView.Close();
    }
}
