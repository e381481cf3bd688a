/*
 * One cell of the editor grid: it holds its column, row and the BlockData it edits, and draws that
 * data's block code through CEditorManager.SetImg. Pointer events drive a drag whose state is
 * shared by CEditorManager and CEditorDrag. Down starts the drag with this cell's code. PointEnter
 * previews the dragged code, or paints it while left Control is held. PointExit restores the
 * stored code, Drop commits the dragged code, and Click clears the cell to code 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CEditorBlock : MonoBehaviour
{
    public GameObject  choice;

    public Image       img;
    public Text        number;

    /// <summary>
    /// Null when the stage has no data for this cell; SetImg is then given code 0 and the cell
    /// shows as empty.
    /// </summary>
    BlockData          blockData;

    int                y;
    int                x;

    /// <summary>
    /// Called once when the grid is built; x is the column and y the row, matching the j and i
    /// loops in CEditorManager.CreateEditorBlock.
    /// </summary>
    public void FirstSetting( int x, int y, BlockData blockData )
    {
        this.x                  = x;
        this.y                  = y;
        this.blockData          = blockData;

        if( this.blockData == null )
        {
            CEditorManager.instance.SetImg( 0, img, number );
        }
        else
        {
            CEditorManager.instance.SetImg( this.blockData.GetBlockTypeIndex(), img, number );
        }
    }

    /// <summary>
    /// Rebinds the same cell to another stage's data without moving or recreating it.
    /// </summary>
    public void DataChange( BlockData blockData )
    {
        this.blockData      = blockData;

        if( this.blockData == null )
        {
            CEditorManager.instance.SetImg( 0, img, number );
        }
        else
        {
            CEditorManager.instance.SetImg( this.blockData.GetBlockTypeIndex(), img, number );
        }
    }

    public BlockData GetBlockData()
    {
        return blockData;
    }

    public int GetX()
    {
        return x;
    }

    public int GetY()
    {
        return y;
    }

    /// <summary>
    /// Holding left Control while dragging writes the dragged code into each entered cell's data.
    /// Without it the code is only previewed, and PointExit puts the stored code back.
    /// </summary>
    public void PointEnter()
    {
        if( CEditorManager.instance.draging )
        {
            if( CEditorManager.instance.ctrlOn )
            {
                blockData.SetBlockTypeIndex( CEditorManager.instance.editorDrag.GetBlockIndex() );

                CEditorManager.instance.SetImg( blockData.GetBlockTypeIndex(), img, number );
            }
            else
            {
                CEditorManager.instance.SetImg( CEditorManager.instance.editorDrag.GetBlockIndex(), img, number );
            }
        }
    }

    public void PointExit()
    {
        if( CEditorManager.instance.draging )
        {
            CEditorManager.instance.SetImg( blockData.GetBlockTypeIndex(), img, number );
        }
    }

    public void Drop()
    {
        if( CEditorManager.instance.draging )
        {
            // Off clears the shared drag flag and returns the dragged code, so a release commits
            // to one cell and any later Drop for that release is ignored.
            blockData.SetBlockTypeIndex( CEditorManager.instance.editorDrag.Off() );

            CEditorManager.instance.SetImg( blockData.GetBlockTypeIndex(), img, number );
        }
    }

    public void Click()
    {
        blockData.SetBlockTypeIndex( 0 );

        CEditorManager.instance.SetImg( blockData.GetBlockTypeIndex(), img, number );
    }

    /// <summary>
    /// The source cell keeps its own code, so dragging from a cell copies its block rather than
    /// moving it.
    /// </summary>
    public void Down()
    {
        if( !CEditorManager.instance.draging )
        {
            CEditorManager.instance.draging        = true;
            CEditorManager.instance.editorDrag.Begin( blockData.GetBlockTypeIndex(), transform.position );
        }
    }
}
