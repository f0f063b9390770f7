/*
 * A fireball spell that drops from above the screen just ahead of the king and falls at a fixed
 * speed. When it reaches the "Battle Field" collider, it ends and splits its damage among the
 * demons within three widths of where it landed.
 */
using UnityEngine;

public class FireBallSpell : Spell
{
    public LayerMask demonLayerMask;

    public override Spell Initialize(SpellModel spellModel, BattleCamera battleCamera)
    {
        base.Initialize(spellModel, battleCamera);
        // The collider keeps its width and gets half the spell's height; with the offset equal to
        // that height, it covers from a quarter to three quarters of the height above the pivot.
        boxCollider2D.size = new Vector2(boxCollider2D.size.x, size.y / 2f);
        boxCollider2D.offset = new Vector2(0f, boxCollider2D.size.y);

        return this;
    }

    public void InvokeSpell(Vector3 kingFrontPosition, float screenTopY)
    {
        // It starts half a width to the right of the king's front and half a height above the top
        // of the screen, so it comes in from off screen.
        transform.position = new Vector3(kingFrontPosition.x + (size.x / 2f), screenTopY + (size.y / 2f), transform.position.z);
        rigidBody2D.velocity = new Vector2(0f, -8f);
        base.InvokeSpell(kingFrontPosition);
    }

    protected override void OnTriggerEnter2DMethod(Collider2D col2d)
    {
        if (col2d.gameObject.name.Equals("Battle Field"))
        {
            DieNow();
            HitDemonIfAny();
        }
    }

    private void HitDemonIfAny()
    {
        // Only colliders on demonLayerMask count, within a radius of three spell widths.
        Collider2D[] boundingBoxes = Physics2D.OverlapCircleAll(transform.position, size.x * 3f, demonLayerMask);

        // Damage is divided by the number of hits, capped at 5: 90 damage over 3 demons gives 30
        // each, and over 8 demons gives 18 each. When nothing overlaps, the loop below does not
        // run.
        float hitDamage = this.damage / Mathf.Min(boundingBoxes.Length, 5);

        SoldierAnimationEventsHandler soldierAE;
        Soldier demon;

        foreach (Collider2D boundingBox in boundingBoxes)
        {
            if ((soldierAE = boundingBox.GetComponent<SoldierAnimationEventsHandler>()) != null)
            {
                if (IsValidDemon(demon = soldierAE.GetParentSoldier()))
                    demon.Kill(hitDamage);
            }
        }

        boundingBoxes = null;
    }
}
