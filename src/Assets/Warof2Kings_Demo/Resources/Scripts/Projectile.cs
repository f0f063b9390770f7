/*
 * A projectile that a Soldier fires. Fire puts it at the anchor and starts it flying. Update then
 * moves it toward the target at 8 units a second and keeps aiming at the target's center while the
 * target lives. On arrival with hitOnArrival set, it plays its sound and its hit animation. That
 * animation's events apply the parent's damage, then hide the projectile and ask the parent to
 * shoot the next one. Otherwise it simply hides. Initialize and SetSpriteAnimator must run before
 * Fire, because Fire, Update and the events use parent and spriteAnimator without a check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    private const float SPEED = 8f;

    public bool isFlying = false;

    private Soldier parent;
    private Soldier target;
    private Vector3 targetPosition;
    private bool hitOnArrival;
    private DalsadexSpriteAnimator spriteAnimator;
    private AudioSource audioSource;

    public void Initialize(Soldier parent)
    {
        this.parent = parent;
    }

    public void Deploy(bool isKingSoldier)
    {
        // The layer is chosen by side, and the projectile stays hidden until Fire turns it on.
        gameObject.layer = isKingSoldier ? Warof2Kings.soldierProjectileLayer : Warof2Kings.demonProjectileLayer;
        gameObject.SetActive(false);
    }

    public void SetSpriteAnimator(DalsadexSpriteAnimator spriteAnimator)
    {
        this.spriteAnimator = spriteAnimator;
    }

    public void InitializeAudioSource(float maxDistance)
    {
        if ((audioSource = GetComponent<AudioSource>()) != null)
        {
            audioSource.playOnAwake = false;
            audioSource.maxDistance = maxDistance;
            audioSource.minDistance = 0;
            audioSource.spatialBlend = 1;
            audioSource.loop = false;
            audioSource.dopplerLevel = 0;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
        }
    }

    public void Fire(Soldier target, Transform anchor)
    {
        this.target = target;
        targetPosition = target.GetCenterPosition();
        transform.position = anchor.position;
        gameObject.SetActive(true);
        // Every shot starts as a hit; StopOnTargetPositionReached can clear this during the
        // flight, so the projectile lands with no sound or hit animation.
        isFlying = hitOnArrival = true;
        spriteAnimator.PlayAnimation(Soldier.Action.ProjectileFly);
    }

    public void StopOnTargetPositionReached()
    {
        hitOnArrival = false;
    }

    private void Update()
    {
        if (!isFlying)
        {
            return;
        }

        // Once the target is null or dead the aim stops updating, so the projectile finishes at
        // the target's last known center.
        if (target != null && target.isAlive)
        {
            targetPosition = target.GetCenterPosition();
        }

        Vector3 toTarget = targetPosition - transform.position;
        float step = SPEED * Time.deltaTime, distance = Vector3.Distance(targetPosition, transform.position);

        // toTarget scaled by step/distance has length step. For example, at 0.02 s a frame the
        // step is 0.16, so a target 1.6 away is reached on the tenth frame by snapping instead of
        // overshooting.
        if (distance > step)
        {
            transform.position += toTarget * (step / distance);
            return;
        }

        transform.position = targetPosition;
        isFlying = false;

        if (hitOnArrival)
        {
            if (audioSource != null && audioSource.clip != null)
            {
                audioSource.Play();
            }
            spriteAnimator.PlayAnimation(Soldier.Action.ProjectileHit);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Animation Event
    public void AE_ApplyDamage()
    {
        parent.AE_ApplyProjectileDamage();
    }

    // Animation Event
    public void AE_ProjectileHitEnded()
    {
        gameObject.SetActive(false);
        parent.ShootNextProjectile();
    }

    /// <summary>
    /// Each sprite is shown in turn, and the event registered for that frame index runs before
    /// waiting delay. With loop true the loop never ends; otherwise next.Play(true) is called
    /// afterwards if next is given.
    /// </summary>
    public IEnumerator CR_Animate(Sprite[] sprites, Dictionary<int, DalsadexSpriteAnimation.AE_Method> events, bool loop, WaitForSeconds delay, DalsadexSpriteAnimation next, SpriteRenderer sr)
    {
        do
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sr.sprite = sprites[i];
                if (events.ContainsKey(i))
                {
                    events[i].Invoke();
                }
                yield return delay;
            }
        } while (loop);

        if (next != null)
        {
            next.Play(true);
        }
    }
}
