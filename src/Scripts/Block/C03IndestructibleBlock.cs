/*
 * Block that never clears: every hit only plays the indestructible sound and reports a collision.
 */
using UnityEngine;

//파괴불가
public class C03IndestructibleBlock : CBlock {

   

    public override bool BlockColliderProcess(CBall ball)
    {
       

        BlockSoundPlay();

        return true;
          
        
    }

    protected override void BlockSoundPlay()
    {
        CGameManager.instance.soundManager.PlaySound(SoundType.BlockIndestructibleSound);
    }

   
}
