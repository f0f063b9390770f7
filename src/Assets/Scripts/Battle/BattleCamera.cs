/*
 * Measures the camera's visible area in world units, then keeps the camera's x position on the
 * king within limits taken from the battlefield edges. Initialize must run before
 * SetScrollBoundaries, which reads viewSize. Following also needs SetKing and StartFollowing.
 */
using UnityEngine;

public class BattleCamera : MonoBehaviour {
	
	public Vector3 viewSize;
	public float battleArenaWidthAbsolute,
				 battleArenaHeightAbsolute;
	public Vector3 currentCenter;
	public float topMostPointY;
	public float leftMostPointX;
	public float[] scrollBoundaries;
	public float[] screenBoundaries;
	
	private Camera c;
	private bool scrolling;
	private Vector3 scrollPositionVector;
	private Rigidbody2D rb;
	private Vector2 velocity;
	private King king;
	private bool isFollowingCamera;
	private AudioSource audioSource;
	
	void Awake() {
		BackgroundMusic.Pause();
	}
	
	public void Initialize() {
		c = GetComponent<Camera>();
		// The viewport corners (0,0) and (1,1) mapped into world space give the visible width and
		// height.
		Vector3 minVector = c.ViewportToWorldPoint(Vector3.zero);
		Vector3 maxVector = c.ViewportToWorldPoint(Vector3.one);
		viewSize = maxVector - minVector;
		viewSize.z = 0f;
		currentCenter = c.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));
		
		rb = GetComponent<Rigidbody2D>();
		velocity = Vector2.zero;
		scrollPositionVector = transform.position;
		
		topMostPointY = currentCenter.y + viewSize.y / 2;
		leftMostPointX = currentCenter.x - viewSize.x / 2;
	}

	public void SetScrollBoundaries(float[] scrollBoundaries, float groundHeightAbsolute) {
		screenBoundaries = scrollBoundaries;
		
		battleArenaWidthAbsolute = screenBoundaries[1] - screenBoundaries[0];
		battleArenaHeightAbsolute = this.viewSize.y - groundHeightAbsolute;

		// Each limit is moved inward by half the view width, so the view never shows past the
		// field; for example, a field from -10 to 30 with a view width of 16 lets the camera
		// centre range from -2 to 22.
		this.scrollBoundaries = new float[2] {
			scrollBoundaries[0] + viewSize.x / 2f,
			scrollBoundaries[1] - viewSize.x / 2f
		};
	}
	
	public void SetKing(King king) {
		this.king = king;
	}
	
	public void StartFollowing() {
		isFollowingCamera = true;
	}
	
	public void StopFollowing() {
		isFollowingCamera = false;
	}
	
	void Update() {
		if (isFollowingCamera) {
			// Only x follows the king; y and z keep the values captured in Initialize.
			scrollPositionVector.x = Mathf.Clamp(king.transform.position.x, scrollBoundaries[0], scrollBoundaries[1]);
            transform.position = scrollPositionVector;
		}
	}
}
