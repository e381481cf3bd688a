/*
 * Block that takes several hits: the last two digits of its type index give its lives, each hit
 * fades both sprites by an equal alpha step and plays the hit effect, and the hit that reaches
 * zero clears it.
 */
using UnityEngine;

public class C02NumberBlock : CBlock {
    private float onePointDown;
   private Color color = new Color(1, 1, 1, 1);
    private int life = 1;
    private int maxLife = 1;
    public int Life
    {
        set {

            life = value;

            // Assigning Life is what applies a hit's effects, so zero or less clears the block,
            // while full life restores opaque white sprites.
            if(life <= 0)
            {
                BlockClear();
            }
            else if(Life < maxLife)
            {
                // With maxLife 4 each step is 0.25, so three lives left gives alpha 0.75.
                color.a = onePointDown * life;
                _spriteRenderer[0].color = color;
                _spriteRenderer[1].color = color;
            
                BlockSoundPlay();
                colliderEffectAni.SetTrigger("Effect");
            }
            else
            {
               
                
                _spriteRenderer[0].color = Color.white;
                _spriteRenderer[1].color = Color.white;
            }
        }
        get
        {
            return life;
        }
    }

    public override bool BlockColliderProcess(CBall ball)
    {
        if (!blockClear)
        {
            Life--;
            return true;
          
        }

        return false;
    }

    public override void BlockSetting(BlockData blockData, int x, int y)
    {
        base.BlockSetting(blockData, x, y);

        maxLife = blockData.GetBlockTypeIndex() % 100;
        onePointDown = 1f / maxLife;
        Setting();
    }

    protected void Setting()
    {
        Life = maxLife;
    }

    protected override void ReSetting()
    {
        Setting();
    }
}
