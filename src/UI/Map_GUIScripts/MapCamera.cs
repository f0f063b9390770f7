/*
 * The map scene's camera. It starts background music on Awake, turns on the camera object and its
 * audio listener in Initialize, and reports the view size in world units.
 */
using UnityEngine;

public class MapCamera : MonoBehaviour
{
    private float leftScrollBoundary;
    private float rightScrollBoundary;

    private Camera c;

    private Vector3 viewSize = Vector3.zero;

    void Awake()
    {
        BackgroundMusic.Play();
    }

    public void Initialize()
    {
        if (c == null)
        {
            c = GetComponent<Camera>();
        }
        
        gameObject.SetActive(true);

        GetComponent<AudioListener>().enabled = true;
    }

    /// <summary>
    /// Fetches the Camera on first use, so this works even before Initialize. The size is the
    /// world-space difference between viewport corners (0,0) and (1,1).
    /// </summary>
    public Vector3 GetViewSize()
    {
        if (c == null)
        {
            c = GetComponent<Camera>();
        }

        Vector3 bottomLeft = c.ViewportToWorldPoint(Vector3.zero);
        Vector3 topRight = c.ViewportToWorldPoint(new Vector3(1f, 1f, 0));

        return viewSize = topRight - bottomLeft;
    }
}
