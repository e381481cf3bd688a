/*
 * A palette entry that offers one block type, or one ball variant, for dragging onto the grid. It
 * keeps the type plus a number and encodes them as the type value times 100 plus the number.
 * CEditorManager.SetImg and CEditorDrag.Begin split that code back apart, and the label shows it.
 * Only the number and coin types expose the number field.
 */
using UnityEngine;
using UnityEngine.UI;

public class CEditorBlockInfo : MonoBehaviour
{
    public Image                blockImg;
    public InputField           numberInput;
    public Text                 codeNum;

    private BlockType           blockType;
    private int                 number;

    public void Setting( BlockType blockType )
    {
        this.blockType      = blockType;

        // Number and coin types carry a count that starts at 1. Every other type uses 0, which
        // gives a code that is a whole multiple of 100.
        if( blockType == BlockType.Block_02_Number || blockType == BlockType.Block_07_Coin )
        {
            numberInput.gameObject.SetActive( true );
            numberInput.text        = "1";
            number                  = 1;
        }
        else
        {
            numberInput.gameObject.SetActive( false );
            number                  = 0;
        }

        if( blockType == BlockType.Block_07_Coin )
        {
            blockImg.sprite         = CGameManager.instance.GetSprite( blockType + "_Editor" );
        }
        else
        {
            blockImg.sprite         = CGameManager.instance.GetSprite( blockType );
        }

        codeNum.text                = "Code : " + ( (int)blockType * 100 + number );
    }

    public void Setting( BallType ballType )
    {
        blockType                   = BlockType.Block_09_Ball;
        // For balls the low two digits hold the BallType value, which SetImg and CEditorDrag read
        // back with % 100.
        number                      = (int)ballType;

        numberInput.gameObject.SetActive( false );
        numberInput.interactable    = false;

        blockImg.sprite             = CGameManager.instance.GetSprite( blockType + "_" + ballType );

        codeNum.text                = "Code : " + ( (int)blockType * 100 + number );
    }

    public void NumberChange()
    {
        if( numberInput.text != string.Empty )
        {
            int inputNumber         = int.Parse( numberInput.text );

            // Clamped to 1 through 99 so the count stays in the two low digits and never changes
            // the type read from code / 100. For example, 150 becomes 99 and 0 becomes 1, with the
            // field text rewritten. Empty text keeps the previous number and only refreshes the
            // label.
            if( inputNumber >= 1 )
            {
                number              = inputNumber;

                if( inputNumber > 99 )
                {
                    number          = 99;
                    numberInput.text = number.ToString();
                }
            }
            else
            {
                number              = 1;
                numberInput.text    = "1";
            }
        }

        codeNum.text                = "Code : " + ( (int)blockType * 100 + number );
    }

    public void Begin()
    {
       if( !CEditorManager.instance.draging )
       {
            CEditorManager.instance.draging        = true;
            CEditorManager.instance.editorDrag.Begin( (int)blockType * 100 + number, transform.position );
       }
    }
}
