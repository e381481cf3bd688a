/*
 * Only a red ball clears this block; any other ball gets the indestructible sound and the block
 * stays.
 */
using UnityEngine;

public class C06RedBlock : CBlock {

    
   
    public override bool BlockColliderProcess(CBall ball)
    {
        if(ball.ballType == BallType.Ball_03_Red)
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
