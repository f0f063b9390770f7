/*
 * Displays a health bar as a fill fraction and a "current/max" label. It can briefly flash red.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class BattleGUIHealthBarView : MonoBehaviour {
	
	private float health;
	private float currentHealth;
	private UISprite fill;
	private UILabel valueLabel;
	private StringBuilder valueLabelText = new StringBuilder(string.Empty);
	private string healthText;
	
	private UISprite healthBar;
	
	WaitForSeconds delay = new WaitForSeconds(.2f);
	
	private bool blinking;

	public void Initialize(float health, int left, int right, int fontSize) {
		healthBar = GetComponent<UISprite>();
		
		this.fill = transform.FindChild("Fill").GetComponent<UISprite>();
		this.valueLabel = transform.FindChild("Value").GetComponent<UILabel>();
		
		this.health = health;
		healthText = "/" + health.ToString();
		Health = health;
	}

	public float Health {
		set {
			// Example: max 100 and a value of 45.6 give 46, a fill of 0.46 and the label "46/100".
			currentHealth = Mathf.Round(value);
			
			fill.fillAmount = currentHealth / health;
			
			// The StringBuilder is cleared and reused on every set.
			valueLabel.text = valueLabelText.Remove(0, valueLabelText.Length).Append(currentHealth.ToString()).Append(healthText).ToString();
		}
	}

	public void Blink() {
		// Calls made while a blink is running are ignored.
		if (!blinking) {
			blinking = true;
			StartCoroutine(CR_Blink());
		}
	}

	IEnumerator CR_Blink() {
		valueLabel.color = Color.red;
		healthBar.color = Color.red;

		yield return delay;
		
		// After 0.2 s the colours return to a black label and a white bar.
		valueLabel.color = Color.black;
		healthBar.color = Color.white;

		blinking = false;
	}
}
