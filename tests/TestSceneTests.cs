/*
 * Runs the developer tools of the Test scene and checks them through visible texts, object
 * positions and console output.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The developer test scenes of src/Scripts/Test, from the start program's "Test" scene.
public class TestSceneTests : GameTest
{
    /// <summary>
    /// Swaps Console.Out for a StringWriter only while Run advances the given frames, then restores
    /// it, so the returned text holds just the lines written in those frames.
    /// </summary>
    static string Logged(int frames)
    {
        StringWriter log = new StringWriter();
        TextWriter output = System.Console.Out;
        System.Console.SetOut(log);
        Run("frames " + frames);
        System.Console.SetOut(output);
        return log.ToString();
    }

    [Fact]
    public void AngleCheckNeedsBothFields()
    {
        Start("Test");
        // An angle alone leaves ViewAngle empty. With reflector 30 and angle 90 it shows 150, the
        // same as Util.ReflectAngle(30, 90).
        Run("type AngleInput 90");
        Run("click Test TestAngle");
        Assert.Equal("", TextOf("ViewAngle"));
        Run("type ReflectorInput 30");
        Run("click Test TestAngle");
        Assert.Equal("150", TextOf("ViewAngle"));
    }

    [Fact]
    public void TestBallReflectsOffTestBar()
    {
        Start("Test");
        string log = Logged(150);
        Assert.Contains("ReflectAngle 240 0", log);
        Assert.Contains("BallAngle 300", log);
        Assert.Equal("Bottom", TextOf("TestBarText"));
        // Once it has bounced, the ball moves right and down over the next 10 frames.
        Vector3 at = Commands.Find("TestBall").transform.position;
        Run("frames 10");
        Vector3 now = Commands.Find("TestBall").transform.position;
        Assert.True(now.x > at.x && now.y < at.y);
    }

    [Fact]
    public void TestBarEndSendsBallBackSideways()
    {
        Start("Test");
        // Restarts the bar with 0 and the ball with 10 before logging, so the bounce off the bar
        // end is logged.
        Run("click TestBar TestStart 0");
        Run("click TestBall TestStart 10");
        Assert.Contains("BallAngle 170", Logged(150));
    }

    [Fact]
    public void BallStopsOutsideBlockLeftEdge()
    {
        Start("Test");
        Assert.Contains("-2 -1 ", Logged(100));
        Transform ball = Commands.Find("Ball_001").transform;
        // The ball stops at x 1.24 and stays there. Positions are compared as strings.
        Assert.Equal(1.24f, ball.position.x, 2);
        Vector3 at = ball.position;
        Run("frames 10");
        Assert.Equal(at.ToString(), ball.position.ToString());
    }

    [Fact]
    public void ArrowKeysPlayPooledEffects()
    {
        Start("Test");
        // LeftArrow plays a green effect turned to 90. After 90 frames it is hidden, and DownArrow
        // reuses the same instance turned to 180.
        Run("key LeftArrow");
        ParticleSystem effect = Get<ParticleSystem>("Effect(Clone)");
        Assert.Equal(90f, effect.shape.rotation.y);
        Assert.Equal(Color.green.ToString(), effect.main.startColor.color.ToString());
        Run("frames 90");
        Assert.False(Shown("Effect(Clone)"));
        Run("key DownArrow");
        Assert.Same(effect, Get<ParticleSystem>("Effect(Clone)"));
        Assert.Equal(180f, effect.shape.rotation.y);
    }
}
