/*
 * A demon king soldier: it sets isDemonKing, does nothing per frame, and starts its die animation
 * only once. The animation's end event plays the death sound, runs the base Die and ends the
 * battle with false.
 */
using UnityEngine;

public class DemonKing : Soldier {
    private bool dying = false;

    public AudioClip dieSound;

    public DemonKing() {
    }

    public override Soldier Initialize(int id, BattleController battleController, bool isKing) {
        isDemonKing = true;
        return base.Initialize(id, battleController, isKing);
    }

    /**
     * 
     * OVERRIDDEN METHODS
     * 
     */
    protected override void UpdateMethod() {
    }

    protected override void Die() {
        // The guard stops repeated kills from restarting the animation.
        if (!dying) {
            dying = true;
            // Movement, collisions and range are stopped before the animation so the dying king
            // cannot act.
            myrb2d.velocity = Vector2.zero;
            bc2d.enabled = false;
            range.On = false;
            animator.SetTrigger("Die");
        }
    }

    private void DieNow() {
        audioSource.PlayOneShot(dieSound);
        base.Die();
        battleController.EndBattle(false);
    }

    /**
     * 
     * ANIMATION EVENTS
     * 
     */
    public void AE_DieAnimationEnded_DemonKing() {
        DieNow();
    }

    public void AE_ApplyDamage_DemonKing() {
        AE_ApplyDamage();
    }
}
