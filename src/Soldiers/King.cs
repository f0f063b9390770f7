/*
 * Drives the player's king: it charges between two X limits on command, attacks enemies that come
 * into range, and heals over time after taking damage. Movement comes from rigidbody velocity and
 * is clamped each frame. The CurrentAction setter turns actions into animator triggers, and
 * animation events for steps, attack end, damage and death end call back into the class. Enemies
 * reach it as queued ids through the range handlers, and AttackNextTarget chooses among queued
 * targets, the demon gate and the demon king. King and KingGate are linked: when either reaches
 * zero health it kills the other, and the end of the king's death animation calls EndBattle(true).
 */
using UnityEngine;
using System.Collections;

public class King : Soldier
{
    /// <summary>
    /// Animator trigger names. CurrentAction keeps the chosen one in currentTrigger so
    /// AE_AttackAnimationEnded can fire it again.
    /// </summary>
    private const string CHARGE = "Charge";
    private const string ATTACK_GROUND = "Attack Ground";
    private const string IDLE = "Idle";
    private const string DIE = "Die";
    private const string LEFT_CHARGE_BOUNDARY = "King Charge Boundary Left";

    public bool moving;
    public bool startMovement;

    private float halfWidth;
    /// <summary>
    /// Index 0 is the leftmost X the king may reach and index 1 the rightmost. MoveTo and
    /// UpdateMethod keep the king between them.
    /// </summary>
    private float[] boundaryPositionX = new float[2];
    private Vector3 frontPosition = Vector3.zero;

    private string currentTrigger = string.Empty;
    private KingGate kingGate;

    private bool dying = false;
    private bool healing = false;
    private readonly WaitForSeconds healingDelay = new WaitForSeconds(1f);

    private DemonGate demonGate;

    public AudioClip walkSound;
    public AudioClip attackSound;
    public AudioClip dieSound;

    /// <summary>
    /// True while the last trigger chosen was ATTACK_GROUND. While it is set, only a switch to
    /// Charge fires a trigger at once.
    /// </summary>
    private bool attacking;

    /// <summary>
    /// Places the king at the left limit, computes both limits, reads health and damage from the
    /// player model, then links the gate. SetKing sets the gate's health from this king's
    /// currentHealth, so the health assignment must stay above the SetKing call.
    /// </summary>
    public  King Initialize(int id, float groundHeight, BattleCamera battleCamera, BattleController battleController, DemonGate demonPortal, KingGate kingGate, DemonGate demonGate)
    {
        soldierId = 1;
        attackType = AttackType.Melee;

        base.Initialize(id, battleController, true);

        positionVector.x = battleCamera.screenBoundaries[0] + size.x;
        transform.position = positionVector;

        isKingSoldier = true;
        targetIsKingSoldier = !isKingSoldier;

        boundaryPositionX[0] = battleCamera.screenBoundaries[0] + size.x;
        // The right limit is the portal's left face. For example, a portal at x = 10 with width 2
        // gives 9.
        boundaryPositionX[1] = demonPortal.transform.position.x - demonPortal.size.x / 2;
        // Used as a dead zone in MoveTo: a target X closer than this to the king is ignored.
        halfWidth = size.x / 2;

        battleCamera.SetKing(this);

        kingGate.currentHealth = currentHealth = health = Warof2Kings.playerModel.Get(PlayerModel.AttributeType.KING_HEALTH);

        currentDamage = normalDamage = Warof2Kings.playerModel.Get(PlayerModel.AttributeType.KING_DAMAGE);

        (this.kingGate = kingGate).SetKing(this, battleCamera);

        this.demonGate = demonGate;

        return this;
    }

