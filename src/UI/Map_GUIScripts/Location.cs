/*
 * A map marker for one battle location; its id comes from the GameObject's name. Initialize hides
 * the marker unless the location is unlocked, then picks its button sprites and scales its anchors
 * by scaleFactor. Selecting it plays a sound. When neither the story nor the upgrades dialog is
 * open, it shows the loading view and starts the battle a quarter second later.
 */
using UnityEngine;
using System.Collections;

public class Location : MonoBehaviour
{
    public int id;

    private UIButton uiButton;

    private MapGUIManager gui;

    public void Initialize(MapGUIManager gui, float scaleFactor)
    {
        // The object's name must be a plain integer, or int.Parse throws.
        id = int.Parse(gameObject.name);

        gameObject.SetActive(Warof2Kings.ValidateLocationUnlocked(id));

        if (!gameObject.activeSelf)
        {
            return;
        }

        this.gui = gui;

        uiButton = GetComponent<UIButton>();
        uiButton.isEnabled = true;

        // Every outpost uses sprite number 0; other locations use their own id.
        int spriteNumber = Warof2Kings.IsOutpostLocation(id) ? 0 : id;

        uiButton.normalSprite = "location icon unlocked (" + spriteNumber + ")";
        uiButton.pressedSprite = "location icon pressed (" + spriteNumber + ")";
        uiButton.disabledSprite = null;

        UISprite uiSprite = GetComponent<UISprite>();

        uiSprite.spriteName = uiButton.normalSprite;

        UISpriteData spriteData = uiSprite.GetAtlasSprite();

        UIWidget uiWidget = GetComponent<UIWidget>();

        // Left and bottom offsets are scaled from their set values, while right and top become the
        // scaled sprite size. For example, a 40×30 sprite at scale 1.5 gets 60 and 45.
        uiWidget.leftAnchor.absolute = (int)(uiWidget.leftAnchor.absolute * scaleFactor);
        uiWidget.rightAnchor.absolute = (int)(spriteData.width * scaleFactor);

        uiWidget.bottomAnchor.absolute = (int)(uiWidget.bottomAnchor.absolute * scaleFactor);
        uiWidget.topAnchor.absolute = (int)(spriteData.height * scaleFactor);

        uiWidget.ResetAndUpdateAnchors();
    }

    public void GUIE_LocationSelected()
    {
        NGUITools.PlaySound(SoundManager._locationSelected);

        if (!gui.showingStory && !gui.Upgrading)
        {
            StartCoroutine(CR_StartBattle());
        }
    }
    
    private IEnumerator CR_StartBattle()
    {
        gui.ShowLoadingDialogView();

        // The delay lets the loading view appear before StartBattle runs.
        yield return new WaitForSeconds(0.25f);

        Warof2Kings.StartBattle(id);
    }
}
