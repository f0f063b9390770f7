/*
 * Sets up a lion trample spell. Its trigger is 80% of the sprite's width and as tall as the arena,
 * and it hits each valid demon it enters with a damage value fixed when the spell is cast.
 */
using UnityEngine;

public class LionTrampleSpell : PassThroughSpell
{
    public override Spell Initialize(SpellModel spellModel, BattleCamera battleCamera)
    {
        base.Initialize(spellModel, battleCamera);

        // The offset lines the box's bottom up with the sprite's bottom. For example, box height
        // 20 and sprite height 2 give an offset of 9.
        boxCollider2D.size = new Vector2(size.x * 0.8f, battleCamera.battleArenaHeightAbsolute);
        boxCollider2D.offset = new Vector2(0f, boxCollider2D.size.y / 2 - size.y / 2);

        return this;
    }

    public void InvokeSpell(Vector3 kingFrontPosition, float leftMostBoundaryX)
    {
        base.InvokeSpell(kingFrontPosition, leftMostBoundaryX);

        // Damage is the spell's damage times the boost attribute, capped at 0.75. For example, 0.5
        // × 1.2 gives 0.6.
        damage = Mathf.Min(0.75f, spellModel.GetDamage() * Warof2Kings.playerModel.Get(PlayerModel.AttributeType.SPELL_DAMAGE_BOOST_PERCENTAGE));
        
        Debug.Log(damage);
    }

    protected override void OnTriggerEnter2DMethod(Soldier demon)
    {
        Debug.Log(damage);

        if (alive && IsValidDemon(demon))
        {
            demon.HitByLion(damage);
        }
    }
}
