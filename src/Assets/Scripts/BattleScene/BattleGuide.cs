/*
 * Runs a scroll-style tutorial panel whose two handle sprites are anchored symmetrically. Show
 * resets the handles to the closed offset, activates the panel and unrolls it in ten steps. It
 * then shows the first page and the footer buttons and pauses the battle. Previous and Next step
 * through the parts array, keeping exactly one page active. Closing hides the pages and footer,
 * unpauses the battle, calls back into BattleGUIView.EndTutorial and deactivates the panel.
 */
using UnityEngine;
using System.Collections;

public class BattleGuide : MonoBehaviour {
    private BattleGUIView gui;

    public GameObject[] parts;

    private UISprite leftHandle;
    private UISprite rightHandle;

    private bool open;

    private int initialOffset;

    private GameObject close;
    private GameObject previous;
    private GameObject next;
    private UIButton previousButton;
    private UIButton nextButton;

    /// <summary>
    /// -1 means that no page is visible.
    /// </summary>
    private int activePart = -1;

    public BattleGuide Initialize(BattleGUIView gui) {
        this.gui = gui;
        close = transform.FindChild("Close").gameObject;
        previous = transform.FindChild("Previous").gameObject;
        next = transform.FindChild("Next").gameObject;
        previousButton = previous.GetComponent<UIButton>();
        nextButton = next.GetComponent<UIButton>();
        leftHandle = transform.FindChild("left handle").GetComponent<UISprite>();
        rightHandle = transform.FindChild("right handle").GetComponent<UISprite>();
        
        UIWidget widget = GetComponent<UIWidget>();
        // If the widget is 800 wide and the handle sprite is 100, the offset is 400 - 90 = 310.
        initialOffset = (int) (widget.localSize.x / 2f - leftHandle.GetAtlasSprite().width * 0.9f);
        Roll(initialOffset);
        // Inactive children are included so that their anchors are correct when they are later
        // enabled.
        foreach (UIWidget child in GetComponentsInChildren<UIWidget>(true)) {
            child.ResetAndUpdateAnchors();
        }
        return this;
    }

    private void Roll(int rollLength) {
        leftHandle.leftAnchor.absolute = rollLength;
        leftHandle.ResetAndUpdateAnchors();
        // The right handle mirrors the left one, so the scroll opens and closes evenly about its
        // centre.
        rightHandle.rightAnchor.absolute = -leftHandle.leftAnchor.absolute;
        rightHandle.ResetAndUpdateAnchors();
    }

    public void Show() {
        if (!open) {
            SoundManager.PlayTutorialBrowse();
            open = true;
            Roll(initialOffset);
            gameObject.SetActive(true);
            StartCoroutine(CR_UnFurl());
        }
    }

    private int ActivePart {
        get {
            return activePart;
        }
        set {
            // Clamping keeps Next on the last page and Previous on page 0; only Close sets -1,
            // which hides every page.
            activePart = Mathf.Clamp(value, -1, parts.Length - 1);
            for (int i = 0; i < parts.Length; i++) {
                if (i == activePart) {
                    if (!parts[i].activeSelf) {
                        parts[i].SetActive(true);
                    }
                } else {
                    if (parts[i].activeSelf) {
                        parts[i].SetActive(false);
                    }
                }
            }
            // With three parts, page 0 disables Previous and page 2 disables Next.
            previousButton.isEnabled = activePart > 0;
            nextButton.isEnabled = activePart < parts.Length - 1;
        }
    }

    private void ShowFooter(bool show) {
        close.SetActive(show);
        previous.SetActive(show);
        next.SetActive(show);
    }

    private IEnumerator CR_UnFurl() {
        int numberOfSteps = 10;
        // With an offset of 310 the step is 31, and ten steps bring the left anchor to 0; an
        // offset of 315 still gives 31 and stops at 5.
        int step = (int) (initialOffset / (float) numberOfSteps);
        // Ten ticks of 0.025 s make the whole unroll take a quarter of a second.
        WaitForSeconds delay = new WaitForSeconds(0.25f / numberOfSteps);
        for (int i = 0; i < numberOfSteps; i++) {
            yield return delay;
            Roll(leftHandle.leftAnchor.absolute - step);
        }
        ActivePart = 0;
        ShowFooter(true);
        // The battle is paused only after the scroll is fully open.
        gui.Paused = true;
    }

    private IEnumerator CR_Furl() {
        gui.Paused = false;
        ActivePart = -1;
        ShowFooter(false);

        int numberOfSteps = 10;
        int step = (int) (initialOffset / (float) numberOfSteps);
        WaitForSeconds delay = new WaitForSeconds(0.15f / numberOfSteps);
        for (int i = 0; i < numberOfSteps - 2; i++) {
            yield return delay;
            Roll(Mathf.Max(leftHandle.leftAnchor.absolute + step, initialOffset));
        }
        // After eight partial steps the handles snap to the closed offset.
        Roll(initialOffset);

        // open is cleared before EndTutorial so that a later Show can reopen the panel.
        open = false;
        gui.EndTutorial();
        this.gameObject.SetActive(false);
    }

    public void GUIE_Close() {
        // Closing here is instant, with no furl animation; the open guard ignores clicks while the
        // panel is already closed.
        if (open) {
            SoundManager.PlayButtonClickSound();
            open = false;
            ShowFooter(false);
            ActivePart = -1;
            gui.Paused = false;
            gui.EndTutorial();
            this.gameObject.SetActive(false);
        }
    }

    public void GUIE_Previous() {
        SoundManager.PlayTutorialBrowse();
        ActivePart--;
    }

    public void GUIE_Next() {
        SoundManager.PlayTutorialBrowse();
        ActivePart++;
    }
}
