/*
 * Plays the game scene reached from the start scene through the lobby, driving it with touch,
 * mouse, key and click commands and moving balls by hand to set up exact collisions. ToGame picks
 * a lobby stage button and dismisses the tutorial on the first game; the 245-frame waits let the
 * serve countdown finish before a test acts. Bar turns world coordinates into screen pixels around
 * (360, 640), Aim and Place set a ball's position, angle and direction together, and Column and
 * Standing address the stage-one block grid. Sounds reads what the GameManager's AudioSource has
 * played, so sound checks count clips.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game scene, played from the start through the lobby.
public class GameTests : GameTest
{
    /// <summary>
    /// stage is the clone index of the lobby's stage button; the tutorial appears only while
    /// CManager.instance.firstGame is set, so it is dismissed only then.
    /// </summary>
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

    /// <summary>
    /// Every live CBall, in live-object order.
    /// </summary>
    static CBall[] Balls() { return Engine.LiveObjects().Select(g => g.GetComponent<CBall>()).Where(b => b != null).ToArray(); }

    // A bar drawn by touch across the field at height y (world units; 100 screen pixels a unit).
    static void Bar(float y, float fromX = -3, float toX = 3)
    {
        // Worked example: Bar(-3, -1, 1) touches from (260, 340) to (460, 340), and the drawn line
        // runs from (-1, -3) to (1, -3).
        Run(string.Format("touch 0 began {0} {1}", 360 + fromX * 100, 640 + y * 100));
        Run(string.Format("touch 0 moved {0} {1}", 360 + toX * 100, 640 + y * 100));
        Run(string.Format("touch 0 ended {0} {1}", 360 + toX * 100, 640 + y * 100));
    }

    // Sends the ball from (x, y) at angle, after a touch of the left wall that clears its last contact.
    static void Aim(CBall ball, float x, float y, float angle)
    {
        Place(ball, -3.3f, -0.3f, 180);
        Run("frames 3");
        Place(ball, x, y, angle);
    }

    static void Place(CBall ball, float x, float y, float angle)
    {
        // Angle and direction are written together from Util.DirFromAngle so the two never
        // disagree.
        ball.transform.position = new Vector3(x, y, 0);
        ball.ballAngle = angle;
        ball.ballDir = Util.DirFromAngle(angle);
    }

    static string[] Sounds() { return Get<AudioSource>("GameManager").Played.ToArray(); }

    [Fact]
    public void FirstGameShowsTutorialThenServesWithCountdown()
    {
        ToLobby();
        // On the first game the tutorial shows and no ball exists until TutoEnd; ViewText brings
        // up StartToGame.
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
        Assert.Equal(6f, Commands.Find("BallStartActionRing").transform.localScale.x, 1);
        // After 120 frames the start ring has shrunk from scale 6 to 3, two countdown sounds have
        // played, both counters read 1 and the ball still sits at the origin.
        Run("frames 120");
        Assert.Equal(3f, Commands.Find("BallStartActionRing").transform.localScale.x, 1);
        Assert.Equal(2, Sounds().Count(s => s == "CountDown"));
        Assert.Equal("1", TextOf("StartNumber1"));
        Assert.Equal("1", TextOf("StartNumber2"));
        Assert.Equal(Vector3.zero.ToString(), ball.transform.position.ToString());
        // The AttackArea1 flag tells which way the serve goes: once the start panel closes, the
        // ball is below y -0.1 exactly when the flag was set.
        bool towardPlayer1 = Get<Animator>("AttackArea1").GetBool("Attack");
        Run("frames 130");
        Assert.False(Shown("StartPanel"));
        Assert.Contains("GameStartSound", Sounds());
        Assert.Equal(towardPlayer1, ball.transform.position.y < -0.1f);

        // Choosing a stage again from the map choice shows no tutorial and serves exactly one
        // ball.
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
        // A 2-unit bar at y -3 leaves player 1 about 28 of gauge, shown in the distance text and
        // as a fill of 0.93 to 0.94.
        Bar(-3, -1, 1);
        LineRenderer line = Get<LineRenderer>("Bar(Clone)");
        Assert.Equal("(-1.00, -3.00)", ((Vector2)line.GetPosition(0)).ToString());
        Assert.Equal("(1.00, -3.00)", ((Vector2)line.GetPosition(1)).ToString());
        Assert.InRange(CGameManager.instance.Player1BarDistance, 28f, 28.1f);
        Assert.StartsWith("28.0", TextOf("BarDistanceText1"));
        Assert.InRange(Get<Image>("BarGaugeImage1").fillAmount, 0.93f, 0.94f);
        // Player 2 draws at y 3; 27 frames later both gauges have refilled, the first bar is
        // fading, and 34 frames more remove it.
        Bar(3, -1, 1);
        Run("frames 27");
        // Both gauges refill at 1.1 a second.
        Assert.InRange(CGameManager.instance.Player1BarDistance, 28.5f, 28.6f);
        Assert.InRange(CGameManager.instance.Player2BarDistance, 28.45f, 28.55f);
        Assert.True(line.startColor.a < 1);
        Run("frames 34");
        Assert.False(Shown("Bar(Clone)"));

        // The mouse bar from (100, 900) is dragged to screen y 500, world -1.4, yet its end is
        // held at y 1.
        Run("mouse down 100 900");
        Run("mouse drag 400 500");
        Run("mouse up 400 500");
        line = Get<LineRenderer>("Bar(Clone)");
        Assert.Equal(1f, line.GetPosition(1).y, 3);

        // Five bars spanning x -3.5 to 3.5 leave less than 7 of gauge; the sixth then takes what
        // remains, leaving about 0.
        for (int i = 0; i < 5; i++) Bar(-2, -3.5f, 3.5f);
        float gauge = CGameManager.instance.Player1BarDistance;
        Bar(-4, -3.5f, 3.5f);
        Assert.True(gauge < 7);
        Assert.InRange(CGameManager.instance.Player1BarDistance, -0.1f, 0.2f);
    }

    [Fact]
    public void RallyBouncesOffBarsAndWallsLevelsUpAndScores()
    {
        ToGame(0);
        Run("frames 245");
        CBall ball = Balls().Single();
        // Within 1500 steps, a bar is drawn at y -3.2 when the ball nears it heading down, or at y
        // 3.2 heading up, until the ball's score is 2; otherwise one frame runs.
        for (int i = 0; i < 1500 && ball.GetScore() < 2; i++)
        {
            float y = ball.transform.position.y;
            bool noBar = !Shown("Bar(Clone)");
            if (noBar && ball.ballDir.y < 0 && y < -2.2f && y > -2.6f) Bar(-3.2f);
            else if (noBar && ball.ballDir.y > 0 && y > 2.2f && y < 2.6f) Bar(3.2f);
            else Run("frames 1");
        }
        // At score 2 the ball is blue with speed 5, the level-up sound has played, and six bar
        // sounds in all.
        Assert.Equal(2, ball.GetScore());
        Assert.Equal(BallType.Ball_02_Blue, ball.ballType);
        Assert.Equal("Ball_02_Blue", ball.ballSprite.sprite.name);
        Assert.Equal(5f, ball.speed);
        Assert.Contains("BallLevelUpSound", Sounds());
        Assert.Equal(6, Sounds().Count(s => s == "BarSound"));

        // Aimed from (3, 0) at 20 degrees, the ball turns back from the right side within 12
        // frames; with no bars it is then lost.
        Aim(ball, 3, 0, 20);
        Run("frames 12");
        Assert.True(ball.ballDir.x < 0);
        bool up = ball.ballDir.y > 0;
        Run("frames 300");
        // A ball going up scores its 2 for player 1, going down for player 2; then come one
        // vibration, the start panel, the DarkBall icon and a next serve at 270 or 90.
        Assert.Equal(up ? "2" : "0", TextOf("PlayerScoreText1"));
        Assert.Equal(up ? "0" : "2", TextOf("PlayerScoreText2"));
        Assert.Contains("BlockOut", Sounds());
        Assert.Equal(1, Handheld.Vibrations);
        Assert.True(Shown("StartPanel"));
        Assert.Equal("DarkBall", Get<Image>("BallImage5").sprite.name);
        Assert.Equal(up ? 270f : 90f, Balls().Single().ballAngle);
    }

    [Fact]
    public void FiveBallsThenLastBallOnTieThenEndPanel()
    {
        ToGame(0);
        // With no bars drawn every ball is lost, within 1500 frames; when ballCount reaches 0 both
        // scores are equal.
        for (int i = 0; i < 1500 && CGameManager.instance.ballCount > 0; i++) Run("frames 1");
        Assert.Equal(TextOf("PlayerScoreText1"), TextOf("PlayerScoreText2"));
        // One point is awarded by hand, to Player1 when the ball's angle is above 180 and to
        // Player2 otherwise; the last-ball banner then replaces the ball counter.
        CGameManager.instance.ScoreUiSetting(Balls().Single().ballAngle > 180 ? Player.Player1 : Player.Player2, 1);
        for (int i = 0; i < 400 && !Shown("LastBall"); i++) Run("frames 1");
        Assert.True(Shown("LastBall"));
        Assert.False(Shown("Balls"));

        // Console output is captured while waiting for the end panel so the logged interstitial ad
        // can be checked.
        StringWriter log = new StringWriter();
        TextWriter output = System.Console.Out;
        System.Console.SetOut(log);
        for (int i = 0; i < 400 && !Shown("EndPanel"); i++) Run("frames 1");
        System.Console.SetOut(output);
        Assert.Contains("AdMob: interstitial", log.ToString());
        // Blue is player 2's score: the end labels and the saved 2P win count follow the
        // comparison, and one play point is saved.
        bool blueWins = int.Parse(TextOf("PlayerScoreText2")) > int.Parse(TextOf("PlayerScoreText1"));
        Assert.Equal(blueWins ? "Win" : "Lose", TextOf("EndTextBlue"));
        Assert.Equal(blueWins ? "Lose" : "Win", TextOf("EndTextRed"));
        SaveData save = CDataControl.Load();
        Assert.Equal(1, save.GetPlayPoint());
        Assert.Equal(blueWins ? 1 : 0, save.GetPlayer2PWin());
        Assert.True(Shown("NewMapOpen"));

        // The lobby button on the end panel goes straight to 01Lobby.
        Run("click EndPanel Lobby");
        Assert.Equal("01Lobby", Engine.SceneName);
    }

    [Fact]
    public void EscapePausesResumesRestartsAndLeaves()
    {
        ToGame(1);
        Run("frames 245");
        CBall ball = Balls().Single();
        // A bar is drawn and Escape pauses: 90 frames move nothing and the bar stays; after
        // resuming, 70 frames move the ball and the bar is gone.
        Bar(-4);
        Run("key Escape");
        Assert.True(Shown("PausePopUp"));
        Vector3 at = ball.transform.position;
        Run("frames 90");
        Assert.Equal(at.ToString(), ball.transform.position.ToString());
        Assert.True(Shown("Bar(Clone)"));
        Run("click GameManager ResumeButton");
        Assert.False(Shown("PausePopUp"));
        Run("frames 70");
        Assert.NotEqual(at.ToString(), ball.transform.position.ToString());
        Assert.False(Shown("Bar(Clone)"));

        // Breaking block #2 hides its child; after a score of 3, ReStart shows the block again,
        // zeroes the score, puts the ball at the origin and sets ballCount to 4.
        Aim(ball, -3.2f, 0.2f, 90);
        Run("frames 12");
        Assert.False(Commands.Find("Block_01_Normal(Clone)#2").transform.GetChild(0).gameObject.activeSelf);
        CGameManager.instance.ScoreUiSetting(Player.Player1, 3);
        Run("click GameManager ReStart");
        Assert.True(Commands.Find("Block_01_Normal(Clone)#2").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("0", TextOf("PlayerScoreText1"));
        Assert.Equal(Vector3.zero.ToString(), Balls().Single().transform.position.ToString());
        Assert.Equal(4, CGameManager.instance.ballCount);

        // Leaving for the lobby passes through 03Loading and reaches 01Lobby after two frames.
        Run("click GameManager Lobby");
        Assert.Equal("03Loading", Engine.SceneName);
        Run("frames 2");
        Assert.Equal("01Lobby", Engine.SceneName);
    }

    /// <summary>
    /// Columns are 0.64 apart from x -3.2: column 3 is at -1.28, column 10 at 3.2.
    /// </summary>
    static float Column(int c) { return -3.2f + 0.64f * c; }
    static bool Standing(float x, float y)
    {
        // Takes the first CBlock within 0.1 of the point; First throws if no block is there.
        CBlock block = Engine.LiveObjects().Select(g => g.GetComponent<CBlock>()).First(b => b != null && Vector3.Distance(b.transform.position, new Vector3(x, y)) < 0.1f);
        // A block counts as standing while its viewObject is active.
        return block.viewObject.activeSelf;
    }

    [Fact]
    public void TheTenBlockKindsOfStageOne()
    {
        ToGame(1);
        Run("frames 245");
        CBall ball = Balls().Single();
        // Coins and indestructible sounds are read first so later checks are relative to them.
        int coins = CGameManager.instance.Coin;
        int blocked = Sounds().Count(s => s == "BlockIndestructibleSound");

        // A column: up into row 11 (y 1.28), then back down onto row 7 (y -1.28).
        Aim(ball, Column(3), 0.3f, 90);
        Run("frames 12");
        // Column 3: both blocks break, and the ball turns back each time.
        Assert.False(Standing(Column(3), 1.28f));
        Assert.True(ball.ballDir.y < 0);
        Run("frames 26");
        Assert.False(Standing(Column(3), -1.28f));
        Assert.True(ball.ballDir.y > 0);

        Aim(ball, Column(4), 0.3f, 90);
        Run("frames 12");
        // Column 4: both blocks survive a hit, and the first number block's alpha drops to 0.8.
        Assert.True(Standing(Column(4), 1.28f));
        Run("frames 26");
        Assert.True(Standing(Column(4), -1.28f));
        SpriteRenderer number = Commands.Find("Block_02_Number(Clone)#0").GetComponentInChildren<SpriteRenderer>();
        Assert.Equal(0.8f, number.color.a, 3);

        Aim(ball, Column(7), 0.3f, 90);
        Run("frames 12");
        // Column 7: the top block breaks and adds 5 coins; the bottom block stands, and the
        // indestructible sound has played twice more.
        Assert.False(Standing(Column(7), 1.28f));
        Assert.Equal((coins + 5).ToString(), TextOf("CoinText"));
        Run("frames 26");
        Assert.True(Standing(Column(7), -1.28f));
        Assert.Equal(blocked + 2, Sounds().Count(s => s == "BlockIndestructibleSound"));

        int score = int.Parse(TextOf("PlayerScoreText1")) + int.Parse(TextOf("PlayerScoreText2"));
        Aim(ball, Column(8), 0.3f, 90);
        Run("frames 12");
        // Column 8: the hit lights Star1 white, leaves Star2 black and adds one point to the
        // summed scores.
        Assert.Equal(Color.white.ToString(), Get<Image>("Star1").color.ToString());
        Assert.Equal(Color.black.ToString(), Get<Image>("Star2").color.ToString());
        Assert.Equal(score + 1, int.Parse(TextOf("PlayerScoreText1")) + int.Parse(TextOf("PlayerScoreText2")));
        Run("frames 26");
        Assert.True(Standing(Column(8), -1.28f));

        StringWriter log = new StringWriter();
        TextWriter output = System.Console.Out;
        System.Console.SetOut(log);
        // Column 10: the block breaks and the expected line is written to the console.
        Aim(ball, Column(10), 0.3f, 90);
        Run("frames 12");
        System.Console.SetOut(output);
        Assert.Contains("랜덤 아이템 생성", log.ToString());
        Assert.False(Standing(Column(10), 1.28f));

        Aim(ball, Column(6), 0.3f, 90);
        Run("frames 12");
        // Column 6: both blocks survive an ordinary ball.
        Assert.True(Standing(Column(6), 1.28f));
        Run("frames 26");
        Assert.True(Standing(Column(6), -1.28f));

        // From y -2.3, column 0's lower block breaks and a blue ball appears; its hit breaks
        // column 4's top block, which stood after the earlier hit.
        Aim(ball, Column(0), -2.3f, 90);
        Run("frames 12");
        Assert.False(Standing(Column(0), -1.28f));
        CBall blue = Balls().Single(b => b != ball);
        Assert.Equal(BallType.Ball_02_Blue, blue.ballType);
        Assert.Contains("BallCreateSound", Sounds());
        Aim(blue, Column(4), 0.3f, 90);
        Run("frames 12");
        Assert.False(Standing(Column(4), 1.28f));

        // Column 1 makes a red ball, whose hit breaks column 6's top block, which the ordinary
        // ball left standing.
        Aim(ball, Column(1), -2.3f, 90);
        Run("frames 12");
        CBall red = Balls().Single(b => b.ballType == BallType.Ball_03_Red);
        Aim(red, Column(6), 0.3f, 90);
        Run("frames 10");
        Assert.False(Standing(Column(6), 1.28f));
    }

    [Fact]
    public void TwoBallStageServesBothBalls()
    {
        ToGame(2);
        CBall[] balls = Balls();
        // Stage 2 starts with two balls and 3 left; after 250 frames one is above y 2.1 and the
        // other below -2.1.
        Assert.Equal(2, balls.Length);
        Assert.Equal(3, CGameManager.instance.ballCount);
        Run("frames 250");
        Assert.Contains(balls, b => b.transform.position.y > 2.1f);
        Assert.Contains(balls, b => b.transform.position.y < -2.1f);
    }
}
