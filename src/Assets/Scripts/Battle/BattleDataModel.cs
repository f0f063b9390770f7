/*
 * Holds the fixed settings of one battle, set once in the constructor and read through getters
 * only. These settings are its id, region, sprites, unlockable soldier, demon list, gate health,
 * spawn delay, gold and melee flag.
 */
using UnityEngine;

public class BattleDataModel {
	
	private int id;
	private Wo2KData.MapRegionType regionType;
	
	private SoldierModel newSoldierModel;
	/// <summary>
	/// BattleController spawns these in order, wrapping back to the start, for as long as the
	/// battle lasts.
	/// </summary>
	private SoldierModel[] demons;

	float demonGateHealth;
	float demonDelay;

	/// <summary>
	/// BattleController divides this by 50 to get the value of each gold coin.
	/// </summary>
	float gold;
	
	private Sprite background, terrain;
	
	/// <summary>
	/// In BattleController, this switches demon spawning from single demons to batches.
	/// </summary>
	private bool isMelee;
	
	public BattleDataModel(
		int id, 
		Wo2KData.MapRegionType regionType,
		Sprite background,
		Sprite terrain,
		SoldierModel toUnlock,
		SoldierModel[] demons,
		float demonGateHealth,
		float demonDelay,
		float gold,
		bool isMelee) {
		
		this.id = id;
		this.regionType = regionType;
		this.background = background;
		this.terrain = terrain;
		
		this.newSoldierModel = toUnlock;
		this.demons = demons;

		this.demonGateHealth = demonGateHealth;
		this.demonDelay = demonDelay;
		
		this.gold = gold;
		
		this.isMelee = isMelee;
	}

	public int GetId() {
		return id;
	}
	
	public Wo2KData.MapRegionType GetRegionType() {
		return regionType;
	}

	public Sprite GetBackgroundSprite() {
		return background;
	}
	
	public Sprite GetTerrainSprite() {
		return terrain;
	}
	
	public SoldierModel GetNewSoldierModel() {
		return newSoldierModel;
	}

	public SoldierModel[] GetDemons() {
		return demons;
	}

	public float GetDemonGateHealth() {
		return demonGateHealth;
	}

	public float GetDemonDelay() {
		return demonDelay;
	}

	public float GetGold() {
		return gold;
	}
	
	public bool GetIsMelee() {
		return isMelee;
	}
}
