/*
 * A block with no special rules; one hit clears it through CBlock.
 */
using UnityEngine;

public class C01NormalBlock : CBlock {

    
    public override void BlockSetting(BlockData blockData, int x, int y)
    {
        base.BlockSetting(blockData, x, y);
    }

  
}
