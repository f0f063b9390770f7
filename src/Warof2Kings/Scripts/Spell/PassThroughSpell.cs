/*
 * Places the spell just off the left boundary, then moves it right at 8 units per second. It kills
 * each valid demon it touches using its damage, and ends itself when it leaves a gate's trigger.
 */
using UnityEngine;

public class PassThroughSpell : Spell {
	
	public void InvokeSpell(Vector3 kingFrontPosition, float leftMostBoundaryX) {
		// The centre sits half a width left of the boundary, so the spell's right edge starts
		// exactly at the boundary.
		transform.position = new Vector3(leftMostBoundaryX - size.x / 2f, kingFrontPosition.y, kingFrontPosition.z);
		rigidBody2D.velocity = new Vector2(8f, 0f);
		
		base.InvokeSpell(kingFrontPosition);
	}
	
	protected override void OnTriggerEnter2DMethod(Soldier demon) {
		if(alive && IsValidDemon(demon)) {
			demon.Kill(damage);
		}
	}
	
	protected override void OnTriggerExit2DMethod(Soldier demon) {
		if(demon != null && demon.isGate) {
			DieNow();
		}
	}
}
