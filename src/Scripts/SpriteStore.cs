/*
 * Loads each soldier's spritesheet from Resources, one per frame, and files its sprites under
 * animation prefixes so they can be fetched by soldier id and action. Initialize must be called
 * first; the coroutine stores sets under keys from 101 upward, reports load progress after each,
 * then starts the next routine. Ids of 200 and above reuse the set 100 lower and, for action and
 * projectile lookups, take the second prefix of each pair.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class SpriteStore : MonoBehaviour {
	private Dictionary<int, SpriteSet> sprites;
	private string[] names;
	
	private class SpriteSet {
		private string[] names;
		private Dictionary<string, List<Sprite>> sprites;
		
		public SpriteSet(Sprite[] all, string[] names) {
			this.names = names;
			this.sprites = new Dictionary<string, List<Sprite>>(names.Length);

			for (int i = 0; i < names.Length; i++) {
				sprites.Add(names[i], new List<Sprite>());
			}
			
			// Each sprite joins the first prefix, in array order, that its name contains; a sprite
			// matching none is dropped.
			foreach (Sprite sprite in all) {
				foreach (string name in names) {
					if (sprite.name.Contains(name)) {
						sprites[name].Add(sprite);
						break;
					}
				}
			}
		}
		
		public Sprite[] GetSprites(String name) {
			return sprites[name].ToArray();
		}
		
		public Sprite[] GetActionSprites(Soldier.Action action, bool isKingSoldier) {
			// Prefixes are paired per action with the king entry first, so a rival AttackSky reads
			// index 7; any action not listed keeps index 0.
			int i = 0;
			switch (action) {
				case Soldier.Action.Idle: 
					i = 0; 
					break;
				case Soldier.Action.Charge: 
					i = 2; 
					break;
				case Soldier.Action.AttackGround: 
					i = 4; 
					break;
				case Soldier.Action.AttackSky: 
					i = 6; 
					break;
			}
			i += (isKingSoldier ? 0 : 1);
			
			return sprites[names[i]].ToArray();
		}
		
		public Sprite[] GetProjectileSprites(bool fly, bool isKingSoldier) {
			// Flying projectiles use prefixes 8 and 9, others 10 and 11.
			return sprites[names[(fly ? 8 : 10) + (isKingSoldier ? 0 : 1)]].ToArray();
		}
	}
	
	public void Initialize(String[] animationPrefixes, String[] normalizedSoldierNames, Home _home, IEnumerator next) {
		sprites = new Dictionary<int, SpriteSet>(29);
		StartCoroutine(CR_ReadSprites(animationPrefixes, normalizedSoldierNames, _home, next));
	}
	
	private IEnumerator CR_ReadSprites(String[] animationPrefixes, String[] normalizedSoldierNames, Home _home, IEnumerator next) {
		WaitForSeconds dummyDelay = new WaitForSeconds(0);
		for (int i = 0; i < normalizedSoldierNames.Length; i++) {
			yield return dummyDelay;
			sprites.Add(i + 101, new SpriteSet(Resources.LoadAll<Sprite>("Soldiers/Spritesheets/" + normalizedSoldierNames[i]), animationPrefixes));
			_home.UpdateLoadProgress();
		}
		StartCoroutine(next);
	}
	
	public Sprite[] GetSprites(int id, String name) {
		return sprites[id - (id < 200 ? 0 : 100)].GetSprites(name);
	}
	
	public Sprite[] GetSprites(int id, Soldier.Action action) {
		return GetSprites(id, action, false);
	}
	
	public Sprite[] GetSprites(int id, bool fly) {
		return GetSprites(id, Soldier.Action.ProjectileFly, fly);
	}
	
	private Sprite[] GetSprites(int id, Soldier.Action action, bool fly) {
		bool isKingSoldier = id < 200;
		id = id - (isKingSoldier ? 0 : 100);
		if (action == Soldier.Action.ProjectileFly) {
			return sprites[id].GetProjectileSprites(fly, isKingSoldier);
		} else {
			return sprites[id].GetActionSprites(action, isKingSoldier);
		}
	}
}
