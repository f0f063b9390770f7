/*
 * Floats an object upward from a given point until it passes the top of the main camera view, then
 * destroys it.
 */
using UnityEngine;
using System.Collections;

public class DieAnimation : MonoBehaviour {
    private float topMostPointY;
	private WaitForSeconds riseDelay = new WaitForSeconds(0.1f);
    private Vector3 positionVector;

	public DieAnimation () {
	}

    public void Show(Vector3 position) {
        BattleCamera battleCamera = Camera.main.GetComponent<BattleCamera>();
        // The top edge is computed once, so later camera moves do not change it.
        topMostPointY = battleCamera.currentCenter.y + battleCamera.viewSize.y / 2;

        transform.position = positionVector = position;

        StartCoroutine(Rise());
    }

    private IEnumerator Rise() {
        while (transform.position.y < topMostPointY) {
            yield return riseDelay;
            // Steps of 0.2 every 0.1 seconds make the object rise at about 2 units per second.
            positionVector.y += 0.2f;
            transform.position = positionVector;
        }
        Destroy(gameObject);
    }
}
