/*
 * A bobbing pointer above the next location to play. Initialize scales its gap, step and height by
 * screen height over 266 and must run before PointAt. PointAt anchors the pointer's sides to the
 * location and starts an endless coroutine that steps through five frames and shifts the pointer
 * every 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class MapNextLocationPointer : MonoBehaviour
{
    private UISprite pointer;
    private string[] sprites = new string[] { "pointer 0", "pointer 1", "pointer 2", "pointer 3", "pointer 4" };

    private int maxBottomGap = 20;
    private int oscillationStep = 10;
    private int height = 50;
    private WaitForSeconds delay = new WaitForSeconds(0.2f);

    public MapNextLocationPointer Initialize()
    {
        float scaleFactor = Screen.height / 266f;

        maxBottomGap = (int)(scaleFactor * maxBottomGap);
        // The step is half the scaled gap. For example, a 532-pixel screen gives factor 2, gap 40,
        // step 20 and height 100.
        oscillationStep = maxBottomGap / 2;
        height = (int)(scaleFactor * height);

        pointer = GetComponent<UISprite>();
        pointer.enabled = true;

        pointer.spriteName = sprites[2];

        return this;
    }

    public void PointAt(Transform nextLocation)
    {
        pointer.leftAnchor.target = nextLocation;
        pointer.leftAnchor.absolute = 0;

        pointer.rightAnchor.target = nextLocation;
        pointer.rightAnchor.absolute = 0;

        pointer.bottomAnchor.target = nextLocation;

        // Western-region locations anchor the bottom at 75% of the location's height instead of a
        // zero offset.
        if (Warof2Kings.IsNextLocationWesternRegion())
        {
            pointer.bottomAnchor.relative = 0.75f;
        }
        else
        {
            pointer.bottomAnchor.absolute = 0;
        }

        // The top is anchored to the pointer itself, so it stays height units above the bottom.
        pointer.topAnchor.target = transform;
        pointer.topAnchor.absolute = height;

        pointer.ResetAndUpdateAnchors();

        pointer.spriteName = sprites[2];

        StartCoroutine(CR_Oscillate());
    }

    private IEnumerator CR_Oscillate()
    {
        // The frame index runs 2, 3, 4, 3, 2, 1, 0, 1, 2 and repeats. The step's sign flips at
        // each end and is made positive again at 2, so each cycle moves up two, down two, up two
        // and down two, ending where it started.
        for (int i = 2, dir = 1; true; )
        {
            if (i == sprites.Length - 1)
            {
                dir = -1;
                oscillationStep *= -1;
            }
            else if (i == 0)
            {
                dir = 1;
                oscillationStep *= -1;
            }
            else if (i == 2)
            {
                oscillationStep = Mathf.Abs(oscillationStep);
            }

            i += dir;

            pointer.spriteName = sprites[i];
            MoveUp(oscillationStep);
            yield return delay;
        }
    }

    /// <summary>
    /// Moves the bottom offset and then re-applies the height, so the whole pointer shifts.
    /// </summary>
    private void MoveUp(int delta)
    {
        pointer.bottomAnchor.absolute += delta;
        pointer.topAnchor.absolute = height;

        pointer.ResetAndUpdateAnchors();
    }
}
