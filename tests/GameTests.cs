using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game scene's jobs, played from the start through the lobby.
public class GameTests : GameTest
{
    static void ToGame(int stage)
    {
        ToLobby();
        Run("click StateButton(Clone)#" + stage + " ChoiceState");
        Run("frames 2");
        Assert.Equal("00Game", Engine.SceneName);
        if (CManager.instance.firstGame)
        {
            Run("click TutoPanel ViewText");
            Run("click GameManager TutoEnd");
        }
    }

    static CBall[] Balls() { return Engine.LiveObjects().Select(g => g.GetComponent<CBall>()).Where(b => b != null).ToArray(); }

    // A bar drawn by touch across the field at height y (world units; 100 screen pixels a unit).
    static void Bar(float y, float fromX = -3, float toX = 3)
    {
        Run(string.Format("touch 0 began {0} {1}", 360 + fromX * 100, 640 + y * 100));
        Run(string.Format("touch 0 moved {0} {1}", 360 + toX * 100, 640 + y * 100));
        Run(string.Format("touch 0 ended {0} {1}", 360 + toX * 100, 640 + y * 100));
    }

    static void Aim(CBall ball, float x, float y, float angle)
    {
        ball.transform.position = new Vector3(x, y, 0);
        ball.ballAngle = angle;
        ball.ballDir = Util.DirFromAngle(angle);
    }

    static string[] Sounds() { return Get<AudioSource>("GameManager").Played.ToArray(); }

    [Fact]
    public void FirstGameShowsTutorialThenServesWithCountdown()
    {
        ToLobby();
        Run("click StateButton(Clone)#0 ChoiceState");
        Run("frames 3");
        Assert.True(Shown("TutoPanel"));
        Assert.False(Shown("StartToGame"));
        Assert.Empty(Balls());
        Run("click TutoPanel ViewText");
        Assert.True(Shown("StartToGame"));
        Run("click GameManager TutoEnd");
        Assert.False(Shown("TutoPanel"));
        CBall ball = Balls().Single();
        Assert.True(Shown("StartPanel"));
        Assert.Equal("Ball_01_Normal", Get<Image>("BallImage5").sprite.name);
        Assert.Equal(6f, Commands.Find("BallStartActionRing").transform.localScale.x, 2);
        Run("frames 120");
        Assert.Equal(3f, Commands.Find("BallStartActionRing").transform.localScale.x, 1);
        Assert.Equal(2, Sounds().Count(s => s == "CountDown"));
        Assert.Equal(Vector3.zero.ToString(), ball.transform.position.ToString());
        bool towardPlayer1 = Get<Animator>("AttackArea1").GetBool("Attack");
        Run("frames 130");
        Assert.False(Shown("StartPanel"));
        Assert.Contains("GameStartSound", Sounds());
        Assert.Equal(towardPlayer1, ball.transform.position.y < -0.1f);

        Run("click GameManager MapChoice");
        Run("frames 2");
        Run("click StateButton(Clone)#0 ChoiceState");
        Run("frames 2");
        Assert.False(Shown("TutoPanel"));
        Assert.Single(Balls());
    }

    [Fact]
    public void TouchAndMouseDrawBarsWithinAreaAndGauge()
    {
        ToGame(0);
        Run("frames 245");
        Bar(-3, -1, 1);
        LineRenderer line = Get<LineRenderer>("Bar(Clone)");
        Assert.Equal("(-1.00, -3.00)", ((Vector2)line.GetPosition(0)).ToString());
        Assert.Equal("(1.00, -3.00)", ((Vector2)line.GetPosition(1)).ToString());
        Assert.InRange(CGameManager.instance.Player1BarDistance, 28f, 28.1f);
        Assert.StartsWith("28.0", TextOf("BarDistanceText1"));
        Assert.InRange(Get<Image>("BarGaugeImage1").fillAmount, 0.93f, 0.94f);
        Run("frames 30");
        Assert.InRange(CGameManager.instance.Player1BarDistance, 28.3f, 28.4f);
        Assert.True(line.startColor.a < 1);
        Run("frames 31");
        Assert.False(Shown("Bar(Clone)"));

        Run("mouse down 100 900");
        Run("mouse drag 400 500");
        Run("mouse up 400 500");
        line = Get<LineRenderer>("Bar(Clone)");
        Assert.Equal(1f, line.GetPosition(1).y, 3);

        for (int i = 0; i < 5; i++) Bar(-2, -3.5f, 3.5f);
        float gauge = CGameManager.instance.Player1BarDistance;
        Bar(-4, -3.5f, 3.5f);
        Assert.True(gauge < 7);
        Assert.InRange(CGameManager.instance.Player1BarDistance, -0.1f, 0.2f);
    }
}
