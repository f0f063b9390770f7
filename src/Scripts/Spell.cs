using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for spells. Initialize must run before InvokeSpell, and animation events then drive the
/// sound changes and the final destroy.
/// </summary>
public class Spell : MonoBehaviour {	
	protected BattleCamera battleCamera;
	protected SpellModel spellModel;	
	protected float damage;
	protected float lifetime;
	protected float chargeTime;
	
	public int id;
	protected BoxCollider2D boxCollider2D;
	protected Rigidbody2D rigidBody2D;
	public bool alive;
	protected WaitForSeconds lifetimeDelay;
	protected Vector2 size;
	protected Animator animator;
	protected SpriteRenderer spriteRenderer;
	public bool hasInvoke;
	public Sprite mainSprite;
	
	private Dictionary<int, Soldier> demonsInSpellAreaCollection = new Dictionary<int, Soldier>();
	private WaitForSeconds arenaExitDelay;
	private AudioSource audioSource;
	public AudioClip invokeSound;
	public AudioClip playSound;
	public AudioClip dieSound;
	
	public virtual Spell Initialize(SpellModel spellModel, BattleCamera battleCamera) {
		this.spellModel = spellModel;
		this.battleCamera = battleCamera;

		// auto die after lifetime
		if ((lifetime = spellModel.GetLifetime()) > 0f) {
			// A lifetime of zero or less starts no auto-die coroutine, so the spell only dies when
			// DieNow is called.
			lifetimeDelay = new WaitForSeconds(lifetime);
			StartCoroutine(CR_AutoDieAfterLifetime());
		}
		
		// initializes the key attributes
		damage = spellModel.GetDamage();
		chargeTime = spellModel.GetChargeTime();		
		
		// gets the components we might need in the near future
		rigidBody2D = GetComponent<Rigidbody2D>(); // we always add a rigid body to the spells in the inspector
		boxCollider2D = GetComponent<BoxCollider2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		// uses the sprite bounds size to set up the box collider sizes and tricks to make it static
		size = mainSprite.bounds.size;
		// The collider is as wide as the sprite but as tall as the whole battle arena, so a
		// soldier anywhere in that column triggers it.
		boxCollider2D.size = new Vector2(size.x, battleCamera.battleArenaHeightAbsolute);
		// This shifts the tall box up so its bottom lines up with the sprite's bottom. For
		// example, sprite height 2 and arena height 10 give an offset of 5 - 1 = 4.
		boxCollider2D.offset = new Vector2(0f, boxCollider2D.size.y / 2f - size.y / 2f);

		animator = GetComponent<Animator>();
		arenaExitDelay = new WaitForSeconds(0.2f);

		// sets up audio source if there is one
		audioSource = GetComponent<AudioSource>();
		// Plays as 2D sound with no doppler, so volume does not depend on where the camera is.
		if (audioSource != null) {
			audioSource.playOnAwake = false;
			audioSource.spatialBlend = 0f;
			audioSource.loop = false;
			audioSource.dopplerLevel = 0f;
			audioSource.rolloffMode = AudioRolloffMode.Linear;
		}

		// we are done!
		return this;
	}
	
	// this is called after the spell is loaded and the player can see it, if there is some animation it should be added in overriding method
	public virtual void InvokeSpell(Vector3 kingFrontPosition) {
		// sound shall be played before power charging
		if (invokeSound != null) {
			audioSource.clip = invokeSound;
		}
		audioSource.Play();

		alive = true;
		// The boost is applied as a plain multiplier: 20 damage with a value of 1.5 gives 30. Each
		// call multiplies again.
		damage *= Warof2Kings.playerModel.Get(PlayerModel.AttributeType.SPELL_DAMAGE_BOOST_PERCENTAGE);
		// With hasInvoke set, the Invoke animation runs first and its end event switches to
		// Charge.
		animator.SetTrigger(hasInvoke ? "Invoke" : "Charge");
	}
	
	/// <summary>
	/// Raised by the Invoke animation. It swaps to the looping play sound, if any, and then starts
	/// charging.
	/// </summary>
	public virtual void InvokeEnded_AnimationEvent() {
		if (playSound != null) {
			audioSource.loop = true;
			audioSource.clip = playSound;
			audioSource.Play();
		}
		animator.SetTrigger("Charge");
	}

	/**
	 * Kills the spell when they come to the end of their lifetime (denominated by lifetime)
	 */
	protected virtual IEnumerator CR_AutoDieAfterLifetime() {
		yield return lifetimeDelay;
		DieNow();
	}
	
	/**
	 * Kills the spell now
	 */
	protected virtual void DieNow() {
		if (dieSound != null) {
			// Looping is turned off so the die clip, which replaces a looping play clip, plays
			// only once.
			audioSource.loop = false;
			audioSource.clip = dieSound;
			audioSource.Play();
		}

		alive = false;
		if (rigidBody2D) {
			rigidBody2D.velocity = Vector2.zero;
		}
		animator.SetTrigger("Die");
	}
	
	/**
	 * Event handler right after the spell finishes to die
	 */
	public void SpellDied_AnimationEvent() {
		// Runs only when the Die animation finishes. Subclasses clean up here before the object is
		// destroyed.
		ClearBeforeDeath();
		Destroy(gameObject);
	}
	
	protected bool IsValidDemon(Soldier enemy) {
		// Gates, dead soldiers and the demon king are never counted as valid spell targets.
		return enemy != null && !enemy.isGate && enemy.isAlive && !enemy.isDemonKing;
	}
	
	/**
	 * This method is invoked when this spell is going to die, and gives the sub-class the chance to set up
	 */
	protected virtual void ClearBeforeDeath() {
	}

	/**
	 * Interface function that shall be over-written by the child class for a demon trigger
	 */
	protected virtual void OnTriggerEnter2DMethod(Soldier demon) {
	}

	/**
	 * Interface function that shall be over-written by the child class for an event trigger
	 */
	protected virtual void OnTriggerEnter2DMethod(Collider2D col2d) {
	}

	/**
	 * Interface function that shall be over-written by the child class for a demon trigger
	 */
	protected virtual void OnTriggerExit2DMethod(Soldier demon) {
	}

	/**
	 * Interface function that shall be over-written by the child class for a demon trigger
	 */
	protected virtual void OnTriggerStay2DMethod(Soldier demon) {
	}
	
	private void OnTriggerEnter2D(Collider2D col2d) { // called when a soldier of king or rival kingdom is getting into the area of this spell
		Soldier soldier = GetSoldier(col2d);
		if (soldier == null) {
			// Colliders with no soldier go to the Collider2D overload, and soldiers go to the
			// Soldier overload.
			OnTriggerEnter2DMethod(col2d);
		} else {
			OnTriggerEnter2DMethod(soldier);
		}
	}
	
	private void OnTriggerExit2D(Collider2D col2d) {
		// Exit and Stay pass null for colliders that are not soldiers, so overrides must handle
		// null.
		OnTriggerExit2DMethod(GetSoldier(col2d));	
	}
	
	private void OnTriggerStay2D(Collider2D col2d) {
		OnTriggerStay2DMethod(GetSoldier(col2d));
	}

	private Soldier GetSoldier(Collider2D col2d) {
		SoldierAnimationEventsHandler handler = col2d.GetComponent<SoldierAnimationEventsHandler>();
		// A collider on a child holding the animation events handler resolves to its parent
		// soldier. Otherwise the Soldier on the collider's own object is used, or null.
		return handler == null ? col2d.GetComponent<Soldier>() : handler.GetParentSoldier();
	}
}