    /// <summary>
    /// After dying is set, every write is ignored, so nothing can override the death animation.
    /// Otherwise the setter maps the action to a trigger. Actions other than Charge, AttackGround
    /// and Idle keep the previous trigger.
    /// </summary>
    private Soldier.Action CurrentAction
    {
        get
        {
            return action;
        }

        set
        {
            if (!dying)
            {
                action = value;

                switch (action)
                {
                    case Action.Charge:
                        currentTrigger = CHARGE;
                        break;

                    case Action.AttackGround:
                        currentTrigger = ATTACK_GROUND;
                        break;

                    case Action.Idle:
                        currentTrigger = IDLE;
                        break;
                }

                // Fires when no attack is playing, or when an attack is interrupted by Charge. For
                // example, switching AttackGround to Idle mid-swing fires nothing here.
                // AE_AttackAnimationEnded fires Idle when the swing ends.
                if ((attacking && currentTrigger == CHARGE) || !attacking)
                {
                    animator.SetTrigger(currentTrigger);
                }

                // Updated after the test above, so that test sees the state from before this
                // change.
                attacking = currentTrigger == ATTACK_GROUND;
            }
        }
    }

    /// <summary>
    /// Returns the point on the king's right-hand edge: the center moved right by half its width.
    /// </summary>
    public Vector3 GetFrontPosition()
    {
        frontPosition = transform.position;
        frontPosition.x += size.x / 2;

        return frontPosition;
    }

    public float RightMostBoundaryX
    {
        get
        {
            return boundaryPositionX[1];
        }
    }

    /// <summary>
    /// Starts a charge toward toX when it is more than halfWidth away and the king is not already
    /// held at the limit in that direction. Stopping is left to StopMoving or to the clamp in
    /// UpdateMethod. For example, with halfWidth 0.5 and the king at 3, toX 3.4 does nothing, while
    /// toX 5 turns right and charges.
    /// </summary>
    public void MoveTo(float toX)
    {
        if (!dying)
        {
            if (Mathf.Abs(toX - transform.position.x) > halfWidth)
            {
                // Exact equality works here because UpdateMethod clamps the position exactly onto
                // a limit.
                if ((transform.position.x == boundaryPositionX[0] && toX < boundaryPositionX[0])
                    || (transform.position.x == boundaryPositionX[1] && toX > boundaryPositionX[1]))
                {
                    return;
                }

                bool moveRight = toX > transform.position.x;

                // Also catches positions at or beyond a limit that are not exactly equal to it.
                if ((moveRight && transform.position.x >= boundaryPositionX[1])
                    || (!moveRight && transform.position.x <= boundaryPositionX[0]))
                {
                    return;
                }

                Flip(moveRight);

                CurrentAction = Action.Charge;
                StartMovement();
            }
        }
    }

    /// <summary>
    /// Acts only during a charge. It halts, faces right and then looks for a target, because
    /// AttackNextTarget ignores targets while Charge is the action.
    /// </summary>
    public void StopMoving()
    {
        if (CurrentAction == Action.Charge)
        {
            myrb2d.velocity = Vector2.zero;
            
            battleCamera.StopFollowing();

            Flip(true);

            CurrentAction = Action.Idle;

            AttackNextTarget();
        }
    }

    /// <summary>
    /// Like StopMoving but without choosing a target, since Attack is already handling that. It
    /// does nothing when the king is standing still.
    /// </summary>
    private void StopMovingBeforeAttack()
    {
        if (myrb2d.velocity.x != 0.0f)
        {
            myrb2d.velocity = Vector2.zero;

            battleCamera.StopFollowing();

            Flip(true);

            CurrentAction = Action.Idle;
        }
    }

    /// <summary>
    /// The zero-velocity check stops an active charge from being restarted. The sign of
    /// localScale.x sets the direction: negative means left.
    /// </summary>
    private void StartMovement()
    {
        if (!dying)
        {
            if (myrb2d.velocity.x == 0.0f)
            {
                chargeVelocity.x = speed * (transform.localScale.x < 0 ? -1 : 1);
                myrb2d.velocity = chargeVelocity;

                battleCamera.StartFollowing();
            }
        }
    }

    // Animation Event
    public void AE_ChargeStepTaken()
    {
        audioSource.volume = 1f;
        audioSource.PlayOneShot(walkSound);
    }

    // Animation Event
    public void AE_AttackAnimationEnded()
    {
        // Clears a pending attack trigger if the action changed mid-swing, then fires the stored
        // trigger so the animator moves on to the current action.
        if (currentTrigger != ATTACK_GROUND)
        {
            animator.ResetTrigger(ATTACK_GROUND);
        }

        animator.SetTrigger(currentTrigger);
    }

