/*
 * Drives one battlefield unit (regular unit, king or gate) through its life. Initialize measures
 * the sprite once and wires the collider, range, health bar, projectile and audio; Deploy then
 * resets the unit for one side and starts it charging toward the enemy. Enemies entering the Range
 * child have their ids queued in targetIds. AttackNextTarget pulls the next live one and plays an
 * attack, and animation events (AE_ApplyDamage, AE_ShootProjectile) apply damage through Kill.
 * Each unit also records who is attacking it, so Die can clear those attackers' targets before
 * reporting to BattleController.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Soldier : MonoBehaviour, IEquatable<Soldier>
{
	public Action action;
	public Type type;
    public int typeInt = 0;
	public AttackType attackType;

    public bool isKingSoldier = true;
    public bool isKing = false;
    public bool isDemonKing = false;
	public bool isGate = false;
	public bool isAlive = true;

	protected float health = 0;
	protected float normalDamage;
	protected float currentDamage;
	
	public float currentHealth = 0;
	private float highDamage = 0;
	private float lowDamage = 0;
	public float speed = 0;
    /// <summary>
    /// Set in Deploy to enemyDirection.x * speed. Charge writes it to the Rigidbody2D, and
    /// StopCharging zeroes the body's velocity.
    /// </summary>
    protected Vector2 chargeVelocity;
	protected bool isCharging = false;

	protected Animator animator = null;

	public BoxCollider2D bc2d;
	public SpriteRenderer sr;

	private Vector2 spriteSize;
	public Vector2 size;
	protected Vector3 positionVector;
	protected Vector3 centerPosition;
	protected Vector3 groundPosition;
	protected Vector3 scaleVector;
    protected BattleCamera battleCamera = null;

	protected float groundHeight;
	protected BattleController battleController;

	protected bool targetIsKingSoldier = false;
	public Soldier currentTarget;
	protected Soldier temporaryEnemyHolder;
	/// <summary>
	/// Ids of enemies seen by the Range, in arrival order. AddToQueue keeps each id at most once,
	/// and CheckForValidTarget consumes them.
	/// </summary>
	public Queue<int> targetIds = new Queue<int>();
    /// <summary>
    /// Ids of enemies that have this unit in range. Die walks them so each one can drop this unit
    /// as its target.
    /// </summary>
    protected Queue<int> attackerIds = new Queue<int>();
	protected Range range;
	/// <summary>
	/// Reach set in Initialize, in local units after dividing by the absolute x scale.
	/// </summary>
	protected float rangeDistance = 0;

	public int battleSessionUniqueId = -1;
	
	private SoldierHealthBar healthBarView;
	public int soldierId = 0;
	private Projectile projectile;
	private Transform groundTargetProjectileAnchor, flyingTargetProjectileAnchor, currentProjectileAnchor;
    protected Vector2 enemyDirection = Vector2.zero;
	private bool frozen = false;
	private SoldierModel soldierModel;
	public bool dispose = false;
    protected WaitForSeconds chargeDelay;
    private float chargeStep = 0;
	public Transform sprite;
    protected Rigidbody2D myrb2d;
    public DalsadexSpriteAnimator spriteAnimator;
    public bool pivotedAtCenter = false;
    public Sprite mainSprite;

    protected AudioSource audioSource;
    protected bool audioSourceInitialized = false;

    public enum Action {
		Charge = 0,
		AttackGround = 1,
		AttackSky = 2,
		Idle = 3,
        ProjectileFly,
        ProjectileHit
	}
	
	public enum Type {
		KingOrGate = -1,
		Melee = 0,
		Ranged = 1,
		Flying = 2
	}

	public enum AttackType {
		Melee = 0,
		Ranged = 1,
		PsuedoRanged = 2
	}

	public override bool Equals(object o)
	{
		if (o == null) {
			return false;
		}
		return Equals(o as Soldier);
	}

	/// <summary>
	/// Equality and hashing use only battleSessionUniqueId, so two objects carrying the same id
	/// compare equal.
	/// </summary>
	public bool Equals(Soldier s)
	{
		if (s == null)
		{
			return false;
		}
		return s.battleSessionUniqueId == battleSessionUniqueId;
	}

	public override int GetHashCode()
	{
		return battleSessionUniqueId;
	}

    /// <summary>
    /// One-time setup that must run before Deploy. It caches components, snaps the unit to ground
    /// or flying height, and derives size, center, collider, range and health bar values from the
    /// sprite bounds and transform scale.
    /// </summary>
    public virtual Soldier Initialize(int id, BattleController battleController, bool isKing) {
        myrb2d = GetComponent<Rigidbody2D> ();
		this.isKing = isKing;
        battleSessionUniqueId = id;
        battleCamera = battleController.GetBattleCamera();
		this.battleController = battleController;
		groundHeight = battleController.GetGroundHeight();

		// Kings and demon kings carry their renderer and Animator on the root. Other units use a
		// child named Sprite, whose animation events are forwarded back here.
		sprite = isKing || isDemonKing ? transform : transform.FindChild ("Sprite");
		if (sprite != transform) {
			sprite.GetComponent<SoldierAnimationEventsHandler> ().Initialize (this);
		}
		
		animator = sprite.GetComponent<Animator>();
		bc2d = sprite.GetComponent<BoxCollider2D>();
		sr = sprite.GetComponent<SpriteRenderer>();
		
		// mainSprite, when set, replaces the renderer's current sprite for measuring. Width uses
		// the absolute x scale because Flip can make that scale negative.
		spriteSize = (mainSprite != null ? mainSprite : sr.sprite).bounds.size;
		size = new Vector2(spriteSize.x * System.Math.Abs(transform.localScale.x), spriteSize.y * transform.localScale.y);
        
		positionVector = transform.position;
		positionVector.y = CalculateVerticalPosition ();
        transform.position = positionVector;

        centerPosition = transform.position;
		// With a bottom pivot the center sits half a sprite height above the transform.
		// GetCenterPosition later refreshes only x.
		centerPosition.y += pivotedAtCenter ? 0 : size.y / 2;

		// The collider keeps its width but is stretched to the camera view height, then offset
		// upward by (height - size.y)/2; a view 10 tall and a sprite 2 tall give an offset of 4.
		bc2d.size = new Vector3(bc2d.size.x, battleCamera.viewSize.y, 10);
		bc2d.offset = new Vector2(0, (bc2d.size.y - size.y) / 2);
		chargeVelocity = Vector2.zero;
		scaleVector = transform.localScale;

		// Reach by attack type: Melee uses half the collider width, PsuedoRanged the full width,
		// and Ranged the view width / 2.5 (20 gives 8). Each is then divided by the absolute x
		// scale, so a width of 2 at scale -2 gives a melee reach of 0.5.
		if ((range = GetComponentInChildren<Range>()) != null)
		{
			if (attackType == AttackType.Melee) {
				rangeDistance = bc2d.size.x / 2;
			} else if (attackType == AttackType.PsuedoRanged) {
				rangeDistance = bc2d.size.x;
			} else {
				rangeDistance = battleCamera.viewSize.x / 2.5f;
			}
			range.Initialize(rangeDistance = rangeDistance / Mathf.Abs(transform.localScale.x), this, isKing);
		}

		// Once reach is chosen, PsuedoRanged behaves as Melee for every later attack decision.
		attackType = attackType == AttackType.PsuedoRanged ? AttackType.Melee : attackType;

		if ((healthBarView = GetComponentInChildren<SoldierHealthBar>()) != null)
		{
            // Deploy passes the model's health to the bar again.
            healthBarView.Initialize (this, health, battleCamera, pivotedAtCenter);
		}

		if (attackType == AttackType.Ranged) {
		 	(projectile = GetComponentsInChildren<Projectile>(true)[0]).Initialize(this);
            flyingTargetProjectileAnchor = transform.FindChild("Projectile Anchor Flying");
            groundTargetProjectileAnchor = transform.FindChild("Projectile Anchor Ground");
		}
        
        typeInt = (int)type;

        // Audio fades linearly to silence at a third of the arena width.
        InitializeAudioSource(battleCamera.battleArenaWidthAbsolute / 3);
        
        return this;
	}

    /// <summary>
    /// Runs once per instance; the flag turns repeat calls into no-ops. Non-king units become fully
    /// 3D sounds, while kings keep the source's existing spatial blend.
    /// </summary>
    protected void InitializeAudioSource(float maxDistance)
    {
        if (!audioSourceInitialized)
        {
            audioSource = GetComponent<AudioSource>();
            if (audioSource != null)
            {
                audioSource.playOnAwake = false;
                audioSource.maxDistance = maxDistance;
                audioSource.minDistance = 0;
                if (!isKing)
                {
                    audioSource.spatialBlend = 1;
                }
                audioSource.loop = false;
                audioSource.dopplerLevel = 0;
                audioSource.rolloffMode = AudioRolloffMode.Linear;
            }

            if (projectile != null)
            {
                projectile.InitializeAudioSource(maxDistance);
            }

            audioSourceInitialized = true;
        }
        
    }

    public virtual Soldier Initialize(int id, BattleController battleController)
	{
		return Initialize (id, battleController, false);
	}

	/// <summary>
	/// x follows the transform while y stays at the value fixed in Initialize, so the center tracks
	/// horizontal motion only.
	/// </summary>
	public Vector3 GetCenterPosition()
	{
		centerPosition.x = transform.position.x;
        return centerPosition;
	}

	private float CalculateVerticalPosition()
	{
		if (type == Type.Flying) {
			return battleController.GetFlyingHeight ();
		}
		return battleController.GetGroundHeight ();
	}
	
	/// <summary>
	/// Readies the unit for a fresh fight from a model: it revives the unit, clears targets and
	/// picks its side. It then places the unit off the screen edge by its width plus reach, so it
	/// walks in before anything is in range.
	/// </summary>
	public Soldier Deploy(SoldierModel soldierModel)
	{
		this.soldierModel = soldierModel;
		
		isAlive = true;
		bc2d.enabled = true;
		temporaryEnemyHolder = currentTarget = null;
		soldierId = soldierModel.Id;
        // The model decides the unit's side, and the unit always hunts the opposite side. The
        // setter also pushes the flag into the king's Animator.
        targetIsKingSoldier = !(IsKingSoldier = soldierModel.IsKingSoldier());
		if (projectile) {
			projectile.Deploy (IsKingSoldier);
		}
		var distance = size.x + rangeDistance;

		if (IsKingSoldier) {
			// King soldiers start past the left screen boundary and face right; all others start
			// past the right boundary and face left.
			positionVector.x = battleCamera.screenBoundaries[0] - (distance);
			sprite.parent.gameObject.layer = sprite.gameObject.layer = Warof2Kings.soldierLayer;
			enemyDirection = Vector2.right;
		} else {
			positionVector.x = battleCamera.screenBoundaries[1] + (distance);
			sprite.gameObject.layer = Warof2Kings.demonLayer;
			// For a demon king the sprite is the root, so the root's parent keeps its layer.
			if (!isDemonKing) {
				sprite.parent.gameObject.layer = sprite.gameObject.layer;
			}
			enemyDirection = -Vector2.right;
		}

		if ((spriteAnimator = GetComponent<DalsadexSpriteAnimator>()) != null) {
			spriteAnimator.Initialize (this, projectile);
			if (projectile != null) {
				projectile.SetSpriteAnimator(spriteAnimator);
			}
		}
		
		range.Deploy(IsKingSoldier, battleCamera.currentCenter.y);

		positionVector.y = CalculateVerticalPosition ();
        transform.position = positionVector;
		currentHealth = health = soldierModel.GetHealth();
		// King soldiers' damage is multiplied by the player's SOLDIERS_DAMAGE_BOOST_PERCENTAGE
		// attribute as returned; all others use the model damage unchanged.
		normalDamage = soldierModel.GetDamage() * (IsKingSoldier ? Warof2Kings.playerModel.Get(PlayerModel.AttributeType.SOLDIERS_DAMAGE_BOOST_PERCENTAGE) : 1f);
		healthBarView.Deploy (health, IsKingSoldier);
        Flip(IsKingSoldier);

        // chargeStep is the distance covered in one 0.1 s chargeDelay at charge speed: speed 3
        // moving right gives 0.3.
        chargeDelay = new WaitForSeconds(.1f);
        chargeVelocity.x = enemyDirection.x * speed;
        chargeStep = chargeVelocity.x * .1f;
        Charge();

		// Regular units get their side and session id appended to the object name. Demon kings
		// only lose the clone suffix, and kings and gates keep their names, which
		// OnEnemyEnterRange_Handler and RemoveTarget match on.
		if (isDemonKing) {
			gameObject.name = gameObject.name.Replace ("(Clone)", string.Empty);
        } else {
			if (!isKing && !isGate){
				gameObject.name += (isKingSoldier ? " Soldier " : " Demon ") + battleSessionUniqueId;
            }
		}

		return this;
	}

	private bool animationPaused = false;

    public void PauseAnimation(bool pause)
    {
        animationPaused = pause;
    }

	private int animationIndex = 0;
	/// <summary>
	/// Plays a sprite animation frame by frame. Each frame sets sr.sprite, fires the event mapped
	/// to that index, then waits delay; with loop set it repeats forever, otherwise next plays when
	/// the frames run out. While paused, frame 0 is shown and no events fire, and playback picks up
	/// at the second frame once unpaused.
	/// </summary>
	public IEnumerator CR_Animate(Sprite[] sprites, Dictionary<int, DalsadexSpriteAnimation.AE_Method> events, bool loop, WaitForSeconds delay, DalsadexSpriteAnimation next, SpriteRenderer sr)
	{
		do {
			for (animationIndex = 0; animationIndex < sprites.Length; animationIndex++) {
                if (animationPaused)
                {
                    animationIndex = 0;
                    sr.sprite = sprites[animationIndex];
                }
                else
                {
                    sr.sprite = sprites[animationIndex];
                    if (events.ContainsKey(animationIndex))
                    {
                        events[animationIndex].Invoke();
                    }
                }
				yield return delay;
			}
		} while (loop);
		
		if (next != null) {
			next.Play(true);
		}
	}

	/// <summary>
	/// Units flagged dispose are destroyed once no camera renders them.
	/// </summary>
	private void OnBecameInvisible() {
		if (dispose) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Makes localScale.x positive when heading toward the demon gate and negative otherwise.
	/// Returns true only if the sign changed.
	/// </summary>
	protected bool Flip(bool towardsDemonGate) {
		if (towardsDemonGate && transform.localScale.x < 0f || !towardsDemonGate && transform.localScale.x > 0f) {
			scaleVector = transform.localScale;
			scaleVector.x = transform.localScale.x * -1f;
			transform.localScale = scaleVector;
			return true;
		}
		return false;
	}
	
	protected virtual bool IsKingSoldier {
		get {
			return isKingSoldier;
		}
		set {
			isKingSoldier = value;
            if (isKing) {
				animator.SetBool("IsKingSoldier", isKingSoldier);
			}
		}
	}

	/// <summary>
	/// Setting the action fires an Animator trigger for kings and demon kings and drives the sprite
	/// animator for every other unit. The getter only reports the last value set.
	/// </summary>
	public virtual Action AnimationAction {
		get {
			return action;
		}
		set {
			if (isKing || isDemonKing) {
				animator.SetTrigger (Warof2Kings.GetStandardTriggerNameActionOnly (action = value));
			} else {
				spriteAnimator.PlayAnimation(action = value);
			}
		}
	}

    /// <summary>
    /// Ignored while already charging or frozen. Starting a charge hides the health bar and stops
    /// any projectile in flight before the body gets its velocity.
    /// </summary>
    protected virtual void Charge() {
		if (!isCharging && !frozen) {

			if (healthBarView != null) {
                healthBarView.HideHealthBar(true);
			}

			if (projectile != null && projectile.isFlying) {
				projectile.StopOnTargetPositionReached ();
			}

			AnimationAction = Action.Charge;
			isCharging = true;
            myrb2d.velocity = chargeVelocity;
        }
	}

    protected virtual void StopCharging() {
		if (isCharging) {
			isCharging = false;
			myrb2d.velocity = Vector2.zero;
		}
	}

	private void Update()
	{
		UpdateMethod();
	}

	/// <summary>
	/// Dead regular units are destroyed on the next frame, while gates and demon kings stay in the
	/// scene.
	/// </summary>
	protected virtual void UpdateMethod()
	{
		if (!isAlive && !isGate && !isDemonKing) {
			Destroy(gameObject);
        }
	}

    public void SetCurrentTargetDead()
    {
        currentTarget = null;
    }

    public void AddAttacker(int attackerBattleSessionUniqueId)
    {
        attackerIds.Enqueue(attackerBattleSessionUniqueId);
    }

    /// <summary>
    /// Rotates the queue once through its current length and re-enqueues every id except the one
    /// removed, so the remaining attackers keep their order.
    /// </summary>
    public void RemoveAttacker(int attackerBattleSessionUniqueId) {
        if (attackerIds.Contains(attackerBattleSessionUniqueId))
        {
            int attackerId = 0;
            for (int i = 0, numAttackers = attackerIds.Count; i < numAttackers; i++)
            {
                if ((attackerId = attackerIds.Dequeue()) != attackerBattleSessionUniqueId)
                {
                    attackerIds.Enqueue(attackerId);
                }
            }
        } 
    }

    /// <summary>
    /// Reopens the range so new enemies can be queued, then either attacks the next live target or
    /// resumes charging.
    /// </summary>
    protected virtual void AttackNextTarget() {
		if (!range.On) {
			range.On = true;
		}

		if (GetNextTarget () != null) {
			StopCharging();
			Attack ();
		} else
			Charge ();
	}

	protected Soldier GetNextTarget()
	{
		CheckForValidTarget ();
        return currentTarget;
	}

	/// <summary>
	/// Dequeues ids until one resolves to a living enemy on the opposite side. Ids passed over, and
	/// the chosen one, leave the queue.
	/// </summary>
	private void CheckForValidTarget()
	{
		currentTarget = null;
        while (targetIds.Count > 0)
		{
			if ((currentTarget = battleController.GetTargetByBattleSessionUniqueId(targetIds.Dequeue(), targetIsKingSoldier)) != null && currentTarget.isAlive){				
                break;
			}
		}
	}

    /// <summary>
    /// Picks the animation and, for ranged units, the projectile anchor. A flying melee unit hits
    /// high against flying targets or gates; a ranged unit aims high at flying targets, or at gates
    /// when it flies itself.
    /// </summary>
    protected virtual void Attack() {
        currentDamage = normalDamage;
        if (attackType == AttackType.Melee) {
			if (type == Type.Flying && (currentTarget.type == Type.Flying || currentTarget.isGate)) {
				AnimationAction = Action.AttackSky;
			} else {
				AnimationAction = Action.AttackGround;
			}
		}
		else {
			if (currentTarget.type == Type.Flying || (type == Type.Flying && (currentTarget.isGate))) {
				currentProjectileAnchor = flyingTargetProjectileAnchor;
				AnimationAction = Action.AttackSky;
			} else {
				currentProjectileAnchor = groundTargetProjectileAnchor;
				AnimationAction = Action.AttackGround;
			}
		}

		// While fighting an ordinary unit the range is switched off, so no new targets queue.
		// Against a king or gate it stays on, so an arriving enemy can pull the unit away.
		if (!currentTarget.isKing && !currentTarget.isGate && range.On) {
			range.On = false;
		}
	}

    /// <summary>
    /// Subtracts damage, floored at 0, and dies on reaching 0. Returns true whenever the unit is
    /// dead afterward, including when it already was, so callers treat the target as finished.
    /// </summary>
    public virtual bool Kill(float damage)
    {
		if (isAlive) {
			currentHealth = Mathf.Max(currentHealth - damage, 0);
			if (healthBarView) {
				healthBarView.UpdateFill(currentHealth);
			}
			
			if (currentHealth == 0) {
				Die ();
			}
		}
	
		return isAlive == false;
    }

    /// <summary>
    /// Runs once. It hides and disables the unit, releases its targets and frozen state, and tells
    /// each recorded attacker to drop its target, then reports to BattleController. Regular units
    /// also spawn a death effect, and non-king-side ones drop gold at their center.
    /// </summary>
    protected virtual void Die() {
		if (isAlive) {
			isAlive = false;
			StopAllCoroutines ();
			if (sr) {
				sr.enabled = false;
			}
			if (bc2d != null && bc2d.enabled) {
				bc2d.enabled = false;
			}
			if (range != null && range.On) {
				range.On = false;
			}
			
			currentTarget = null;
			if (projectile != null && projectile.isFlying) {
				projectile.StopOnTargetPositionReached ();
			}
			Unfreeze ();
			targetIds.Clear ();
			targetIds.TrimExcess ();
			Soldier soldier = null;

			while (attackerIds.Count > 0) {
				// Attackers are looked up on the side this unit targets, since they are its
				// enemies.
				if ((soldier = battleController.GetTargetByBattleSessionUniqueId (attackerIds.Dequeue (), targetIsKingSoldier)) != null) {
					soldier.SetCurrentTargetDead ();
				}
			}
			
			attackerIds.Clear ();
			attackerIds.TrimExcess ();
            battleController.ReportSoldierDead(this);
            if (!isKing && !isGate) {
				Warof2Kings.CreateDieAnimation (GetCenterPosition ());
				if (!isKingSoldier) {
					battleController.DropGold (GetCenterPosition ());
				}
			}
			soldierModel = null;
		} 
	}

    /// <summary>
    /// Animation event for a melee hit: plays the attack sound, and if the target is gone or this
    /// hit kills it, moves on to the next target.
    /// </summary>
    public virtual void AE_ApplyDamage() {
        PlaySound();
        if (currentTarget == null || currentTarget.Kill(currentDamage))
        {
            AttackNextTarget();
        } 
	}

    /// <summary>
    /// A projectile impact only clears a killed target; the next target is chosen when the next
    /// shot is requested.
    /// </summary>
    public void AE_ApplyProjectileDamage() {
		if (currentTarget != null && currentTarget.Kill(currentDamage)) {
			currentTarget = null;
		} 
	}

    /// <summary>
    /// Reassigning the current action replays the attack animation for another shot while the
    /// target lives.
    /// </summary>
    public void ShootNextProjectile() {
		if (currentTarget != null && currentTarget.isAlive) {
            AnimationAction = action;
        } else {
			AttackNextTarget ();
		}
	}

	/// <summary>
	/// Fires at the current target from the anchor chosen in Attack, or moves on if the target has
	/// died in the meantime.
	/// </summary>
	public void AE_ShootProjectile() {
		if (currentTarget != null && currentTarget.isAlive) {
            PlaySound();
			projectile.Fire (currentTarget, currentProjectileAnchor);
		}
		else {
			AttackNextTarget ();
		}
	}
	
	/// <summary>
	/// Queues the new enemy, and a charging unit attacks at once. If the unit is busy with a gate,
	/// the gate's id is queued behind the newcomer, so the newcomer is fought first and the gate
	/// afterward.
	/// </summary>
	public virtual void AddTarget(Soldier targetInRange) {
        AddToQueue(targetInRange.battleSessionUniqueId);
		if (isCharging) {
			AttackNextTarget ();
		} else if (currentTarget != null && currentTarget.isGate) {
            AddToQueue(currentTarget.battleSessionUniqueId);
            AttackNextTarget();
		}
	}

    private void AddToQueue(int battleSessionUniqueId)
    {
        if (!targetIds.Contains(battleSessionUniqueId))
        {
            targetIds.Enqueue(battleSessionUniqueId);
        }
    }

    /// <summary>
    /// Acts only on objects named King: drops that id and picks another target if it was the
    /// current one.
    /// </summary>
    public virtual void RemoveTarget(Soldier king) {
		if (king.gameObject.name.Equals ("King")) {
			RemoveTargetId(king.battleSessionUniqueId);
			if (currentTarget != null && currentTarget.Equals(king)) {
				currentTarget = null;
				AttackNextTarget ();
			}
		}
	}

	/// <summary>
	/// Same one-pass rotation as RemoveAttacker, re-enqueuing through AddToQueue.
	/// </summary>
	protected void RemoveTargetId (int idToRemove) {
		if (targetIds.Contains(idToRemove))
		{
			int targetId = 0;
			for (int i = 0, numTargets = targetIds.Count; i < numTargets; i++){
				if ((targetId = targetIds.Dequeue()) != idToRemove)
				{
					AddToQueue(targetId);
				}
			}
		} 
	}

    /// <summary>
    /// Kings and gates carry Soldier on the collider's own object. Other units' colliders sit on
    /// the Sprite child, so the parent holds the Soldier. The link is made both ways so the enemy's
    /// death can clear this unit's target.
    /// </summary>
    public virtual void OnEnemyEnterRange_Handler(Collider2D collider2d) {
        Soldier soldier = null;

        switch (collider2d.gameObject.name)
        {
            case "King":
            case "Demon Gate":
            case "King Gate":
            case "Demon King":
                soldier = collider2d.transform.GetComponent<Soldier>();
                break;
            default:
                soldier = collider2d.transform.parent.GetComponent<Soldier>();
                break;
        }

        if (soldier != null)
        {
            AddTarget(soldier);
            soldier.AddAttacker(battleSessionUniqueId);
        }
    }

    /// <summary>
    /// Only kings are handled on leaving range; other enemies stay queued until consumed.
    /// </summary>
    public virtual void OnEnemyExitRange_Handler(Collider2D collider2d) {
        King king = collider2d.GetComponent<King>();
        if (king != null) {
            RemoveTarget(king);
            king.RemoveAttacker(battleSessionUniqueId);
        }
	}

    /// <summary>
    /// Freezes nest: every call increments freezeCounter, but only the first pauses animation and
    /// halts a charge.
    /// </summary>
    public void Freeze() {
        freezeCounter++;
        if (!frozen)
        {
            frozen = true;
            if (isKing || isDemonKing)
            {
                animator.speed = 0;
            }
            else
            {
                spriteAnimator.Pause(true);
            }
            if (AnimationAction == Action.Charge)
            {
                StopCharging();
            }
        }
	}

    private int freezeCounter = 0;

    /// <summary>
    /// Resumes only when the counter returns to zero, and restarts the charge if that was the
    /// current action.
    /// </summary>
    public void Unfreeze() {
        freezeCounter--;
        if (frozen && freezeCounter == 0)
        {
            frozen = false;
            if (isKing || isDemonKing)
            {
                animator.speed = 1;
            }
            else
            {
                spriteAnimator.Pause(false);
            }
            if (AnimationAction == Action.Charge)
            {
                Charge();
            }
        }
    }

    private float poisonEffectTotalDuration = 0, poisonEffectCurrentDuration = 0, poisonEffectDamage, poisonEffectSingleCycleDuration;
    private WaitForSeconds poisonEffectDelay;
    /// <summary>
    /// Deals damage every 0.2 s, with the per-second rate scaled to one tick. For example, 10 per
    /// second over 1 s gives ticks of 2, about five of them, and the ticks end early if the unit
    /// dies.
    /// </summary>
    public void StartPoisonEffect(float poisonEffectDuration, float poisonEffectDamagePerSecond) {
        poisonEffectCurrentDuration = 0;
        poisonEffectSingleCycleDuration = .2f;
        poisonEffectDelay = new WaitForSeconds(poisonEffectSingleCycleDuration);
        poisonEffectTotalDuration = poisonEffectDuration;
        poisonEffectDamage = poisonEffectDamagePerSecond * poisonEffectSingleCycleDuration;
        StartCoroutine(PoisonEffect_Coroutine());
    }

    private IEnumerator PoisonEffect_Coroutine() {
        while (poisonEffectCurrentDuration < poisonEffectTotalDuration && !Kill(poisonEffectDamage)) {
            poisonEffectCurrentDuration += poisonEffectSingleCycleDuration;
            yield return poisonEffectDelay;
        }
    }

    /// <summary>
    /// Damage is a fraction of maximum health, so 0.5 removes half the full bar.
    /// </summary>
    public void HitByLion(float damageFactor)
	{
        Kill(damageFactor * health);
	}

    protected void PlaySound()
    {
        if(audioSource != null && audioSource.clip != null)
        {
            audioSource.Play(); 
        }
    }

    /// <summary>
    /// Swaps the clip only when it differs, then restarts playback.
    /// </summary>
    protected void PlaySound(AudioClip sound)
    {
        if (audioSource != null)
        { 
            if(audioSource.clip != sound)
            {
                audioSource.clip = sound;
            }
            audioSource.Play();
        }
    }
}
