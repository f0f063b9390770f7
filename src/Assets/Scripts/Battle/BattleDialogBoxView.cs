/*
 * Shows the end-of-battle dialog. Initialize caches named child widgets and sounds and must run
 * first. Show picks the victory or defeat look, may unlock an achievement, and adds the battle's
 * gold to the player. CR_CountGold then animates the gold label from the old total to the new one.
 * After that it shows the new-soldier icon, if there is one, and finally the play again and map
 * buttons.
 */
using UnityEngine;
using System.Collections;

public class BattleDialogBoxView : MonoBehaviour {
	
	private UIWidget uiWidget;
	
	private UISprite crown, skull;
	
	private UISprite goldIcon;
	private UILabel goldValue;
	
	private UISprite newSoldierIcon;
	private TweenScale newSoldierIconTweenScale;
	private string newSoldierIconName;
	
	private UIButton playAgainButton, mapButton;
	
	private float dialogWidth;
	
	WaitForSeconds goldCountingDelay;
	float goldCountingDelayDuration;

	private float goldCollectedInCurrentBattle;

	private float goldHeight;

	private int verticalMargin;

	GameObject parent;

	AudioSource victorySound, defeatSound, goldCountingSound;

	public void Initialize() {
		this.parent = gameObject;
		
		uiWidget = GetComponent<UIWidget>();

		crown = transform.FindChild("Crown").GetComponent<UISprite>();
		skull = transform.FindChild("Skull").GetComponent<UISprite>();

		goldIcon = parent.transform.FindChild("Gold").GetComponent<UISprite>();
		goldValue = parent.transform.FindChild("Gold Value").GetComponent<UILabel>();
		
		playAgainButton = parent.transform.FindChild("Play Again").GetComponent<UIButton>();
		mapButton = parent.transform.FindChild("Map").GetComponent<UIButton>();
		
		newSoldierIcon = parent.transform.FindChild("New Soldier").GetComponent<UISprite>();
		newSoldierIconTweenScale = newSoldierIcon.GetComponent<TweenScale>();

		// The duration is stored as well, because CR_CountGold derives its step count from it.
		goldCountingDelay = new WaitForSeconds(goldCountingDelayDuration = .1f);

		victorySound = crown.GetComponent<AudioSource>();
		// A spatialBlend of 0 plays the sound as 2D, whatever the listener's position.
		victorySound.spatialBlend = 0;
		victorySound.priority = 1;
		
		defeatSound = skull.GetComponent<AudioSource>();
		defeatSound.spatialBlend = 0;
		defeatSound.priority = 1;

		goldCountingSound = goldValue.GetComponent<AudioSource>();
		goldCountingSound.spatialBlend = 0;
	}

