/*
 * Enemy gate. Initialize scales the front and back sprites relative to the camera height above the
 * ground, places the gate against the screen boundary, sizes its collider and takes its health
 * from battle data. Kill applies damage and swaps in a damage sprite for each quarter of health
 * lost. When health reaches zero it ends the battle with false and dies.
 */
using UnityEngine;

public class DemonGate : Gate {
    /// <summary>
    /// The undamaged front size, used to shift narrower or wider damage sprites.
    /// </summary>
    private Vector2 originalSpriteSize;

    public void Initialize(int id, float groundHeight, BattleCamera battleCamera, BattleController battleController, float currentBattleDemonGateHealth) {
        isKingGate = false;
        soldierId = 3;
        this.battleController = battleController;
        isGate = true;

        front = transform.FindChild("Front").GetComponent<SpriteRenderer>();
        back = transform.FindChild("Back").GetComponent<SpriteRenderer>();

        Vector2 spriteSize, backgroundSpriteSize;
        spriteSize = front.sprite.bounds.size;
        originalSpriteSize = spriteSize;
        backgroundSpriteSize = back.sprite.bounds.size;
        // A view height of 10, a ground height of -3 and a sprite height of 5 give (10 - 3) / 5 ×
        // 1.25 = 1.75.
        float scale = (battleCamera.viewSize.y - Mathf.Abs(groundHeight)) / spriteSize.y * 1.25f;
        this.transform.localScale = new Vector3(scale, scale, 1f);

        float demonSpriteWidth = transform.localScale.x * spriteSize.x;
        float backgroundSpriteWidth = transform.localScale.x * backgroundSpriteSize.x;
        // The gate is placed half its scaled width in from screenBoundaries[1].
        float newX = battleCamera.screenBoundaries[1] - demonSpriteWidth / 2;
        float newY = groundHeight;

        this.transform.position = new Vector3(newX, newY, 0f);
        // The front is shifted right by half its width and down by a tenth of its scaled height;
        // the back is placed relative to the front.
        front.transform.position = this.transform.position + new Vector3(demonSpriteWidth / 2, -scale*spriteSize.y / 10, 0);
        back.transform.position = front.transform.position - new Vector3(demonSpriteWidth * 3 / 7, -scale*backgroundSpriteSize.y / 10, 0);

        boxCollider2D = GetComponent<BoxCollider2D>();
        boxCollider2D.size = new Vector2(spriteSize.x, spriteSize.y);
        // With the offset at half the size, the collider spans from the local origin up and to the
        // right.
        boxCollider2D.offset = new Vector2(boxCollider2D.size.x / 2, boxCollider2D.size.y / 2);
        // The reported width includes both the front and back sprites.
        size = new Vector2(demonSpriteWidth + backgroundSpriteWidth, spriteSize.y * transform.localScale.y);

        this.battleSessionUniqueId = id;
        this.currentHealth = this.health = currentBattleDemonGateHealth;

        normalDamage = 0;

        InitializeAudioSource(battleCamera.battleArenaWidthAbsolute / 3);
    }

    public override bool Kill(float damage) {
        if (isAlive) {
            PlayHitSound();
            CurrentHealth -= damage;

            int spriteIndex = 0;

            // With a health of 1000, a current health of 600 gives 0.6, which is sprite 1; only
            // exactly 0 gives sprite 4.
            float healthPercentage = CurrentHealth / health;
            if (healthPercentage == 0f) {
                // destroyed
                spriteIndex = 4;
            } else if (healthPercentage <= 0.25f) {
                // highly damaged
                spriteIndex = 3;
            } else if (healthPercentage <= 0.5f) {
                // heavily damaged
                spriteIndex = 2;
            } else if (healthPercentage <= 0.75f) {
                // damaged
                spriteIndex = 1;
            } else {
                //undamaged
                spriteIndex = 0;
            }

            if (spriteIndex != currentSpriteIndex) {
                front.sprite = frontSprites[spriteIndex];
                // The front moves left by the scaled width difference from the undamaged sprite.
                front.transform.position = front.transform.position - new Vector3(Mathf.Abs(front.sprite.bounds.size.x - originalSpriteSize.x) * front.transform.localScale.x, 0, 0);
                back.sprite = backSprites[spriteIndex];
                currentSpriteIndex = spriteIndex;
            }

            if (currentHealth == 0f) {
                battleController.EndBattle(false);
                Die();
                return true;
            }
            return false;
        }
        // A gate that is already dead reports true without taking damage.
        return true;
    }
}
