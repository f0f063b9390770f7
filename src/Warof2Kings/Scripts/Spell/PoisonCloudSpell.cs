/*
 * Stretches the cloud to a third of the camera's view width and the full arena height, and places
 * it just in front of the king. Each valid demon that enters it is poisoned for the spell's
 * lifetime at its damage.
 */
using UnityEngine;

public class PoisonCloudSpell : Spell {
	
	public override Spell Initialize(SpellModel spellModel, BattleCamera battleCamera) {
		base.Initialize(spellModel, battleCamera);
		
		transform.localScale = new Vector3(battleCamera.viewSize.x / 3f / size.x, battleCamera.battleArenaHeightAbsolute / size.y);
		boxCollider2D.size = new Vector2(size.x, size.y);
		// Shifts the collider up by half its height, so its bottom edge sits at the object's
		// origin.
		boxCollider2D.offset = new Vector2(0f, boxCollider2D.size.y / 2f);
		
		return this;
	}
	
	public override void InvokeSpell(Vector3 kingFrontPosition) {
		// Offsetting by half the scaled width puts the cloud's left edge at the king's front.
		transform.position = new Vector3(kingFrontPosition.x + transform.localScale.x * size.x / 2f, kingFrontPosition.y, kingFrontPosition.z);
		
		base.InvokeSpell(kingFrontPosition);
	}
	
	protected override void OnTriggerEnter2DMethod(Soldier demon) {
		if(alive && IsValidDemon(demon)) {
			demon.StartPoisonEffect(lifetime, damage);
		}
	}
}
