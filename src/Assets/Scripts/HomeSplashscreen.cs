using UnityEngine;

public class HomeSplashscreen:MonoBehaviour
{
    void Start()
    {
        // Resizing window to make a full screen.
        Vector2 size = GetComponent<SpriteRenderer>().bounds.size;
        // Scale so the sprite's height fills the camera's view, e.g. orthographicSize 5 and a
        // 2-unit sprite give a scale of 5.
        float newScaler = Camera.main.orthographicSize * 2f / size.y;

        transform.localScale = new Vector3(newScaler, newScaler, 1f);
    }
}
