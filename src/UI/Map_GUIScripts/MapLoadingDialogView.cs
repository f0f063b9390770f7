/*
 * The loading indicator shown while a battle starts: an eight-frame charge animation, one fifth of
 * the screen wide, advanced every 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class MapLoadingDialogView : MonoBehaviour
{
    private MapScrollView map;

    private string[] spriteNames;
    private UISprite uiSprite;

    public void Initialize(MapScrollView map)
    {
        this.map = map;

        spriteNames = new string[8];

        for (int i = 0; i < spriteNames.Length; i++)
        {
            spriteNames[i] = "King Soldier Charge (" + (i + 1) + ")";
        }

        uiSprite = GetComponent<UISprite>();

        uiSprite.spriteName = spriteNames[0];

        int spriteWidth = Screen.width / 5;
        // Keeps the sprite's aspect ratio. For example, an 800-pixel screen gives width 160, and a
        // sprite twice as wide as tall gets height 80. The anchors at plus and minus half center
        // it.
        int spriteHeight = (int)(uiSprite.localSize.y / uiSprite.localSize.x * spriteWidth);

        uiSprite.topAnchor.absolute = spriteHeight / 2;
        uiSprite.bottomAnchor.absolute = -uiSprite.topAnchor.absolute;

        uiSprite.rightAnchor.absolute = spriteWidth / 2;
        uiSprite.leftAnchor.absolute = -uiSprite.rightAnchor.absolute;

        uiSprite.ResetAndUpdateAnchors();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        StartCoroutine(CR_Animate());
    }

    private IEnumerator CR_Animate()
    {
        WaitForSeconds delay = new WaitForSeconds(0.1f);

        // Runs for 1000 frames, about 100 seconds. The modulo wraps the frame index within the
        // eight names.
        for (int i = 0, index = 0; i < 1000; i++)
        {
            index = (i + 1) % spriteNames.Length;

            uiSprite.spriteName = spriteNames[index];

            yield return delay;
        }
    }
}
