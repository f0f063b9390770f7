/*
 * Builds the king's gate. Its front and back sprites are scaled to fill the view height above the
 * ground, it is placed a quarter of a screen from the left edge, and it gets a collider and a
 * health bar. Initialize must run before SetKing, which reads the back sprite and sets the gate's
 * health to half of the king's current health. Kill applies damage, swaps sprites by health
 * quarter, and at zero kills the gate and the king together.
 */
using UnityEngine;

public class KingGate : Gate
{
    private King king;
    private SoldierHealthBar healthBar;

    public void Initialize(int id, float groundHeight, BattleCamera battleCamera, BattleController battleController)
    {
        soldierId = 2;

        this.battleController = battleController;

        isGate = true;

        front = transform.FindChild("kg front").GetComponent<SpriteRenderer>();
        back = transform.FindChild("kg back").GetComponent<SpriteRenderer>();

        Vector2 frontSize = front.sprite.bounds.size;
        Vector2 backSize = back.sprite.bounds.size;

        // Makes the front sprite as tall as the view height minus the size of groundHeight. For
        // example, view 10, ground -3 and sprite height 3.5 give a scale of 2.
        float scale = (battleCamera.viewSize.y - Mathf.Abs(groundHeight)) / frontSize.y;

        transform.localScale = new Vector3(scale, scale, 1f);

        float frontWidth = transform.localScale.x * frontSize.x;
        float backWidth = transform.localScale.x * backSize.x;

        // The center X is the left screen edge, plus half the front width, plus a quarter of the
        // view width.
        float startX = battleCamera.screenBoundaries[0] + frontWidth / 2 +  battleCamera.viewSize.x / 4;
        float startY = groundHeight;
        transform.position = new Vector3(startX, startY, 0f);
        front.transform.position = transform.position - new Vector3(frontWidth / 2, (scale * frontSize.y) / 10, 0f);
        back.transform.position = front.transform.position + new Vector3(backWidth / 2, (scale * backSize.y) / 10, 0f);

        boxCollider2D = GetComponent<BoxCollider2D>();
        // Sizes are in unscaled sprite units; the transform's scale applies on top of them.
        boxCollider2D.size = new Vector2(frontSize.x, frontSize.y);
        boxCollider2D.offset = new Vector2(-boxCollider2D.size.x / 10f, boxCollider2D.size.y / 2);

        battleSessionUniqueId = id;

        normalDamage = 0f;

        InitializeAudioSource(battleCamera.battleArenaWidthAbsolute / 3);
    }

    public void SetKing(King king, BattleCamera battleCamera)
    {
        this.king = king;

        healthBar = GetComponentInChildren<SoldierHealthBar>();

        // Gate health is half the king's health at link time, so a king with 200 gives a gate with
        // 100.
        health = king.currentHealth / 2;

        healthBar.Initialize(this, health, battleCamera, true);
        healthBar.SetScale(1.5f);
        
        healthBar.transform.position = transform.position + new Vector3(0f, back.sprite.bounds.size.y * transform.localScale.y / 2, 0f);

        healthBar.Deploy(health, true);
    }

    public override bool Kill(float damage)
    {
        if (isAlive)
        {
            PlayHitSound();

            healthBar.UpdateFill(CurrentHealth -= damage);

            battleController.BlinkKingHealthBar();

            int spriteIndex = 0;

            // Health bands map to sprites: exactly 0 gives index 4, up to 25% gives 3, up to 50%
            // gives 2, up to 75% gives 1, and anything above gives 0. For example, 40 out of 100
            // gives index 2.
            float healthPercentage = CurrentHealth / health;

            if (healthPercentage == 0)
            {
                spriteIndex = 4;
            }
            else if (healthPercentage <= 0.25f)
            {
                spriteIndex = 3;
            }
            else if (healthPercentage <= 0.5f)
            {
                spriteIndex = 2;
            }
            else if (healthPercentage <= 0.75f)
            {
                spriteIndex = 1;
            }
            else
            {
                spriteIndex = 0;
            }

            // Sprites are swapped only when the band changes.
            if (spriteIndex != currentSpriteIndex)
            {
                front.sprite = frontSprites[spriteIndex];
                back.sprite = backSprites[spriteIndex];

                currentSpriteIndex = spriteIndex;
            }

            if (CurrentHealth == 0.0f)
            {
                DieBySelf();
                return true;
            }
        }

        return false;
    }

    protected override void Die()
    {
        healthBar.enabled = false;
        base.Die();
    }

    /// <summary>
    /// Called by the dying king. It does not call the king back, so the two death calls cannot
    /// loop.
    /// </summary>
    public void DieByKing()
    {
        Die();
    }

    private void DieBySelf()
    {
        Die();
        king.DieByKingGate();
    }
}
