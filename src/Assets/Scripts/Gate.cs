/*
 * A Soldier subtype for a gate that never moves, targets or charges. Its health goes through a
 * property that clamps it and, for non-king gates, reports it to the battle GUI. On death it shows
 * the last sprite of each layer, plays its sound and turns off its collider before the base death
 * logic runs.
 */
using UnityEngine;

public class Gate : Soldier
{
    #region Atributos do usuário
    protected SpriteRenderer
        front,
        back;
    protected BoxCollider2D boxCollider2D;
    protected BattleGUIView battleGUIView;

    public Sprite[]
        frontSprites,
        backSprites;
    protected int currentSpriteIndex;

    public AudioClip
        hitSound,
        dieSound;

    /// <summary>
    /// Gates default to king gates; only when this is false does CurrentHealth need battleGUIView
    /// to be set.
    /// </summary>
    protected bool isKingGate = true;
    #endregion

    public void SetBattleGUIView(BattleGUIView battleGUIView)
    {
        this.battleGUIView = battleGUIView;
    }


    protected override void UpdateMethod()
    {
    }


    public override void AddTarget(Soldier targetInRange)
    {
    }

    public override void RemoveTarget(Soldier king)
    {
    }

    protected override void Charge()
    {
    }

    protected override void Die()
    {
        // The last sprite in each array is used as the destroyed look of that layer.
        front.sprite = frontSprites[frontSprites.Length - 1];
        back.sprite = backSprites[backSprites.Length - 1];

        PlayDieSound();

        // The collider is turned off before base.Die, so the dead gate stops taking part in
        // collisions.
        GetComponent<BoxCollider2D>().enabled = false;
        base.Die();
    }

    protected float CurrentHealth
    {
        get { return currentHealth; }
        set
        {
            // The value is kept within 0 and health: with health 500, setting -20 stores 0 and
            // setting 600 stores 500.
            currentHealth = Mathf.Clamp(value, 0, health);
            if (!isKingGate)
                battleGUIView.UpdateDemonGateHealth(currentHealth);
        }
    }

    protected void PlayHitSound()
    {
        PlaySound(hitSound);
    }

    protected void PlayDieSound()
    {
        PlaySound(dieSound);
    }
}
