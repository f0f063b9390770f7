/*
 * A trigger box in front of a Soldier that passes every enemy entering or leaving it to that
 * soldier's handlers. Initialize sizes the box from the range and the soldier's collider. Deploy
 * then sets its layer by side, moves it to a given world height and switches it on.
 */
using UnityEngine;

public class Range : MonoBehaviour
{
    private Soldier parent;
    private BoxCollider2D boxCollider2D;
    private float rangeDistance;

    public void Initialize(float rangeDistance, Soldier parent, bool isKing)
    {
        this.parent = parent;
        this.rangeDistance = rangeDistance;

        // reaches rangeDistance ahead of the soldier's center, as high as the soldier's own collider
        boxCollider2D = GetComponent<BoxCollider2D>();
        boxCollider2D.size = new Vector2(rangeDistance, parent.bc2d.size.y);
        boxCollider2D.offset = new Vector2(rangeDistance / 2f, parent.bc2d.offset.y);

        if (isKing)
        {
            gameObject.layer = Warof2Kings.soldierRangeLayer;
            On = true;
        }
    }

    public void Deploy(bool isKingSoldier, float centerY)
    {
        gameObject.layer = isKingSoldier ? Warof2Kings.soldierRangeLayer : Warof2Kings.demonRangeLayer;
        // The world gap centerY minus y is divided by the vertical scale because the offset is
        // local. For example, centerY 3, y 1 and scale 2 give an offset of 1.
        boxCollider2D.offset = new Vector2(boxCollider2D.offset.x, (centerY - transform.position.y) / transform.lossyScale.y);
        On = true;
    }

    public bool On
    {
        get
        {
            return boxCollider2D.enabled;
        }
        set
        {
            boxCollider2D.enabled = value;
        }
    }

    public float AdjustedRange
    {
        get
        {
            // This is the range in world units. At scale x -1.5, for a flipped soldier, a range of
            // 2 reaches 3.
            return rangeDistance * Mathf.Abs(transform.lossyScale.x);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider2d)
    {
        parent.OnEnemyEnterRange_Handler(collider2d);
    }

    private void OnTriggerExit2D(Collider2D collider2d)
    {
        parent.OnEnemyExitRange_Handler(collider2d);
    }
}
