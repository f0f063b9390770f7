using UnityEngine;


public class BattleFieldView : MonoBehaviour {
	
	public Sprite[] terrainSpritesArray;
	private SpriteRenderer[] partsSpriteRendererArray;
	private BoxCollider2D boxCollider2D;
	private BattleCamera battleCamera;

	public float groundHeight;
	public float groundHeightAbsolute;
	
	public void Initialize(int terrain, BattleCamera battleCamera, Sprite battlefieldSprite, bool flipForAlignment) {
		this.battleCamera = battleCamera;

		// obtain the scene components
		partsSpriteRendererArray = GetComponentsInChildren<SpriteRenderer>();

		// set the image sprite of each battlefield part
		foreach(SpriteRenderer spriteRenderer in partsSpriteRendererArray) {
			spriteRenderer.sprite = battlefieldSprite;
		}
		
		// calculate how many should be the scale factor of a battlefield part so that they fit nicely in the camera view
		Vector3 terrainSize = partsSpriteRendererArray[0].sprite.bounds.size;
		// Each part is a quarter of the view height, e.g. view 10 and sprite height 5 give 0.5.
		float fitScaleFactor = battleCamera.viewSize.y / terrainSize.y / 4;
		Vector3 scale = new Vector3(fitScaleFactor, fitScaleFactor, 1f);
		
		// the position increment
		Vector3 increment = new Vector3(fitScaleFactor * terrainSize.x, 0f, 0f) * 0.98f;
		
		// compute the positions, for every image sprite part
		transform.position = -new Vector3(0, battleCamera.viewSize.y / 2 - terrainSize.y * fitScaleFactor / 2, 0);
		for (int i=0; i < partsSpriteRendererArray.Length; i ++) {
			// With flipForAlignment, odd-indexed parts are mirrored so adjacent edges match.
			partsSpriteRendererArray[i].transform.localScale = new Vector3(scale.x * (!flipForAlignment ? 1 : Mathf.Pow(-1, i)), scale.y, scale.z);
			
			if (i > 0) {
				partsSpriteRendererArray[i].transform.localPosition = partsSpriteRendererArray[i - 1].transform.localPosition + increment;
			}
			else {
				partsSpriteRendererArray[i].transform.localPosition = -new Vector3(battleCamera.viewSize.x / 2, 0, 0) + increment / 2;
			}
		}
		
		// the minimum and maximum X values of the battlefield, measured in absolute battle terms
		float[] battlefieldXValues = new float[2] {
			(partsSpriteRendererArray[0].transform.position - increment / 2).x,
			(partsSpriteRendererArray[partsSpriteRendererArray.Length - 1].transform.position + increment / 2).x
		};
		
		// calculate scaling and use it to align a battle usable terrain with the bottom of the camera view
		this.groundHeight = battleCamera.currentCenter.y - battleCamera.viewSize.y / 2 + terrainSize.y * fitScaleFactor * 3 / 4;
		this.groundHeightAbsolute = terrainSize.y * fitScaleFactor * 3 / 4;
		
		boxCollider2D = GetComponent<BoxCollider2D>();
		boxCollider2D.size = new Vector2(battlefieldXValues[1] - battlefieldXValues[0], groundHeightAbsolute);
		// Centres the collider on the lower 3/4 of the strip. E.g. terrain height 2.5 gives ground
		// 1.875 and offset Y -0.3125.
		boxCollider2D.offset = new Vector2(battlefieldXValues[0] + boxCollider2D.size.x / 2, -(terrainSize.y * fitScaleFactor - groundHeightAbsolute) / 2);
		
		// Must follow the ground height calculation, since the camera derives the arena height
		// from it.
		battleCamera.SetScrollBoundaries(battlefieldXValues, groundHeightAbsolute);
	}
}
