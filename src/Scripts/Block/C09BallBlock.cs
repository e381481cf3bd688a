/*
 * The last two digits of the type index pick a ball type, shown with its own sprite, and clearing
 * spawns a ball of that type at the last hitting ball's position and angle.
 */
using UnityEngine;

public class C09BallBlock : CBlock {
  
    private BallType blockToBallType;

    public override void BlockSetting(BlockData blockData, int x, int y)
    {
        base.BlockSetting(blockData, x, y);
        blockToBallType = (BallType)(blockData.GetBlockTypeIndex() % 100);
        _spriteRenderer[0].sprite = CGameManager.instance.GetSprite(blocktype.ToString() + "_" + blockToBallType.ToString());
        _spriteRenderer[1].sprite = _spriteRenderer[0].sprite;
    }

    protected override void CreateBall()
    {
        if (lastBall)
        {
            CGameManager.instance.PlayerIngBallCreate(lastBall.transform.position, lastBall.ballAngle, blockToBallType);
        }
      

    }
}
