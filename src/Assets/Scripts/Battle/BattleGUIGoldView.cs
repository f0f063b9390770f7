/// <summary>
/// Battle gold value element GUI.
/// </summary>
using UnityEngine;

public class BattleGUIGoldView : MonoBehaviour {
	
	private UIWidget goldUIWidget;
	private UIWidget goldIconSpriteUIWidget;
	private UILabel goldLabel;

	private Vector3 position;
	private Camera uiCamera;
	private Vector2 viewportPoint;

	/// <summary>
	/// Initialize the specified dimensions, uiCamera and blackFont.
	/// </summary>
	/// <param name="dimensions">Dimensions.</param>
	/// <param name="uiCamera">User interface camera.</param>
	/// <param name="blackFont">If set to <c>true</c> black font.</param>
	public void Initialize(Vector2 dimensions, Camera uiCamera, bool blackFont) {
		goldUIWidget = GetComponent<UIWidget>();
		goldIconSpriteUIWidget = transform.FindChild("Icon").GetComponent<UISprite>();
		goldLabel = transform.FindChild("Label").GetComponent<UILabel>();
		// With blackFont false, the label keeps the colour set on it in the scene.
		goldLabel.color = blackFont ? Color.black : goldLabel.color;
		position = Vector3.zero;
		this.uiCamera = uiCamera;
		
		UpdateGold(0f);
	}

	/// <summary>
	/// Updates the gold.
	/// </summary>
	/// <param name="currentGold">Current gold.</param>
	public void UpdateGold(float currentGold) {
		goldLabel.text = currentGold.ToString();
	}
	
	/// <summary>
	/// Gets the current position.
	/// </summary>
	/// <returns>The current position.</returns>
	public Vector3 GetCurrentPosition() {
		// Maps the icon from UI camera space to main camera world space: UI world to viewport,
		// then viewport to world. Z is then zeroed to sit on the 2D battle plane.
		position = Camera.main.ViewportToWorldPoint(uiCamera.WorldToViewportPoint(goldIconSpriteUIWidget.transform.TransformPoint(Vector3.zero)));
		position.z = 0f;
		
		return position;
	}
}
