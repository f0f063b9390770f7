/*
 * Loads soldier prefabs, then spell prefabs, then the ghost and gold-coin prefabs from Resources,
 * through three chained coroutines. After each item it reports progress to Home and yields, so
 * loading spreads across frames. When the chain finishes it sets initialized and starts the
 * caller's next coroutine. The Create methods instantiate copies, and soldier and spell lookups
 * return null for unknown ids.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrefabManager : MonoBehaviour {
	private Dictionary<int, Soldier> soldiers = new Dictionary<int, Soldier>();
	private Dictionary<int, Spell> spells = new Dictionary<int, Spell>();
	private DieAnimation death;
	private GoldCoin goldCoin;
	
	private bool initialized = false;
	
	/// <summary>
	/// A single zero-second wait is cached and reused. Yielding it still resumes the coroutine on a
	/// later frame.
	/// </summary>
	private WaitForSeconds dummyDelay = new WaitForSeconds(0f);
	
	public void Initialize(Home home, IEnumerator next) {
		// initialized becomes true only at the very end of the chain, so this guard only skips
		// calls made after loading has finished.
		if(!initialized) {
			StartCoroutine(CR_LoadSoldierPrefabs(home, next));
		}
	}
	
	private IEnumerator CR_LoadSoldierPrefabs(Home home, IEnumerator next) {
		Soldier[] soldierArray = Resources.LoadAll<Soldier>("Soldiers/Prefabs");
		foreach(Soldier s in soldierArray) {
			// Dictionary.Add throws if two prefabs share a soldierId.
			soldiers.Add(s.soldierId, s);
			home.UpdateLoadProgress();
			yield return dummyDelay ;
		}
		
		StartCoroutine(CR_LoadSpellPrefabs(home, next));
	}
	
	private IEnumerator CR_LoadSpellPrefabs(Home home, IEnumerator next) {
		Spell[] spellArray = Resources.LoadAll<Spell>("Spells");
		foreach(Spell s in spellArray) {
			spells.Add(s.id, s);
			home.UpdateLoadProgress();
			yield return dummyDelay ;
		}
		
		StartCoroutine(CR_LoadMiscellaneousPrefabs(home, next));
	}
	
	private IEnumerator CR_LoadMiscellaneousPrefabs(Home home, IEnumerator next) {
		death = Resources.Load<DieAnimation>("Miscellaneous/Ghost");
		home.UpdateLoadProgress();
		yield return dummyDelay;
		goldCoin = Resources.Load<GoldCoin>("Miscellaneous/Gold Coin");
		home.UpdateLoadProgress();
		
		initialized = true;
		
		// next runs only once every prefab has loaded.
		StartCoroutine(next);
	}
	
	public Soldier CreateSoldierInstance(int id) {
		return soldiers.ContainsKey(id) ? Instantiate(soldiers[id]) : null;
	}
	
	public Spell CreateSpellInstance(int id) {
		return spells.ContainsKey(id) ? Instantiate(spells[id]) : null;
	}
	
	public DieAnimation CreateDieAnimationInstance() {
		return Instantiate(death);
	}
	
	public GoldCoin CreateGoldCoinInstance() {
		return Instantiate(goldCoin);
	}
}
