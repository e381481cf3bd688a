/*
 * Logs a message on each hit, then clears through the base.
 */
using UnityEngine;

public class C10RandomItemBlock : CBlock
{
    public SpriteRenderer detailSpriteRenderer;

    public override bool BlockColliderProcess(CBall ball)
    {
        Debug.Log("랜덤 아이템 생성");

        return base.BlockColliderProcess(ball);
    }
}
