/*
 * Hides the start-to-game object at Start, and shows it on a ViewText call only while CManager's
 * firstGame flag is set, clearing the flag so it shows once.
 */
using UnityEngine;

public class CTuto : MonoBehaviour
{
    [SerializeField]
    private GameObject startToGame;

    private void Start()
    {
        startToGame.SetActive(false);
    }

    public void ViewText()
    {
        if (CManager.instance.firstGame)
        {
            startToGame.SetActive(true);
            CManager.instance.firstGame = false;
        }
    }
}
