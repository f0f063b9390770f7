using UnityEngine;

public class SoldierAnimationEventsHandler : MonoBehaviour {

	private Soldier ps;

	public void Initialize (Soldier ps) 
	{
		this.ps = ps;
	}

	public void ShootProjectile_AnimationEvent()
	{
		ps.AE_ShootProjectile ();
	}
	
	public void ApplyDamage_AnimationEvent()
	{
		ps.AE_ApplyDamage ();
	}

	public Soldier GetParentSoldier() {
		return ps;
	}
}
