/*
 * Starts the map scene. It initializes the camera, GUI manager and map in that order, then the
 * pointer, which reads the map's location transforms. Pressing Escape opens the exit dialog.
 */
using UnityEngine;

public class MapSceneController : MonoBehaviour
{
    public MapCamera c;
    public MapScrollView map;
    public MapGUIManager guiManager;

    public bool isUpgradeDialogOpen = false;

    void Start()
    {
        c.Initialize();

        guiManager.Initialize(map);

        map.Initialize(guiManager);
        
        guiManager.ShowPointer(this);
    }

    public Transform GetNextLocation()
    {
        // Once battle 50 is won, it points at the current location. Otherwise it points at the
        // highest unlocked location, capped at 50.
        if (Warof2Kings.playerModel.maximumWonBattleId == 50)
        {
            return map.GetLocationTransform(Warof2Kings.playerModel.currentLocation);
        }

        return map.GetLocationTransform(Mathf.Min(Warof2Kings.playerModel.HighestUnlockedLocationId, 50));
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            guiManager.ShowExitDialogView();
        }
    }
}
