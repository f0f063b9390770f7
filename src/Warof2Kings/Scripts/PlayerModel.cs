/*
 * Stores the player's saved progress: five king attributes with their upgrade levels and gold
 * costs, gold, unlocked soldier and battle ids, map location, tutorial and story flags, and kill
 * count. The attribute data lives in parallel KingAttributes tables indexed by AttributeType:
 * starting values, current values, levels, next-upgrade costs, per-level increases and caps. Only
 * levels are saved; current values and costs are rebuilt from them. GetSaveData writes a 16-field
 * comma-separated string, and SetData reads it back through Populate. UpgradeAttribute spends gold
 * to raise one attribute by a level. healingDelta is recomputed as 5% of current health after
 * construction, after a load and after each upgrade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerModel {
	
	public enum AttributeType {
		KING_HEALTH, KING_DAMAGE, POWER_CHARGE_RATE, SPELL_DAMAGE_BOOST_PERCENTAGE, SOLDIERS_DAMAGE_BOOST_PERCENTAGE
	}
	
	/// <summary>
	/// Fraction of current king health copied into healingDelta, e.g. 850 health gives 42.5.
	/// </summary>
	private const float healingFactor = 0.05f;
	
	/// <summary>
	/// A struct that wraps a dictionary, so plain assignment copies only the reference and both
	/// copies share one dictionary; the copy constructor is what gives an independent table.
	/// </summary>
	private struct KingAttributes {
		private Dictionary<AttributeType, float> attributes;
		
		public KingAttributes(float _health, float _damage, float _powerRechargeRate, float _spellDamageBoostPercentage, float _soldiersBoostPercentage) {
			attributes = new Dictionary<AttributeType, float>(5);
			attributes[AttributeType.KING_HEALTH] = _health;
			attributes[AttributeType.KING_DAMAGE] = _damage;
			attributes[AttributeType.POWER_CHARGE_RATE] = _powerRechargeRate;
			attributes[AttributeType.SPELL_DAMAGE_BOOST_PERCENTAGE] = _spellDamageBoostPercentage;
			attributes[AttributeType.SOLDIERS_DAMAGE_BOOST_PERCENTAGE] = _soldiersBoostPercentage;
		}
		
		/// <summary>
		/// Builds a fresh dictionary so that later changes to current cannot alter original.
		/// </summary>
		public KingAttributes(KingAttributes copy) {
			attributes = new Dictionary<AttributeType, float>(5);
			foreach(AttributeType type in copy.attributes.Keys) {
				attributes[type] = copy.attributes[type];
			}
		}
		
		/// <summary>
		/// Reading a key that was never set throws KeyNotFoundException; both constructors fill
		/// every key the source has, so all five are present in practice.
		/// </summary>
		public float this[AttributeType name] {
			get {
				return attributes[name];
			}
			set {
				attributes[name] = value;
			}
		}
	}
	
	/// <summary>
	/// Starting values, which are also the floor for Set and the lower clamp bound in
	/// UpgradeAttribute.
	/// </summary>
	private KingAttributes original = new KingAttributes(850f, 85f, 1.62f, 1f, 1f);
	
	private KingAttributes current;
	/// <summary>
	/// Upgrade level per attribute, stored as floats and starting at 0; these are the only
	/// attribute numbers written to the save string.
	/// </summary>
	private KingAttributes currentLevels;
	/// <summary>
	/// Cost of the next upgrade: 25 gold, doubled every 5 levels (levels 0–4 cost 25, levels 5–9
	/// cost 50, levels 10–14 cost 100).
	/// </summary>
	private KingAttributes goldCosts;
	/// <summary>
	/// Per-level increase for every attribute except POWER_CHARGE_RATE, which reads its values from
	/// powerChargeRates.
	/// </summary>
	private KingAttributes delta;
	/// <summary>
	/// Power charge rate by level: 62 entries, so valid levels are 0 to 61. Entry 0 equals the
	/// starting 1.62 and entry 61 equals the cap of 70.
	/// </summary>
	private float[] powerChargeRates;
	
	/// <summary>
	/// Upper limits; CheckIfMaxedOut compares the current values against them.
	/// </summary>
	private KingAttributes maximum;

	public float healingDelta;
	
	private float gold = 0f;
	public int maximumWonBattleId = 0, maximumUnlockedSoldierId = 101;
	public int currentLocation = 1;
	/// <summary>
	/// Capped at 50 by its property. SetData derives it from maximumWonBattleId rather than reading
	/// it from the save.
	/// </summary>
	private int highestUnlockedLocationId = 1;
	
	private bool isTutorialShown = false;
	
	public int activeStoryState = 1;
	public bool story_1_shown = false, story_2_shown = false, story_3_shown = false, story_48_shown = false, story_50_shown = false;
	
	private int enemyKillsCount = 0;
	
	/// <summary>
	/// current must be copied from original before healingDelta is computed, so a new player starts
	/// at 5% of 850 = 42.5. The level-0 costs of 25 match the cost formula at level 0.
	/// </summary>
	public PlayerModel() {
		current = new KingAttributes(original);
		currentLevels = new KingAttributes(0f, 0f, 0f, 0f, 0f);
		goldCosts = new KingAttributes(25f, 25f, 25f, 25f, 25f);
		delta = new KingAttributes(450f, 45f, 0.1f, 0.22289f, 0.14236f);
		powerChargeRates = new float[] {1.62f, 2.348f, 2.79f, 3.323f, 4.185f, 4.994f, 5.519f, 6.344f, 6.808f, 7.808f, 8.649f, 9.295f, 10.221f, 10.676f, 11.213f, 12.038f, 12.941f, 13.494f, 14.559f, 15.081f, 16.039f, 17.308f, 18.084f, 19.125f, 19.719f, 20.655f, 21.569f, 22.901f, 23.793f, 25.41f, 26.994f, 28f, 29.091f, 30.479f, 30.713f, 32.029f, 32.236f, 33.108f, 33.809f, 34.508f, 34.988f, 35.485f, 36.543f, 37.791f, 39.143f, 40.035f, 41.605f, 42.798f, 43.863f, 45.031f, 48f, 50f, 52f, 54f, 56f, 58f, 60f, 62f, 64f, 66f, 68f, 70f};
		maximum = new KingAttributes(30000f, 3000f, 70f, 20f, 15f);

		currentLocation = 1;

		healingDelta = healingFactor * Get(AttributeType.KING_HEALTH);
	}
	
	public int EnemyKillsCount {
		get {
			return enemyKillsCount;
		}
		// Achievements fire only when the count lands exactly on 10, 50, 250 or 500. A jump from 9
		// to 11 reports nothing, while setting 10 twice reports twice.
		set {
			enemyKillsCount = value;
			
			switch(enemyKillsCount) {
				case 10: GooglePlayGameServicesIntegration.SetAchievementFinished("ACHIEVEMENT_KILL_10_DEMONS_ID"); break;
				case 50: GooglePlayGameServicesIntegration.SetAchievementFinished("ACHIEVEMENT_KILL_50_DEMONS_ID"); break;
				case 250: GooglePlayGameServicesIntegration.SetAchievementFinished("ACHIEVEMENT_KILL_250_DEMONS_ID"); break;
				case 500: GooglePlayGameServicesIntegration.SetAchievementFinished("ACHIEVEMENT_KILL_500_DEMONS_ID"); break;
			}
		}
	}
	
	public int HighestUnlockedLocationId {
		get {
			return highestUnlockedLocationId;
		}
		set {
			// For example, maximumWonBattleId 50 gives 51, which is stored as 50.
			highestUnlockedLocationId = Mathf.Min(value, 50);
		}
	}
	
	public bool IsTutorialShown {
		get {
			return isTutorialShown;
		}
		set {
			isTutorialShown = value;
		}
	}
	
	public float Gold {
		get {
			return gold;
		}
		set {
			// Clamped to 0–9999999, so a subtraction that would go negative leaves 0.
			gold = Mathf.Min(Mathf.Max(value, 0f), 9999999f);
		}
	}
	
	private string saveData = string.Empty;
	private string saveDataDelimiter = ",";
	
	/// <summary>
	/// Splits on commas and drops empty pieces. Without exactly 16 fields it returns false and
	/// changes nothing. int.Parse throws on a non-integer field, and any fields applied before that
	/// one stay applied.
	/// </summary>
	public bool SetData(string s) {
		string[] values = s.Split(new string[] { saveDataDelimiter }, StringSplitOptions.RemoveEmptyEntries);
		if(values.Length == 16) {
			// Rebuilds current values and costs from the saved levels before the other fields are
			// applied.
			Populate(int.Parse(values[0]), int.Parse(values[1]), int.Parse(values[2]), int.Parse(values[3]), int.Parse(values[4]));
			Gold = int.Parse(values[5]);
			maximumUnlockedSoldierId = int.Parse(values[6]);
			maximumWonBattleId = int.Parse(values[7]);
			isTutorialShown = int.Parse(values[8]) == 1;
			activeStoryState = int.Parse(values[9]);
			story_1_shown = int.Parse(values[10]) == 1;
			story_2_shown = int.Parse(values[11]) == 1;
			story_3_shown = int.Parse(values[12]) == 1;
			story_48_shown = int.Parse(values[13]) == 1;
			story_50_shown = int.Parse(values[14]) == 1;
			currentLocation = int.Parse(values[15]);

			// Health may have changed with the restored level, so the healing amount is
			// recalculated.
			healingDelta = healingFactor * Get(AttributeType.KING_HEALTH);
			
			HighestUnlockedLocationId = maximumWonBattleId + 1;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Field order must match the indices SetData reads. Fields are joined by the delimiter with
	/// none after the last one, giving the 16 values SetData expects.
	/// </summary>
	public string GetSaveData() {
		saveData = string.Empty;
		saveData += currentLevels[AttributeType.KING_HEALTH] + saveDataDelimiter;
		saveData += currentLevels[AttributeType.KING_DAMAGE] + saveDataDelimiter;
		saveData += currentLevels[AttributeType.POWER_CHARGE_RATE] + saveDataDelimiter;
		saveData += currentLevels[AttributeType.SPELL_DAMAGE_BOOST_PERCENTAGE] + saveDataDelimiter;
		saveData += currentLevels[AttributeType.SOLDIERS_DAMAGE_BOOST_PERCENTAGE] + saveDataDelimiter;
		saveData += Gold + saveDataDelimiter;
		saveData += maximumUnlockedSoldierId + saveDataDelimiter;
		saveData += maximumWonBattleId + saveDataDelimiter;
		saveData += isTutorialShown ? ("" + 1) : ("" + 0);
		saveData += saveDataDelimiter;
		saveData += activeStoryState + saveDataDelimiter;
		saveData += (story_1_shown ? 1 : 0) + saveDataDelimiter;
		saveData += (story_2_shown ? 1 : 0) + saveDataDelimiter;
		saveData += (story_3_shown ? 1 : 0) + saveDataDelimiter;
		saveData += (story_48_shown ? 1 : 0) + saveDataDelimiter;
		saveData += (story_50_shown ? 1 : 0) + saveDataDelimiter;
		saveData += currentLocation;
		return saveData;
	}
	
	/// <summary>
	/// Restores all five attributes from their saved levels, in the same order SetData passes them.
	/// </summary>
	private void Populate(int healthLevel, int damageLevel, int powerChargeRateLevel, int spellBoostLevel, int soldierBoostLevel) {
		CalculateCurrentLevelValueAndGoldCost(AttributeType.KING_HEALTH, healthLevel);
		CalculateCurrentLevelValueAndGoldCost(AttributeType.KING_DAMAGE, damageLevel);
		CalculateCurrentLevelValueAndGoldCost(AttributeType.POWER_CHARGE_RATE, powerChargeRateLevel);
		CalculateCurrentLevelValueAndGoldCost(AttributeType.SPELL_DAMAGE_BOOST_PERCENTAGE, spellBoostLevel);
		CalculateCurrentLevelValueAndGoldCost(AttributeType.SOLDIERS_DAMAGE_BOOST_PERCENTAGE, soldierBoostLevel);
	}
	
	/// <summary>
	/// Negative levels become 0. Power reads its table entry; the others compute original + level ×
	/// delta, capped at maximum. For example, health level 3 gives 850 + 3 × 450 = 2200. The cost
	/// is 25 × 2^floor(level/5), so level 3 costs 25 and level 10 costs 100. Set then keeps the
	/// value at or above original.
	/// </summary>
	private void CalculateCurrentLevelValueAndGoldCost(AttributeType type, int currentLevel) {
		currentLevels[type] = Mathf.Max(currentLevel, 0);

		if(type == AttributeType.POWER_CHARGE_RATE) {
			Set(type, powerChargeRates[(int) currentLevels[type]]);
		}
		else {
			Set(type, Mathf.Min(maximum[type], original[type] + currentLevels[type] * delta[type]));
		}
		
		goldCosts[type] = 25f * Mathf.Pow(2f, Mathf.Floor(currentLevels[type]/5f));
	}
	
	public float Get(AttributeType name) {
		return current[name];
	}
	
	/// <summary>
	/// Health and damage show the raw value. Power is shown to one decimal with "/s", e.g. 2.348
	/// becomes "2.3/s". The boosts recover the level from the value and show 100 + level percent: a
	/// soldier boost of 1 + 4 × 0.14236 gives a level of 4 and "104%". Returns null for any other
	/// value.
	/// </summary>
	public string GetDisplayText(AttributeType name) {
		switch(name) {
			case AttributeType.KING_HEALTH:
			case AttributeType.KING_DAMAGE: return current[name].ToString();
			case AttributeType.POWER_CHARGE_RATE: return RoundTo2(current[name]) + "/s";
			case AttributeType.SPELL_DAMAGE_BOOST_PERCENTAGE: 
			case AttributeType.SOLDIERS_DAMAGE_BOOST_PERCENTAGE: 
				int level = Mathf.RoundToInt((current[name] - 1f)/delta[name]);
				return Mathf.Round((1f + 0.01f * level) * 100f) + "%";
		}
		return null;
	}
	
	/// <summary>
	/// Rounds to tenths, e.g. 10.676 becomes 10.7.
	/// </summary>
	private float RoundTo2(float a) {
		return Mathf.Round(a * 10f) / 10f;
	}
	
	/// <summary>
	/// A value below the starting value is raised to the starting value.
	/// </summary>
	public void Set(AttributeType name, float newValue) {
		current[name] = Mathf.Max(original[name], newValue);
	}
	
	//returns whether upgrade success
	public bool UpgradeAttribute(AttributeType name) {
		float goldRequired = GetAttributeGoldCost(name);
		if(Gold >= goldRequired) {
			Gold -= goldRequired;
			
			if(name == AttributeType.POWER_CHARGE_RATE) {
				Set(name, Mathf.Clamp(powerChargeRates[(int) currentLevels[name] + 1], original[name], maximum[name]));
			}
			else {
				Set(name, Mathf.Clamp(current[name] + delta[name], original[name], maximum[name]));
			}
			if(current[name] <= maximum[name]) {
				currentLevels[name]++ ;
				goldCosts[name] = 25 * Mathf.Pow(2f, Mathf.Floor(currentLevels[name] / 5));
			}
			healingDelta = healingFactor * Get(AttributeType.KING_HEALTH);
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// For example, health reaches its cap after 65 upgrades: 850 + 65 × 450 exceeds 30000, so the
	/// value is clamped to 30000.
	/// </summary>
	public bool CheckIfMaxedOut(AttributeType name) {
		return current[name] >= maximum[name];
	}
	
	public float GetAttributeGoldCost(AttributeType name) {
		return goldCosts[name];
	}
}
