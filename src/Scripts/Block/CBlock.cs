/*
 * Base for every grid block: it stores the cell, type and sprites, works out which face a ball
 * struck from their angle, and runs the clear and reset cycle. Type indexes keep the kind in the
 * hundreds and a per-kind value in the last two digits, which subclasses read. A ball entering the
 * trigger reaches TriggerEnter, which stores it as lastBall and hands this block to the ball's
 * BlockCollier. Clearing hides viewObject instead of destroying anything, so BlockReSetting can
 * bring the block back.
 */
using UnityEngine;

public abstract class CBlock : MonoBehaviour ,ILastBlock
{

    private int x;
    private int y;   
    protected SpriteRenderer[] _spriteRenderer;

    protected BlockData blockData;
    protected BlockType blocktype;
    protected bool blockClear;
    protected CBall lastBall;

    protected Color effectColor;

    public GameObject viewObject;
    public Animator colliderEffectAni;


    private float checkTopLeftAngle = 135;
    private float checkTopRightAngle = 45;
    private float checkBottomLeftAngle = 225;
    private float checkBottomRightAngle = 315;
    
    void Awake()
    {
        _spriteRenderer = GetComponentsInChildren<SpriteRenderer>();
    }

    public BlockType GetBlocktype()
    {
        return blocktype;
    }




    /// <summary>
    /// Tests whether ballAngle lies in the half-open arc from checkDown up to checkUp; when
    /// checkDown is larger the arc wraps through 360, so passing either bound is enough, e.g.
    /// bounds 315 and 45 accept 10 but reject 200.
    /// </summary>
    bool CheckUpDown(float checkDown,float checkUp, float ballAngle, string dirStr)
    {
        

        if(checkDown < checkUp)
        {
            if (checkDown <= ballAngle)
            {
                if (checkUp > ballAngle)
                {                  
                        return true;
                }
            }


        }
        else
        {
            if (checkDown <= ballAngle || checkUp > ballAngle)
            {
                return true;
            }

        }

      

        return false;
    }

    /// <summary>
    /// Faces are tried top, bottom, right, left; because each arc includes its start angle and
    /// excludes its end, a ball exactly on a corner goes to the face whose arc begins there.
    /// </summary>
    public ColliderType CheckColliderType(Vector2 ballPos)
    {

        float ballAngle = Util.GetAngle360(transform.position, ballPos);
        
        // 135 ~ 45 top

        if (CheckUpDown(Util.AngleChange360(checkTopRightAngle), Util.AngleChange360(checkTopLeftAngle), ballAngle, "Top"))
        {
            return ColliderType.Top;
        }

     

        //315 ~ 225 bottom

        if (CheckUpDown(Util.AngleChange360(checkBottomLeftAngle), Util.AngleChange360(checkBottomRightAngle), ballAngle, "Bottom"))
        {
            return ColliderType.Bottom;
        }

       

        //45 ~ 315  right
        if (CheckUpDown(Util.AngleChange360(checkBottomRightAngle), Util.AngleChange360(checkTopRightAngle), ballAngle, "Right"))
        {
            return ColliderType.Right;
        }


        if (CheckUpDown(Util.AngleChange360(checkTopLeftAngle), Util.AngleChange360(checkBottomLeftAngle), ballAngle, "Left"))
        {
            return ColliderType.Left;

        }
        return ColliderType.None;
       
    }



    public virtual bool BlockColliderProcess(CBall ball)
    {
        if (blockClear == false)
        {
            BlockClear();
            return true;
        }

     

        return false;
    }

   
    public virtual void BlockSetting(BlockData blockData  ,int x, int y)
    {

        this.blockData = blockData;
        // Integer division keeps the hundreds, so index 507 gives type 5 while subclasses read 7
        // through % 100.
        this.blocktype = (BlockType)(blockData.GetBlockTypeIndex()/ 100);
       

        this.x = x;
        this.y = y;
        
        // Ball blocks are skipped because C09BallBlock picks its own sprite right after this call.
        if (blocktype != BlockType.Block_09_Ball)
        {
            _spriteRenderer[0].sprite = CGameManager.instance.spriteManager.GetSprite(blocktype);
            _spriteRenderer[1].sprite = _spriteRenderer[0].sprite;
            // The effect colour is one texel of the sprite's texture, which GetPixel can read only
            // from a readable texture.
            effectColor = _spriteRenderer[0].sprite.texture.GetPixel(32, 32);
        }
        blockClear = false;
    }


    public Color EffectColor()
    {
        return effectColor;
    }

    public int GetX()
    {
        return x;
    }

    public int GetY()
    {
        return y;
    }

       
         
    public void BlockReSetting()
    {
        blockClear = false;
        viewObject.SetActive(true);
        ReSetting();
    }

    protected virtual void BlockClear()
    {
        BlockSoundPlay();

        blockClear = true;
        CreateBall();       
       

        viewObject.SetActive(false);

        colliderEffectAni.SetTrigger("Effect");

    }

    protected virtual void ReSetting()
    {

    }


    public ILastBlock GetLastBlock()
    {
        return this;
    }

    /// <summary>
    /// Storing the ball before BlockCollier lets C09BallBlock.CreateBall read its position and
    /// angle when the hit clears the block.
    /// </summary>
    public void TriggerEnter(Collider2D collision)
    {
        if (collision.tag == "Ball")
        {
            lastBall = collision.GetComponent<CBall>();

            lastBall.BlockCollier(this);
        }
    }

    protected virtual void CreateBall()
    {
        
    }

    protected virtual void BlockSoundPlay()
    {
        CGameManager.instance.soundManager.PlaySound(SoundType.BlockSound);
    }
}
