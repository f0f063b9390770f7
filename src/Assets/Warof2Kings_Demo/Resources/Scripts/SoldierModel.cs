/*
 * Holds fixed stats for one unit type and side. It derives icon names from the name, so "Fire
 * Mage" becomes "si firemage" with " charging" and " selected" variants.
 */
using UnityEngine;

public class SoldierModel
{
	private int id;
	private string name;
	
	private float health;
	private float damage;
    private string normalIconName;
    private string chargingIconName;
    private string selectedIconName;
    private float powerCost;

    private bool isKingSoldier;

    public SoldierModel (bool isKingSoldier, int id, string name, float damage, float health, float powerCost) {
        this.isKingSoldier = isKingSoldier;
        this.id = id;
        this.name = name;
        normalIconName = "si " + name.Replace(" ", string.Empty).ToLower();
        chargingIconName = normalIconName + " charging";
        selectedIconName = normalIconName + " selected";
        this.health = health;
        this.damage = damage;
        this.powerCost = powerCost;
    }

    public int Id{
		get {
			return id;
		}
	}
	
	public string GetName()
	{
		return name;
	}
	
	public float GetHealth()
	{
		return health;
	}
	
	public float GetDamage()
	{
		return damage;
	}
	
	/// <summary>
	/// 0 returns the normal icon, 1 the selected one, and any other value the charging one.
	/// </summary>
	public string GetIconName(int type)
	{
		return type == 0 ? normalIconName : type == 1 ? selectedIconName : chargingIconName;
	}

    public float GetPowerCost() {
        return powerCost;
    }

    public bool IsKingSoldier() {
        return isKingSoldier;
    }

}
