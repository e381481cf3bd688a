/*
 * Test ball that TestStart places 6 units back along its start direction, then moves forward each
 * frame. When it enters a Bar trigger, its angle is reflected using the bar's CBarCollider and
 * Util.ReflectAngle.
 */
using UnityEngine;

public class CTestBall : MonoBehaviour
{
    private bool ballStart;
    private float ballAngle;
    private Vector3 ballDir = Vector3.zero;

    public void TestStart(float ballAngle)
    {
        ballDir = Util.DirFromAngle(ballAngle);
        transform.position = -(ballDir * 6);
        this.ballAngle = ballAngle;
        ballStart = true;
    }

    void Update()
    {
        if (ballStart)
        {
            transform.Translate(ballDir * 3 * Time.deltaTime);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Bar")
        {
            CBarCollider barCollider = collision.GetComponent<CBarCollider>();
            // Turns the travel angle by 180 to get the incoming side: 30 becomes 210, 200 becomes
            // 20, and exactly 180 becomes 360.
            float ballOppositeAngle = ballAngle > 180 ? ballAngle - 180 : ballAngle + 180;
            float barReflactorAngle = barCollider.GetAngle(transform);

            Debug.Log("ReflectAngle " + ballOppositeAngle + " " + barReflactorAngle);
            ballAngle = Util.ReflectAngle(barReflactorAngle, ballOppositeAngle);
            Debug.Log("BallAngle " + ballAngle);
            ballDir = Util.DirFromAngle(ballAngle);
        }
    }
}
