/*
 * Holds the UI references for one player option row: an input field, two display texts, the option
 * key and level up and down buttons, plus a private data field.
 */
using UnityEngine;
using UnityEngine.UI;

public class CEditorOption : MonoBehaviour
{
    public InputField                   optionDetaInput;
    public Text                         optionViewText;
    public Text                         optionViewCol;
    public PlayerOption                 playerOption;
    public Button                       levelUpButton;
    public Button                       levelDownButton;

    private BasicData                   basicData;
}
