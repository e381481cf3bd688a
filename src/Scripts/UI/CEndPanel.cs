/*
 * Shows the end-of-game panel. GameEnd first credits the winner through CManager and shows an
 * interstitial ad, then shows the panel. The new-map notice is checked after the points are
 * raised, and endText[0] reads Win only when Blue wins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CEndPanel : MonoBehaviour
{
    public Text[] endText;
    public GameObject newMapOpen;

    public void GameClearSetting()
    {
        gameObject.SetActive(true);
    }

    public void GameOverSetting()
    {
        gameObject.SetActive(true);
    }

    public void GameEnd(Player winPlayer)
    {
        CManager.instance.PlayPointUp(winPlayer);
        CManager.instance.ShowInterstitial();
        gameObject.SetActive(true);

        newMapOpen.SetActive(CManager.instance.PlayPointMapOpenModeCheck());
        if (winPlayer == Player.Blue)
        {
            endText[0].text = "Win";
            endText[1].text = "Lose";
        }
        else
        {
            endText[0].text = "Lose";
            endText[1].text = "Win";
        }
    }

    public void Lobby()
    {
        // Loads the lobby by scene name, so "01Lobby" must be in the build's scene list.
        SceneManager.LoadScene("01Lobby");
    }
}
