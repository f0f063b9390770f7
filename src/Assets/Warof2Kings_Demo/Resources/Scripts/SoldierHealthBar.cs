/*
 * Shows a unit's health as a bar sprite with a child fill sprite whose width is the fraction of
 * health left. Initialize sizes the bar from the camera view and places it above the unit. Deploy
 * sets the side's fill sprite, resets it to full and hides it. UpdateFill reveals the bar and
 * shrinks the fill toward one end.
 */
using UnityEngine;

public class SoldierHealthBar : MonoBehaviour {
	
	private int fillDirection = 1;
	
	private SpriteRenderer bar, fill;
	private Soldier parentSoldier;
	private float health;
	
	public Sprite soldierFillSprite;
	public Sprite demonFillSprite;
	
	private Vector3 fillScaleVector, fillPositionVector;
	private float barWidth, barScaleFactor;

	public void Initialize(Soldier parentSoldier, float health, BattleCamera battleCamera, bool pivotedAtCenter) {
		this.parentSoldier = parentSoldier;
		bar = GetComponent<SpriteRenderer> ();
		fill = transform.GetChild (0).GetComponent<SpriteRenderer> ();
        // The bar is a twelfth of the view width and a tenth as tall (a view 24 wide gives 2 by
        // 0.2), divided by the unit's y scale to cancel the parent's scale.
        var barMaxWidth = battleCamera.viewSize.x / 12;
        var barHeight = barMaxWidth / 10;
        bar.transform.localScale = new Vector3(barMaxWidth/ bar.sprite.bounds.size.x, barHeight / bar.sprite.bounds.size.y, 1f) / parentSoldier.transform.localScale.y;
        // Sits at the sprite's top, halving the height for a centered pivot, with health/2 added.
        bar.transform.localPosition = new Vector3 (0, parentSoldier.size.y / ((pivotedAtCenter ? 2 : 1) * parentSoldier.transform.localScale.y) + health / 2, 0);
		this.health = health;
		fillScaleVector = fill.transform.localScale;
		barWidth = bar.sprite.bounds.size.x * transform.localScale.x;
		barScaleFactor = 1f / transform.localScale.x;
	}

    public void SetScale(float factor)
    {
        transform.localScale = transform.localScale * factor;
        barWidth = bar.sprite.bounds.size.x * transform.localScale.x;
        barScaleFactor = 1f / transform.localScale.x;
    }

    public void Deploy(float health, bool isKingSoldier) {
		if (isKingSoldier) {
			fill.sprite = soldierFillSprite;
			fillDirection = 1;
		} else {
			fill.sprite = demonFillSprite;
			fillDirection = -1;
		}
		this.health = health;
		fill.transform.localScale = Vector3.one;
		fill.transform.localPosition = Vector3.zero;
		HideHealthBar (true);
	}

	public void UpdateFill(float currentHealth) {
        HideHealthBar(false);
        fillScaleVector.x = Mathf.Clamp(currentHealth / health, 0, 1);
        fill.transform.localScale = fillScaleVector;
		fillPositionVector = fill.transform.localPosition;
		// Bar sprite width 1 at scale 2 gives barWidth 2. Half health makes the fill 1 wide and
		// offsets it 0.25 locally, so it covers one half; fillDirection picks which half.
		fillPositionVector.x = fillDirection * ((barWidth - fill.sprite.bounds.size.x * fill.transform.localScale.x * bar.transform.localScale.x) / 2) * barScaleFactor;   
		fill.transform.localPosition = fillPositionVector;
    }

    public void HideHealthBar(bool hide)
	{
		if (hide) {
			if (bar.enabled) {
				bar.enabled = false;
			}
			if (fill.enabled) {
				fill.enabled = false;
			}
		} else {
			if (!bar.enabled) {
				bar.enabled = true;
			}
			if (!fill.enabled) {
				fill.enabled = true;
			}
		}
	}

}
