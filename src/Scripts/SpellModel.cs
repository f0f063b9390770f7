/*
 * Holds one spell's stats, fixed by the constructor and read through getters; the duration is
 * handed out as the lifetime, and two icon names are built from the spell name.
 */
using UnityEngine;

public class SpellModel {
	private int id;
	private string name;
	private string enabledIconName;
	private string disabledIconName;
	private float damage;
	private float chargeTime;
	private float duration;

	public SpellModel(int id, string name, float damage, float chargeTime, float duration) {
		this.id = id;
		this.name = name;
		// A spell named Fire gets "Fire Spell Icon Normal" and "Fire Spell Icon Disabled".
		enabledIconName = name + " Spell Icon Normal";
		disabledIconName = name + " Spell Icon Disabled";
		this.damage = damage;
		this.chargeTime = chargeTime;
		this.duration = duration;
	}
	
	public int GetId() {
		return id;
	}

	public string GetName() {
		return name;
	}
	
	public string GetIconName(bool enabled) {
		return enabled ? enabledIconName : disabledIconName;
	}
	
	public float GetDamage() {
		return damage;
	}

	public float GetChargeTime() {
		return chargeTime;
	}

	public float GetLifetime() {
		return duration;
	}
}
