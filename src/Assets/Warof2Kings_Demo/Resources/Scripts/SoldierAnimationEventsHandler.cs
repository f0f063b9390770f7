/*
 * Relays animation events fired on a unit's Sprite child to the owning Soldier, which must first
 * register itself through Initialize.
 */
using UnityEngine;

public class SoldierAnimationEventsHandler : MonoBehaviour {

	private Soldier parentSoldier;

	public void Initialize (Soldier parentSoldier) 
	{
		this.parentSoldier = parentSoldier;
	}

	public void ShootProjectile_AnimationEvent()
	{
		parentSoldier.AE_ShootProjectile ();
	}
	
	public void ApplyDamage_AnimationEvent()
	{
		parentSoldier.AE_ApplyDamage ();
	}

	public Soldier GetParentSoldier() {
		return parentSoldier;
	}
}
