/*
 * Labels a stage-list button with its stage number; when clicked, it asks CEditorManager to load
 * that stage, ignoring numbers of 0 or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class CEditorStateButton : MonoBehaviour
{
    private int         stateNum;
    public Text         stateNumberText;

    public void Setting( int stateNum )
    {
        this.stateNum       = stateNum;
        stateNumberText.text    = stateNum + "";
    }

    public void StateChange()
    {
        if( stateNum > 0 )
        {
            CEditorManager.instance.StateChangeButton( stateNum );
        }
    }
}
