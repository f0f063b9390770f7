/*
 * A freeze spell, one third of the view wide and as tall as the arena, placed in front of the
 * king. Each valid demon that enters it while it is alive is frozen and remembered, and just
 * before the spell dies every remembered demon that is still valid is unfrozen.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreezeSpell : Spell
{
    /// <summary>
    /// This holds one entry per entry event, so a demon that enters twice is queued twice and
    /// unfrozen twice.
    /// </summary>
    private Queue<Soldier> demonsHitCollection;

    public override Spell Initialize(SpellModel spellModel, BattleCamera battleCamera)
    {
        base.Initialize(spellModel, battleCamera);
        transform.localScale = new Vector3(battleCamera.viewSize.x / 3f / size.x, battleCamera.battleArenaHeightAbsolute / size.y);
        boxCollider2D.size = new Vector2(size.x, size.y);
        boxCollider2D.offset = new Vector2(0f, boxCollider2D.size.y / 2f);
        demonsHitCollection = new Queue<Soldier>();

        return this;
    }

    public override void InvokeSpell(Vector3 kingFrontPosition)
    {
        // The shift of half the scaled width lines the spell's left edge up with the king's front.
        transform.position = new Vector3(kingFrontPosition.x + (transform.localScale.x * size.x / 2f), kingFrontPosition.y, kingFrontPosition.z);
        base.InvokeSpell(kingFrontPosition);
    }

    protected override void OnTriggerEnter2DMethod(Soldier demon)
    {
        if (alive && IsValidDemon(demon))
        {
            demon.Freeze();
            demonsHitCollection.Enqueue(demon);
        }
    }

    protected override void ClearBeforeDeath()
    {
        Soldier demon;
        while (demonsHitCollection.Count > 0)
        {
            // Demons that are no longer valid by the time of the spell's death are dropped without
            // being unfrozen.
            if (IsValidDemon(demon = demonsHitCollection.Dequeue()))
                demon.Unfreeze();
        }
        demon = null;
        // The queue is released once it has been emptied.
        demonsHitCollection = null;
    }
}
