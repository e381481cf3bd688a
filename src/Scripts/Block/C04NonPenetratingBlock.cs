/*
 * Clears on every hit without the base check for an earlier clear.
 */
using UnityEngine;

public class C04NonPenetratingBlock : CBlock {

   
    public override bool BlockColliderProcess(CBall ball)
    {
        BlockClear();


        return true;
    }
}
