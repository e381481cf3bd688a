/*
 * Edge wall that reports its orientation: 90 degrees for left and right fences, 0 for any other
 * direction.
 */
using UnityEngine;

public class CFence : MonoBehaviour,ILastBlock {

    public FenceDir fenceDir;


    public float GetAngle()
    {
        if (fenceDir == FenceDir.Left || fenceDir == FenceDir.Right)
        {
            return 90;
        }

        return 0;
    }

    public FenceDir GetFenceDir()
    {
        return fenceDir;
    }

    public ILastBlock GetLastBlock()
    {
        return this;
    }
}
