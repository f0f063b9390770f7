/*
 * Builds a soldier's six animations, attaches its damage and projectile frame events, and maps
 * each Soldier action to one of them. Animations 0–3 draw on the soldier's renderer and 4–5 on the
 * projectile's. Each animation's Play comes back through CR_M_Play, which keeps at most one
 * running coroutine per renderer, so a new animation replaces whatever that renderer was playing.
 * Initialize must run before PlayAnimation.
 */
using System.Collections.Generic;
using UnityEngine;


public class DalsadexSpriteAnimator:MonoBehaviour
{
    public int
    applyDamageIndex,
    applyDamageProjectileIndex,
    shootProjectileIndex;

    public Sprite[] soldier_idle;
    public Sprite[] demon_idle;

    private bool ranged;
    private Soldier parent;
    private Projectile projectile;
    private SpriteRenderer parentSpriteRenderer, projectileSpriteRenderer;
    private Dictionary<string, DalsadexSpriteAnimation> animations;
    private DalsadexSpriteAnimation[] animationsArray;
    private Coroutine parentCoroutine, projectileCoroutine;

    private bool paused;

    public void Initialize(Soldier parent, Projectile projectile)
    {
        // Getting objects
        parentSpriteRenderer = (this.parent = parent).GetComponent<Soldier>().sr;
        if ((this.projectile = projectile) != null)
        {
            projectileSpriteRenderer = projectile.transform.GetComponent<SpriteRenderer>();
        }

        // Setting flags
        ranged = (parent.attackType == Soldier.AttackType.Ranged);

        // Setting events indexes
        --applyDamageIndex;
        --applyDamageProjectileIndex;
        --shootProjectileIndex;

        // Creating Animations with pre-determined objects (idle) and sprites by reflection
        animations = Warof2Kings.GetAnimations(parent.soldierId, parent.soldierId > 200 ? demon_idle : soldier_idle);
        animationsArray = new DalsadexSpriteAnimation[animations.Count];
        // Everything below uses fixed positions: 0 is what follows a ranged attack, 1 is charge, 2
        // and 3 are the ground and sky attacks, 4 is projectile flight and 5 is the projectile
        // hit.
        animations.Values.CopyTo(animationsArray, 0);

        // Events

        if (ranged)
        {
            // Ranged
            animationsArray[2].AddEvent(shootProjectileIndex, parent.AE_ShootProjectile); // CHARGE -> GROUND
            animationsArray[3].AddEvent(shootProjectileIndex, parent.AE_ShootProjectile); // CHARGE -> SKY

            animationsArray[5].AddEvent(applyDamageProjectileIndex, projectile.AE_ApplyDamage); // PROJ -> GROUND/SKY            
            animationsArray[5].AddEndEvent(projectile.AE_ProjectileHitEnded);
        }
        else
        {
            // A melee attack deals damage from the ground attack, and also from the sky attack
            // when the soldier's type is Flying.
            if(parent.type == Soldier.Type.Flying)
                animationsArray[3].AddEvent(applyDamageIndex, parent.AE_ApplyDamage); // CHARGE -> SKY

            // Melee
            animationsArray[2].AddEvent(applyDamageIndex, parent.AE_ApplyDamage); // CHARGE -> GROUND
        }

        // Target SpriteRenderers
        for(int i = 0; i < animationsArray.Length; ++i)
        {
            // Without a projectile the renderer here is null, so animations 4 and 5 return false
            // from Play and never run.
            animationsArray[i].SetTarget(i < 4 ? parentSpriteRenderer : projectileSpriteRenderer, this);
        }
    }

    public void PlayAnimation(Soldier.Action action)
    {
        switch (action)
        {
            case Soldier.Action.Charge:
                animationsArray[1].Play();
                break;
            case Soldier.Action.AttackGround:
                // A ranged attack plays once and then hands over to animation 0; a melee attack
                // loops.
                if (ranged)
                    animationsArray[2].Play(animationsArray[0]);
                else
                    animationsArray[2].Play();
                break;
            case Soldier.Action.AttackSky:
                if (ranged)
                    animationsArray[3].Play(animationsArray[0]);
                else
                    animationsArray[3].Play();
                break;
            case Soldier.Action.ProjectileFly:
                // A factor of 2 plays the whole sequence in half a second.
                animationsArray[4].SetSpeedFactor(2f);
                animationsArray[4].Play();
                break;
            case Soldier.Action.ProjectileHit:
                animationsArray[5].SetSpeedFactor(2f);
                // The hit animation does not loop, so its end event on the last frame fires once
                // per hit.
                animationsArray[5].Play(false);
                break;
        }
    }

    public void CR_M_Play(Sprite[] sprites, Dictionary<int, DalsadexSpriteAnimation.AE_Method> events, bool loop, WaitForSeconds delay, DalsadexSpriteAnimation next, SpriteRenderer sr)
    {
        // The renderer decides which coroutine slot to use; the earlier coroutine in that slot is
        // stopped first, so two animations never write to one renderer at once.
        if(sr == parentSpriteRenderer)
        {
            if(parentCoroutine != null)
                StopCoroutine(parentCoroutine);

            parentCoroutine = StartCoroutine(parent.CR_Animate(sprites, events, loop, delay, next, sr));
        }
        else
        {
            if(projectileCoroutine != null)
                StopCoroutine(projectileCoroutine);

            projectileCoroutine = StartCoroutine(projectile.CR_Animate(sprites, events, loop, delay, next, sr));
        }
    }

    /// <summary>
    /// The flag is only passed on to the soldier, and only after a soldier animation has been
    /// started.
    /// </summary>
    public void Pause(bool pause)
    {
        paused = pause;
        if (parentCoroutine != null)
            parent.PauseAnimation(paused);
    }
}
