/*
 * Each hit adds one to the game's star count, then clears through the base.
 */
using UnityEngine;

public class C08StarBlock : CBlock {

   
    public SpriteRenderer detailSpriteRenderer;

    public override bool BlockColliderProcess(CBall ball)
    {
        CGameManager.instance.StarNum++;
        return base.BlockColliderProcess(ball);
    }
}
