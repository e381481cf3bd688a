/*
 * Shows the ad reward result: sets the Animator's DoubleCoin bool from the flag and writes the
 * coin count with a plus sign, so 50 becomes "+50".
 */
using UnityEngine;
using UnityEngine.UI;

public class CAdCompletePanel : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private Text getCoin;

    //(광고를 2번 시청할지, 시청후 코인)
    public void Complete(bool doubleCoin, int getCoin)
    {
        if (doubleCoin)
        {
            _animator.SetBool("DoubleCoin", true);
        }
        else
        {
            _animator.SetBool("DoubleCoin", false);
        }
        this.getCoin.text = "+" + getCoin;
    }
}
