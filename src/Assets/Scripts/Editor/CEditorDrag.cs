/*
 * The floating image that follows the mouse while a block code is dragged from the palette or a
 * grid cell. Begin shows it with the sprite for that code, and Update tracks the pointer and ends
 * the drag when the left button is released. Off hides the image, clears CEditorManager.draging
 * and hands back the code.
 */
using UnityEngine;
using UnityEngine.UI;

public class CEditorDrag : MonoBehaviour
{
    private int             blockIndex;
    public Image            blockImg;

    private CEditorManager  editorManager;

    private void Start()
    {
        // Reads the singleton assigned in CEditorManager.Awake, which Unity runs before any Start
        // in the scene.
        editorManager       = CEditorManager.instance;
    }

	// Update is called once per frame
	private void Update () {
        if( editorManager.draging )
        {
            transform.position      = Input.mousePosition;

            if( Input.GetMouseButtonUp( 0 ) )
            {
                Off();
            }
        }
	}

    public void Begin( int blockIndex, Vector2 pos )
    {
        this.blockIndex             = blockIndex;
        blockImg.enabled            = true;

        BlockType blockType         = (BlockType)( blockIndex / 100 );

        // Codes of 0 or less mean empty and show noneImg. Ball codes pick their sprite from the
        // low two digits.
        if( blockIndex > 0 )
        {
            if( blockType == BlockType.Block_07_Coin )
            {
                blockImg.sprite     = CGameManager.instance.GetSprite( blockType + "_Editor" );
            }
            else if( blockType == BlockType.Block_09_Ball )
            {
                BallType ballType   = (BallType)( blockIndex % 100 );
                blockImg.sprite     = CGameManager.instance.GetSprite( blockType + "_" + ballType );
            }
            else
            {
                blockImg.sprite     = CGameManager.instance.GetSprite( blockType.ToString() );
            }
        }
        else
        {
            blockImg.sprite         = CEditorManager.instance.noneImg;
        }

        transform.position          = pos;
    }

    public int GetBlockIndex()
    {
        return blockIndex;
    }

    public int Off()
    {
        CEditorManager.instance.draging     = false;
        blockImg.enabled                    = false;

        return blockIndex;
    }
}
