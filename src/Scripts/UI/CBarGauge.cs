/*
 * Updates each player's bar gauge fill and distance text, plus a separate image gauge.
 * FirstSetting must run before SetGauge, which reads the game manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CBarGauge : MonoBehaviour
{
    public Image[] barGauge;
    public Image imageGauge;
    public Text[] barDistanceData;

    private CGameManager gameManager;

    public void FirstSetting(CGameManager gameManager)
    {
        this.gameManager = gameManager;
    }
    public void SetGauge(float gauge, Player player, float distance)
    {
        barGauge[(int)player].fillAmount = gauge;
        // Player is cast to an index into both arrays. For example, distance 1.5, max 3 and add
        // 0.25 give "1.50/3.00 (0.25sec)".
        barDistanceData[(int)player].text = distance.ToString("#0.00") + "/"
                                    + gameManager.BarMaxDistance.ToString("#0.00") + " (" + gameManager.BarOneScecondAdd.ToString("#0.00") + "sec)";
    }

    public void SetImageGauge(float onePoint, float distance)
    {
        // For example, distance 0.5 with onePoint 2 fills a quarter of the image.
        imageGauge.fillAmount = distance / onePoint;
    }
}
