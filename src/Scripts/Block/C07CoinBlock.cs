/*
 * Each hit adds the block's coin value, the last two digits of its type index, to the game total,
 * then clears through the base. The value shows as black text that hides on clear and reappears on
 * reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class C07CoinBlock : CBlock {

    public Text colliderText;
    private int coinPoint;

    public override bool BlockColliderProcess(CBall ball)
    {

        CGameManager.instance.Coin += coinPoint;


        return base.BlockColliderProcess(ball);
    }

    public override void BlockSetting(BlockData blockData, int x, int y)
    {
        base.BlockSetting(blockData, x, y);

        coinPoint = blockData.GetBlockTypeIndex() % 100;

        colliderText.text = coinPoint.ToString();
     
        colliderText.color = Color.black;
       

    }

    protected override void ReSetting()
    {
        base.ReSetting();
        colliderText.enabled = true;
    }

    protected override void BlockClear()
    {
        base.BlockClear();
        colliderText.enabled = false;

    }
}