    // Animation Event
    public void AE_ApplyDamage_King()
    {
        audioSource.volume = 0.25f;
        audioSource.PlayOneShot(attackSound);

        base.AE_ApplyDamage();
    }

    // Animation Event
    public void AE_DieAnimationEnded_King()
    {
        DieNow();
    }

	/// <summary>
	/// During a charge, clamps X into the limits every frame. If the king sits on a limit and is
	/// still moving outward, velocity is set to zero. The action stays Charge until StopMoving
	/// runs.
	/// </summary>
	protected override void UpdateMethod()
    {
        if (CurrentAction == Action.Charge)
        {
            positionVector.x = Mathf.Clamp(transform.position.x, boundaryPositionX[0], boundaryPositionX[1]);
            transform.position = positionVector;

            if ((Mathf.Approximately(transform.position.x, boundaryPositionX[0]) && myrb2d.velocity.x < 0.0f)
                || (Mathf.Approximately(transform.position.x, boundaryPositionX[1]) && myrb2d.velocity.x > 0.0f))
            {
                myrb2d.velocity = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// The body is empty on purpose: the king charges only through MoveTo.
    /// </summary>
    protected override void Charge() { }

    /// <summary>
    /// When Idle, it attacks the current target if that target is alive, and searches otherwise.
    /// When AttackGround and the target is gone, it searches and falls back to Idle if nothing is
    /// found. When the target is a gate, the gate's id is queued again and the search runs, which
    /// may switch targets. Charge and any other action do nothing.
    /// </summary>
    protected override void AttackNextTarget()
    {
        if (dying)
        {
            return;
        }

        switch (CurrentAction)
        {
            case Action.Idle:
                if (currentTarget == null || !currentTarget.isAlive)
                {
                    AttackNextTargetIfAvailable();
                }
                else
                {
                    CurrentAction = Action.AttackGround;
                }
                break;

            case Action.AttackGround:
                if (currentTarget == null || !currentTarget.isAlive)
                {
                    if (!AttackNextTargetIfAvailable())
                    {
                        CurrentAction = Action.Idle;
                    }
                }
                else if (currentTarget.isGate)
                {
                    targetIds.Enqueue(currentTarget.battleSessionUniqueId);

                    AttackNextTargetIfAvailable();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Searches in this order: the next queued target, then the demon gate if alive and in range,
    /// then the demon king if present and in range. Returns whether one of them was chosen.
    /// </summary>
    private bool AttackNextTargetIfAvailable()
    {
        if (targetIds.Count > 0 && GetNextTarget() != null)
        {
            Attack();
            return true;
        }

        if (IsInKingsRange(demonGate) && demonGate.isAlive)
        {
            currentTarget = demonGate;
            Attack();
            return true;
        }

        Soldier demonKing = battleController.GetDemonKing();            
        if(demonKing != null && IsInKingsRange(demonKing))
        {
            currentTarget = demonKing;
            Attack();
            return true;
        }

        return false;
    }

    protected override void Attack()
    {
        if (currentTarget != null && currentTarget.isAlive)
        {
            StopMovingBeforeAttack();

            CurrentAction = Action.AttackGround;
        }
    }

    /// <summary>
    /// Returns true only when this hit leaves health at exactly zero. The setter clamps at zero, so
    /// overkill still counts: health 5 and damage 8 give 0 and true.
    /// </summary>
    public override bool Kill(float damage)
    {
        if (isAlive && !dying)
        {
            return (CurrentHealth -= damage) == 0.0f;
        }

        return false;
    }

    /// <summary>
    /// Queues the id and re-evaluates at once. While charging, AttackNextTarget does nothing, so
    /// the id waits until StopMoving.
    /// </summary>
    public override void AddTarget(Soldier demonInRange)
    {
        targetIds.Enqueue(demonInRange.battleSessionUniqueId);
        AttackNextTarget();
    }

    /// <summary>
    /// Removes the id. Only if it was the current target does it clear that target and pick
    /// another.
    /// </summary>
    public override void RemoveTarget(Soldier demonMovedOutOfRange)
    {
        RemoveTargetId(demonMovedOutOfRange.battleSessionUniqueId);

        if(currentTarget != null && currentTarget.Equals(demonMovedOutOfRange))
        {
            currentTarget = null;
            AttackNextTarget();
        }
    }

    private bool IsInKingsRange(Soldier s)
    {
        // Measures center to center and compares against the adjusted range.
        return Vector3.Distance(GetCenterPosition(), s.GetCenterPosition()) <= range.AdjustedRange;
    }

    /// <summary>
    /// Runs once, and only while the battle is on. It stops healing, movement, the collider and
    /// camera follow, then starts the death animation. Setting dying last blocks any later change
    /// to action, health or movement. base.Die runs later, through DieNow, when the animation ends.
    /// </summary>
    private void Die()
    {
        if (battleController.Battling && !dying)
        {
            audioSource.volume = 1f;
            audioSource.PlayOneShot(dieSound);

            healing = false;

            myrb2d.velocity = Vector2.zero;
            bc2d.enabled = false;

            battleCamera.StopFollowing();

            animator.SetTrigger(DIE);

            dying = true;
        }
    }

    private void DieBySelf()
    {
        // Health reached zero, so the gate dies with the king.
        Die();
        kingGate.DieByKing();
    }

    // Kill called by the kingGate when it dies
    public void DieByKingGate()
    {
        // The king's own health is not changed on this path, so the bar is emptied here.
        battleController.UpdateKingHealthBar(0.0f);
        Die();
    }

    /// <summary>
    /// Reached from the death animation's end event. It runs the base death and then ends the
    /// battle.
    /// </summary>
    private void DieNow()
    {
        base.Die();
        battleController.EndBattle(true);
    }

    /// <summary>
    /// The setter clamps to the range 0 to health, updates the health bar, and then either kills
    /// the king at zero or starts a Heal coroutine if none is running. Die clears healing, which
    /// ends Heal's loop.
    /// </summary>
    private float CurrentHealth
    {
        get
        {
            return currentHealth;
        }

        set
        {
            if (!dying)
            {
                currentHealth = Mathf.Clamp(value, 0.0f, health);

                battleController.UpdateKingHealthBar(currentHealth);

                if (currentHealth == 0.0f)
                {
                    DieBySelf();
                }
                else if (!healing)
                {
                    StartCoroutine(Heal());
                }
            }
        }
    }

    /// <summary>
    /// Every second, adds healingDelta through the setter until health is full or zero, or until
    /// healing is cleared. Writes made here see healing as true, so they never start a second
    /// coroutine. For example, with health 100, current 97 and delta 2, health goes to 99, then 101
    /// is clamped to 100 and the loop stops.
    /// </summary>
    private IEnumerator Heal()
    {
        healing = true;

        while (healing)
        {
            yield return healingDelay;

            if (CurrentHealth != 0.0f && (CurrentHealth += Warof2Kings.playerModel.healingDelta) != health)
            {
                continue;
            }

            break;
        }

        healing = false;
    }
    
    /// <summary>
    /// The demon king and demon gate keep their collider on the Soldier's own object, while other
    /// enemies' colliders are children of it. The king queues the soldier and registers itself as
    /// one of its attackers.
    /// </summary>
    public override void OnEnemyEnterRange_Handler(Collider2D collider2d)
    {
        Soldier soldier = null;

        switch (collider2d.gameObject.name)
        {
            case "Demon King":
            case "Demon Gate":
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
    /// Mirrors the enter handler: it removes the soldier as a target and unregisters this king as
    /// its attacker.
    /// </summary>
    public override void OnEnemyExitRange_Handler(Collider2D collider2d)
    {
        Soldier soldier = null;

        switch (collider2d.gameObject.name)
        {
            case "Demon King":
            case "Demon Gate":
                soldier = collider2d.transform.GetComponent<Soldier>();
                break;

            default:
                soldier = collider2d.transform.parent.GetComponent<Soldier>();
                break;
        }

        if (soldier != null)
        {
            RemoveTarget(soldier);
            soldier.RemoveAttacker(battleSessionUniqueId);
        }
    }
}
