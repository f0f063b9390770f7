/*
 * Gives every child SpriteRenderer the same background sprite. It scales each one to fill the
 * camera height above the terrain, then lays them out left to right from the battlefield's left
 * edge.
 */
using UnityEngine;

public class BackgroundView : MonoBehaviour {

	private SpriteRenderer[] spriteRendererArray;

	public void Initialize(float terrainHeight, BattleCamera battleCamera, Sprite backgroundSprite) {
		spriteRendererArray = GetComponentsInChildren<SpriteRenderer>();
		
		foreach (SpriteRenderer sr in spriteRendererArray) {
			sr.sprite = backgroundSprite;
		}

		// All children share one sprite, so the first one's bounds set the size for all of them;
		// for example, view height 10, terrain 2 and sprite height 4 give a scale of 2.
		Vector2 billboardSize = spriteRendererArray[0].sprite.bounds.size;
		float scaleFactor = (battleCamera.viewSize.y - terrainHeight) / billboardSize.y;
		Vector3 scale = new Vector3(scaleFactor, scaleFactor, 1f);
		// Each step is 99% of a scaled tile width, so neighbouring tiles overlap slightly.
		Vector3 increment = new Vector3(billboardSize.x * scaleFactor, 0f, 0f) * 0.99f;
		
		for (int i=0; i < spriteRendererArray.Length; i++) {
			spriteRendererArray[i].transform.localScale = scale;
			
			if (i > 0) {
				spriteRendererArray[i].transform.position = spriteRendererArray[i-1].transform.position + increment;
			}
			else {
				// screenBoundaries must already be set by SetScrollBoundaries; the tile's bottom
				// edge sits terrainHeight above the view's bottom edge.
				spriteRendererArray[i].transform.position = new Vector3(battleCamera.screenBoundaries[0] + increment.x / 2, battleCamera.currentCenter.y - battleCamera.viewSize.y / 2 + terrainHeight + scaleFactor * billboardSize.y / 2, 0f);
			}
		}
	}
}
