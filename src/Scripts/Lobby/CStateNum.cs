/*
 * Drives one lobby state button. Setting stores the state number and sprite and sets the
 * Animator's Lock bool to the opposite of the unlock state. The open button and the unlock
 * animation act only while Lock is true, and Lock stays true through the UnLock trigger until
 * OpenAniEnd clears it. Clicks are forwarded to CLobbyManager with this button or its state
 * number.
 */
using UnityEngine;
using UnityEngine.UI;

public class CStateNum : MonoBehaviour
{
    private int num;

    [SerializeField]
    private Image img;
    [SerializeField]
    private GameObject lockOb;

    [SerializeField]
    private GameObject openButtonOb;
    [SerializeField]
    private Animator unLockAni;


    public void Setting(int num , Sprite sprite , bool unlockState)
    {
        this.num = num;
        img.sprite = sprite;
        unLockAni.SetBool("Lock", !unlockState);
    }

    public void OpenButtonOn()
    {
        if (unLockAni.GetBool("Lock"))
        {
            openButtonOb.SetActive(true);
        }
    }

    public void OpenButtonOff()
    {
        openButtonOb.SetActive(false);
    }

    public void OpenAni()
    {
        if (unLockAni.GetBool("Lock"))
        {
            openButtonOb.SetActive(false);
            unLockAni.SetTrigger("UnLock");
        }
    }

    public void OpenAniEnd()
    {
        unLockAni.SetBool("Lock", false);
    }

    public void OpenState()
    {
        CLobbyManager.instance.StateNumOpen(this);
    }

    public void ChoiceState()
    {
        CLobbyManager.instance.GameSceneStart(num);
    }

    public int GetNum()
    {
        return num;
    }


}
