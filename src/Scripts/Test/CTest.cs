/*
 * Drives a test scene. Start launches the test bar and ball with the inspector angles, and
 * TestAngle shows Util.ReflectAngle for two typed angles.
 */
using UnityEngine;
using UnityEngine.UI;

public class CTest : MonoBehaviour
{
    public InputField angle;
    public Text viewAngle;

    public InputField reflactorAngle;

    public CTestBar bar;
    public CTestBall ball;

    public float barAngle;
    public float ballStartAngle;

    private void Start()
    {
        bar.TestStart(barAngle);
        ball.TestStart(ballStartAngle);
    }
    public void TestAngle()
    {
        if (angle.text != string.Empty && reflactorAngle.text != string.Empty)
        {
            float angleValue, reflactorAngleValue;
            // Both fields must parse as floats, otherwise the shown text stays as it was; the
            // reflector angle is passed first and the incoming angle second.
            if (float.TryParse(angle.text, out angleValue) && float.TryParse(reflactorAngle.text, out reflactorAngleValue))
            {
                viewAngle.text = Util.ReflectAngle(reflactorAngleValue , angleValue).ToString();
            }
        }
    }
}
