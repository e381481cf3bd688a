/*
 * Only a blue ball clears this block; any other ball gets the indestructible sound and the block
 * stays.
 */
using UnityEngine;

public class C05BlueBlock : CBlock {

    
   

    public override bool BlockColliderProcess(CBall ball)
    {
        if(ball.ballType == BallType.Ball_02_Blue)
        {
            BlockClear();
        }
        else
        {
            CGameManager.instance.soundManager.PlaySound(SoundType.BlockIndestructibleSound);
        }


        return true;
    }
}
