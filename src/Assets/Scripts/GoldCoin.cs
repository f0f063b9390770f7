/*
 * A gold coin dropped on the battlefield that flies to the gold counter when something enters its
 * trigger. Initialize must run once to cache the components, size and ground height; Deploy then
 * places the coin just above the ground. Coins dropped at or beyond the king's right boundary
 * collect themselves after two seconds. Reaching the counter adds the gold and destroys the coin.
 */
using System.Collections;
using UnityEngine;

public class GoldCoin:MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private Vector2 size;
    private WaitForSeconds movementDelay = new WaitForSeconds(.025f);
    private Vector3 targetPosition;
    private float groundHeight;
    private BattleController battleController;
    private AudioSource audioSource;

	public GoldCoin Initialize(BattleController battleController, float groundHeight)
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        targetPosition = transform.position;
        // This is the size in world units: the sprite bounds times the local scale.
        size = new Vector2(spriteRenderer.sprite.bounds.size.x * transform.localScale.x, spriteRenderer.sprite.bounds.size.y * transform.localScale.y);
        this.groundHeight = groundHeight;
        this.battleController = battleController;

        audioSource = GetComponent<AudioSource>();
        // A spatial blend of 0 plays the sound in 2D, at the same volume wherever the coin is.
        audioSource.spatialBlend = 0f;
        audioSource.loop = false;

        return this;
	}

    public void Deploy(Vector3 position)
    {
        targetPosition.x = position.x;
        // The coin appears two of its own heights above the ground.
        targetPosition.y = groundHeight + size.y * 2f;
        targetPosition.z = position.z;
        transform.position = targetPosition;
        spriteRenderer.enabled = true;

        if (targetPosition.x >= battleController.King.RightMostBoundaryX)
            StartCoroutine(CR_AutoCollect());
    }

    private IEnumerator CR_AutoCollect()
    {
        yield return new WaitForSeconds(2f);
        // A null collider is passed because the handler does not use it.
        OnTriggerEnter2D(null);
    }

    private void OnTriggerEnter2D(Collider2D col2d)
    {
        audioSource.Play();
        // Stopping all coroutines cancels a pending auto-collect and any flight already in
        // progress, so only one flight reaches the end and gold is collected once.
        StopAllCoroutines();
        StartCoroutine(CR_GoToGoldGUI());
    }

    private IEnumerator CR_GoToGoldGUI()
    {
        float distanceFraction = 0f;
        Vector3 from = transform.position;

        while (distanceFraction < 1f)
        {
            // Each step moves a tenth of the way and waits 0.025 s, so the flight takes about ten
            // steps, roughly a quarter second.
            distanceFraction += .1f;
            // The target is read on every step, so the coin follows the counter if it moves.
            transform.position = Vector3.Lerp(from, battleController.GetGoldGUIPosition(), distanceFraction);
            yield return movementDelay;
        }

        // Snapping to the exact position removes any leftover from the fractional steps.
        transform.position = battleController.GetGoldGUIPosition();
        battleController.CollectGold();
        Destroy(gameObject);
    }
}