	public void Show (bool victory, string newSoldierIconName, string newSoldierName, float goldCollectedInCurrentBattle) {
		// Setup runs only when the dialog is inactive; a repeat call skips it but still adds the
		// gold again and restarts the counting.
		if (parent.activeSelf == false) {
			parent.SetActive(true);

			this.goldCollectedInCurrentBattle = goldCollectedInCurrentBattle;

			if (victory) {
				uiWidget.GetComponent<UISprite>().spriteName = "victory bg";

				// Achievements unlock only when the battle won is the highest unlocked location
				// and its id is one of the listed cases.
				if (Warof2Kings.currentBattleId == Warof2Kings.playerModel.HighestUnlockedLocationId) {
					switch (Warof2Kings.playerModel.HighestUnlockedLocationId) {
					case 1:
							GooglePlayGameServicesIntegration.SetAchievementFinished("YOUR_ACHIEVEMENT_ID_OPENING_THE_GATES");
							break;
					case 2:
							GooglePlayGameServicesIntegration.SetAchievementFinished("YOUR_ACHIEVEMENT_ID_INVADER");
						break;
					case 5:
							GooglePlayGameServicesIntegration.SetAchievementFinished("YOUR_ACHIEVEMENT_ID_HUMAN_RESISTANCE");
						break;
					case 30:
							GooglePlayGameServicesIntegration.SetAchievementFinished("YOUR_ACHIEVEMENT_ID_HOPE_OF_SPARTA");
						break;
					case 32:
							GooglePlayGameServicesIntegration.SetAchievementFinished("YOUR_ACHIEVEMENT_ID_FATHER_OF_ILLYRIA");
						break;
					case 34:
							GooglePlayGameServicesIntegration.SetAchievementFinished("YOUR_ACHIEVEMENT_ID_FALL_OF_HELL");
						break;
					case 38:
							GooglePlayGameServicesIntegration.SetAchievementFinished("YOUR_ACHIEVEMENT_ID_SOUL_RESCUED");
						break;
					case 48:
							GooglePlayGameServicesIntegration.SetAchievementFinished("YOUR_ACHIEVEMENT_ID_THE_SAVIOUR");
						break;
					case 50:
							GooglePlayGameServicesIntegration.SetAchievementFinished("YOUR_ACHIEVEMENT_ID_LAST_ONE_STANDING");
						break;
					default:break;
					}
				}
				
				// The new-soldier icon is kept only the first time this battle is won; otherwise
				// null hides it.
				this.newSoldierIconName = (Warof2Kings.EndBattleIsFirstTime()) ? newSoldierIconName : null ;
				
				crown.gameObject.SetActive(true);
				skull.gameObject.SetActive(false);

				victorySound.Play();
			}
			else {
				uiWidget.GetComponent<UISprite>().spriteName = "defeat bg";
				
				skull.gameObject.SetActive(true);
				crown.gameObject.SetActive(false);
				
				transform.FindChild("hint").gameObject.SetActive(true);

				defeatSound.Play();
			}
		}
		
		float oldValue = Warof2Kings.playerModel.Gold;
		// The gold is added to the player model at once, and the label then counts up from the old
		// total.
		float newValue = Warof2Kings.playerModel.Gold += goldCollectedInCurrentBattle;
		
		StartCoroutine(CR_CountGold(oldValue, newValue, this.newSoldierIconName, newSoldierName));
	}
	
	IEnumerator CR_CountGold(float oldValue, float newValue, string newSoldierIconName, string newSoldierName) {
		yield return new WaitForSeconds(1.6f);

		float delta = newValue - oldValue;
		// 2.5 s split into 0.1 s ticks gives 25 steps; for example, old 100 and new 630 give a
		// step of (int)21.2 = 21, so 25 ticks reach 625.
		float stepCount = 2.5f / goldCountingDelayDuration;
		int step = (int) Mathf.Max(1, delta / stepCount);
		
		this.goldValue.text = oldValue.ToString();

		for (int i=0; (i < stepCount) && (oldValue < newValue); i ++) {
			goldCountingSound.Play();
			
			goldValue.text = (oldValue = Mathf.Min(oldValue + step, newValue)).ToString();
			
			yield return goldCountingDelay;
		}
		
		// Sets the exact total, covering what the truncated step leaves short, such as the last 5
		// in the example above.
		this.goldValue.text = newValue.ToString();
		
		ShowNewSoldierIcon(newSoldierIconName, newSoldierName);
	}
	
	private void ShowNewSoldierIcon(string newSoldierIconName, string newSoldierName) {
		// With no icon name, only the retry and map buttons appear.
		if (newSoldierIconName != null) {
			newSoldierIcon.GetComponent<AudioSource>().Play();
			
			newSoldierIcon.spriteName = newSoldierIconName;
			newSoldierIcon.transform.FindChild("Name").GetComponent<UILabel>().text = newSoldierName.ToUpper();
			
			ShowNewSoldierIcon();
		}
		else {
			ShowRetryMapButtons();
		}
	}
	
	private void ShowNewSoldierIcon() {
		newSoldierIcon.gameObject.SetActive(true);
		ShowRetryMapButtons();
	}
	
	private void ShowRetryMapButtons() {
		playAgainButton.gameObject.SetActive(true);
		mapButton.gameObject.SetActive(true);
	}	
	
	public void GUIButtonClick_PlayAgain() {
		SoundManager.PlayButtonClickSound();
		Warof2Kings.PlayAgainCurrentBattle();
	}
	
	public void GUIButtonClick_GoToMap() {
		SoundManager.PlayButtonClickSound();
		Warof2Kings.GoToMap();
	}
}
