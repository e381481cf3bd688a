/*
 * Countdown panel shown between serves. Setting stores the ball sprite that BallWait uses.
 * BallWait shows the panel with either the remaining balls or the last-ball text and resets the
 * count to 3. BallNumberDown counts down and hides the ball row at 2, and BallStart hides the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CStartPanel : MonoBehaviour
{
    public Text[] startNumber;

    [SerializeField]
    private Sprite dackBall;

    private Sprite ballImg;

    [SerializeField]
    private Image[] balls;

    [SerializeField]
    private GameObject ballOb;
    [SerializeField]
    private GameObject lastTextOb;


    private int num = 3;

    public void Setting(Sprite ballImg)
    {
        this.ballImg = ballImg;
    }

    public void BallWait(bool last , int ball)
    {
        gameObject.SetActive(true);
        if (last)
        {
            ballOb.SetActive(false);
            lastTextOb.SetActive(true);
        }
        else
        {
            ballOb.SetActive(true);
            lastTextOb.SetActive(false);
            // The first `ball` images get the stored ball sprite and the rest get dackBall. For
            // example, 5 images and ball 2 give two ball sprites and three dackBall.
            for (int i = 0; i < balls.Length; ++i)
            {
                if (i < ball)
                {
                    balls[i].sprite = ballImg;
                }
                else
                {
                    balls[i].sprite = dackBall;
                }
            }
        }
        num = 3;
        startNumber[0].text = num.ToString();
        startNumber[1].text = num.ToString();
    }

    public void BallNumberDown()
    {
        // There is no lower bound here, so repeated calls keep counting below zero.
        num--;
        startNumber[0].text = num.ToString();
        startNumber[1].text = num.ToString();

        if(num == 2)
        {
            ballOb.SetActive(false);
        }
    }

    public void BallStart()
    {
        gameObject.SetActive(false);
    }
}
