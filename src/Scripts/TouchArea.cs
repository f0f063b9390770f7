/*
 * Stretches an input area across the camera view above the terrain and forwards presses to the
 * king: a press during battle sends him to the pressed world x, and any release stops him.
 */
using UnityEngine;

public class TouchArea : MonoBehaviour {
	private King king;
	private BattleCamera battleCamera;
	private BattleController battleController;
	private Touch touch;
	
	public void Initialize(King king, float terrainHeightAbsolute, BattleCamera battleCamera, BattleController battleController) {
		this.king = king;
		this.battleCamera = battleCamera;
		this.battleController = battleController;
		
		// Height is the view height less the terrain and a strip of 15% of the view left free at
		// the top.
		transform.localScale = new Vector3(
			battleCamera.screenBoundaries[1] - battleCamera.screenBoundaries[0],
			battleCamera.viewSize.y - terrainHeightAbsolute - battleCamera.viewSize.y * 0.15f, 1);

		transform.position = new Vector3(
			battleCamera.currentCenter.x - battleCamera.viewSize.x / 2f + transform.localScale.x / 2f,
			battleCamera.currentCenter.y - battleCamera.viewSize.y / 2f + terrainHeightAbsolute + transform.localScale.y / 2f,
			-5);
	}

	void OnMouseDown() {
		if (battleController.Battling) {
			king.MoveTo(Camera.main.ScreenToWorldPoint(Input.mousePosition).x);
		}
	}
	
	void OnMouseUp() {
		king.StopMoving();
	}
}
