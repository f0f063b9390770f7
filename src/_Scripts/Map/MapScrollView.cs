/*
 * Sizes the map sprite to the screen height while keeping its aspect ratio, and initialises each
 * Location with the resulting scale ratio. It then scrolls the map according to the player's
 * current location. It also tracks whether a dialog is open, for other map code to query.
 */
using UnityEngine;

public class MapScrollView : MonoBehaviour {
	private Location[] locations;

	private bool isDialogOpen = false;

	public void Initialize(MapGUIManager guiManager) {
		float minHeight = guiManager.transform.GetComponent<UIRoot>().minimumHeight;
		
		UIWidget map = transform.FindChild("Map").GetComponent<UIWidget>();
		
		// The height never drops below the UIRoot minimum, so the ratio is at least 1; for
		// example, a 1080 screen with a 720 minimum gives 1.5.
		float desiredHeight = Mathf.Max(Screen.height, minHeight);
		float ratio = desiredHeight / minHeight;
		
		UISpriteData spriteData = map.transform.GetComponent<UISprite>().GetAtlasSprite();
		// Keeps the sprite's width-to-height ratio at the chosen height.
		float boundaryWidth = desiredHeight / spriteData.height * spriteData.width;
		
		map.rightAnchor.absolute = (int) boundaryWidth;
		map.topAnchor.absolute = 0;
		map.bottomAnchor.absolute = 0;
		map.leftAnchor.absolute = 0;
		map.ResetAndUpdateAnchors();
		
		locations = map.transform.GetComponentsInChildren<Location>(true);
		foreach(Location location in locations) {
			location.Initialize(guiManager, ratio);
		}
		
		float x = 0f;
		int id = Warof2Kings.playerModel.currentLocation;
		// Locations 1–15 show the map's left edge, 16–35 scroll by a quarter of 90% of the map
		// width, and higher ids by half. For example, location 20 on a 2000-wide map shifts by
		// 450.
		float startingX = map.localSize.x * 0.9f;
		if(id <= 15) x = 0f;
		else if(id <= 35) x = startingX / 4f;
		else x = startingX / 2f;
		
		map.leftAnchor.absolute = (int) -x;
		map.ResetAndUpdateAnchors();
	}
	
	public bool IsDialogOpen() {
		return isDialogOpen;
	}
	
	public void ShowLoadingDialogView() {
		isDialogOpen = true;
	}
	
	public void ShowUpgradesDialog() {
		isDialogOpen = true;
	}
	
	public void CloseUpgradesDialog() {
		isDialogOpen = false;
	}
	
	public void ShowExitDialog() {
		isDialogOpen = true;
	}
	
	public void CloseExitDialog() {
		isDialogOpen = false;
	}
	
	/// <summary>
	/// Ids are 1-based: id 1 maps to the first Location found among the children.
	/// </summary>
	public Transform GetLocationTransform(int id) {
		return locations[id - 1].transform;
	}
}
