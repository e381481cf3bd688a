/*
 * Groups the UI references used to tune five bar and ball stats, each with low, high and max-level
 * inputs and a text for a computed value. The class declares no methods, and nothing here assigns
 * statusBasicData.
 */
using UnityEngine;
using UnityEngine.UI;

public class CEditorOptionChange : MonoBehaviour
{
    private StatusBasicData         statusBasicData;

    /// <summary>
    /// Every stat follows the same pattern: a low value input, a high value input, a max level
    /// input, then a Text for the calculated result.
    /// </summary>
    public InputField               barOneSecondAdd_Low_Input;
    public InputField               barOneSecondAdd_High_Input;
    public InputField               barOneSecondAdd_MaxLevel_Input;
    public Text                     barOneSecondAdd_Cal;

    public InputField               barMaxDistance_Low_Input;
    public InputField               barMaxDistance_High_Input;
    public InputField               barMaxDistance_MaxLevel_Input;
    public Text                     barMaxDistance_Cal;

    public InputField               barDurationTime_Low_Input;
    public InputField               barDurationTime_High_Input;
    public InputField               barDurationTime_MaxLevel_Input;
    public Text                     barDurationTime_Cal;

    public InputField               barArea_Low_Input;
    public InputField               barArea_High_Input;
    public InputField               barArea_MaxLevel_Input;
    public Text                     barArea_Cal;


    public InputField               ballMaxCount_Low_Input;
    public InputField               ballMaxCount_High_Input;
    public InputField               ballMaxCount_MaxLevel_Input;
    public Text                     ballMaxCount;
}
