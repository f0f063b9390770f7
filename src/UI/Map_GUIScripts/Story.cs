/*
 * Shows on the map the first story, taken in the array's order, whose location is unlocked and
 * which the player has not seen, and records it as the active one. Closing the story marks it
 * seen, hides it and saves the game. When no story qualifies, the whole story object is hidden.
 */
using UnityEngine;

public class Story : MonoBehaviour
{
    private readonly int[] storyIds = { 1, 2, 3, 48, 50 };

    private MapGUIManager gui;
    private GameObject panel;

    public Story Initialize(MapGUIManager gui)
    {
        this.gui = gui;

        return this;
    }

    public void Show()
    {
        foreach (int id in storyIds)
        {
            // The story id is compared with the highest unlocked location id, so story 48 waits
            // until location 48 is unlocked.
            if (Warof2Kings.playerModel.HighestUnlockedLocationId >= id && !IsShown(id))
            {
                Warof2Kings.playerModel.activeStoryState = id;

                panel = transform.FindChild("Story " + id).gameObject;
                panel.SetActive(true);
                gameObject.SetActive(true);

                gui.showingStory = true;
                return;
            }
        }

        gameObject.SetActive(false);
    }

    public void GUIE_Close()
    {
        NGUITools.PlaySound(SoundManager._storyClick);

        // This relies on Show having opened a panel, as panel is set only there.
        SetShown(Warof2Kings.playerModel.activeStoryState);

        panel.SetActive(false);
        gameObject.SetActive(false);

        gui.showingStory = false;

        Warof2Kings.SaveGame();
    }

    private bool IsShown(int id)
    {
        PlayerModel playerModel = Warof2Kings.playerModel;

        switch (id)
        {
            case 1: return playerModel.story_1_shown;
            case 2: return playerModel.story_2_shown;
            case 3: return playerModel.story_3_shown;
            case 48: return playerModel.story_48_shown;
            // Every id not matched above, 50 included, maps to story 50's flag, and SetShown below
            // keeps the same mapping.
            default: return playerModel.story_50_shown;
        }
    }

    private void SetShown(int id)
    {
        PlayerModel playerModel = Warof2Kings.playerModel;

        switch (id)
        {
            case 1: playerModel.story_1_shown = true; break;
            case 2: playerModel.story_2_shown = true; break;
            case 3: playerModel.story_3_shown = true; break;
            case 48: playerModel.story_48_shown = true; break;
            default: playerModel.story_50_shown = true; break;
        }
    }
}
