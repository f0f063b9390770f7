/*
 * A PassThroughSpell subtype whose constructor and Initialize add nothing beyond the base class.
 */
using UnityEngine;

public class DeathTrampleSpell : PassThroughSpell {
    public DeathTrampleSpell() {
    }

    public override Spell Initialize(SpellModel spellModel, BattleCamera battleCamera) {
        return base.Initialize(spellModel, battleCamera);
    }
}
