/*
 * Drives the lobby end to end through the GameTest helpers. ToLobby or Start boots the scenes, Run
 * sends click, type, key and frames commands, and Get, TextOf and Shown read components, texts and
 * visibility back. The first test fixes the starting state that the later asserts rely on: three
 * coins, three stages, stage 0 open and stage 1 locked. Files must be written before ToLobby.
 * Engine.Reset followed by a new start checks what was kept on disk.
 */
using System.IO;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The start and the lobby, run through the start program's scenes.
public class LobbyTests : GameTest
{
    [Fact]
    public void StartLoadsFilesAndReachesLobbyThroughLoader()
    {
        ToLobby();
        // These values are read from CManager.instance after the start and loader scenes have run,
        // so they are what was loaded at start.
        Assert.Equal(3, CManager.instance.saveData.GetCoin());
        Assert.Equal(3, CManager.instance.GetTotalBlockListData().TotalStateNum());
        Assert.True(CManager.instance.MapOpenSaveData()[0]);
        Assert.False(CManager.instance.MapOpenSaveData()[1]);
    }

    [Fact]
    public void LobbyListsStagesWithPreviewsLocksTextsAndPaging()
    {
        Directory.CreateDirectory("Assets/Resources/StateScreenShot");
        // The screenshot is copied in before ToLobby so the lobby can find it. Only State2.png
        // exists, so preview 2 gets a sprite named State2 and preview 1 stays null.
        File.Copy("Assets/Resources/UI/None.png", "Assets/Resources/StateScreenShot/State2.png");
        ToLobby();
        // Counts are wrapped in colour tags. Here 3 coins show green, and 0 play points of the 1
        // needed show red.
        Assert.Equal("<color='#00FF37FF'>3</color>", TextOf("CoinText"));
        Assert.Equal("<color='#FF0000FF'>0</color>/1", TextOf("PlayPointText"));
        Assert.False(Get<Animator>("StateButton(Clone)#0").GetBool("Lock"));
        Assert.True(Get<Animator>("StateButton(Clone)#3").GetBool("Lock"));
        Assert.Null(Get<Image>("Preview#1").sprite);
        Assert.Equal("State2", Get<Image>("Preview#2").sprite.name);

        // At the first page there is no down arrow. Each UpButton click plays PageSound on the
        // LobbyManager's AudioSource, and after three clicks the content sits at x -2160 with the
        // up arrow hidden.
        Assert.False(Shown("DownArrow"));
        Run("click StateScrollView UpButton");
        Assert.True(Shown("DownArrow"));
        Assert.Equal(new[] { "PageSound" }, Get<AudioSource>("LobbyManager").Played);
        Run("click StateScrollView UpButton");
        Run("click StateScrollView UpButton");
        Assert.False(Shown("UpArrow"));
        Assert.Equal(-2160f, Get<RectTransform>("Content").localPosition.x);
        Run("click StateScrollView DownButton");
        Assert.True(Shown("UpArrow"));
    }

    [Fact]
    public void PagingStopsAtLastButtonWhenStageNumbersHaveGaps()
    {
        Start("Editor");
        // Renumbers stage button 2 to stage 5 and saves it, which leaves a gap in the stage
        // numbers. Engine.Reset comes before ToLobby so the lobby is rebuilt from the saved data.
        Run("click StateButton(Clone)#2 StateChange");
        Run("click EditorManager StateNumModity");
        Run("type StateNumInput 5");
        Run("click EditorManager SaveStateData");
        Engine.Reset();
        ToLobby();
        // One click more than the last page needs still stops at -2160, so paging is bounded by
        // the last button and not by the highest stage number.
        for (int i = 0; i < 4; i++) Run("click StateScrollView UpButton");
        Assert.False(Shown("UpArrow"));
        Assert.Equal(-2160f, Get<RectTransform>("Content").localPosition.x);
    }

    [Fact]
    public void ChoosingStageSpendsCoinElseOpensAdPopUp()
    {
        // A folder named saves in the working folder is not the save folder.
        Directory.CreateDirectory("saves");
        ToLobby();
        // Choosing a stage while coins remain passes through 03Loading, which needs two frames to
        // reach 00Game. The spent coin is already in the file, since Load reads 2.
        Run("click StateButton(Clone)#2 ChoiceState");
        Assert.Equal("03Loading", Engine.SceneName);
        Run("frames 2");
        Assert.Equal("00Game", Engine.SceneName);
        Assert.Equal(2, CManager.instance.MapData().GetStateNum());
        Assert.Equal(2, CDataControl.Load().GetCoin());

        // Two more CoinUse calls take the coins from 2 to 0, so the next choice can't pay, stays
        // in 01Lobby and shows AdPopUp.
        CManager.instance.CoinUse();
        CManager.instance.CoinUse();
        Run("click GameManager MapChoice");
        Run("frames 2");
        Run("click StateButton(Clone)#1 ChoiceState");
        Assert.Equal("01Lobby", Engine.SceneName);
        Assert.True(Shown("AdPopUp"));
    }

    [Fact]
    public void RewardAdsTakeTurnsAndCoinsAreSaved()
    {
        ToLobby();
        Run("click LobbyManager ShowAd");
        // The reward is 3 or 6 coins, found by subtracting the starting 3. DoubleCoin is set on
        // the panel animator exactly when it is 6.
        int first = CManager.instance.saveData.GetCoin() - 3;
        Assert.Contains(first, new[] { 3, 6 });
        Assert.True(Shown("GetCoinPopUp"));
        Assert.Equal("+" + first, TextOf("GetCoinText"));
        Assert.Equal(first == 6, Get<Animator>("AdCompletePanel").GetBool("DoubleCoin"));
        Run("click LobbyManager AdCompleteClose");
        Assert.Equal("<color='#00FF37FF'>" + (3 + first) + "</color>", TextOf("CoinText"));

        // Console output is captured around three more ad requests, and NoFill is set on both ad
        // services after the first of them.
        StringWriter log = new StringWriter();
        TextWriter output = System.Console.Out;
        System.Console.SetOut(log);
        Run("click LobbyManager ShowAd");
        Advertisement.NoFill = MobileAds.NoFill = true;
        Run("click LobbyManager ShowAd");
        Run("click LobbyManager ShowAd");
        System.Console.SetOut(output);
        Assert.Equal(2, Regex.Matches(log.ToString(), "AdMob: rewarded video").Count);
        Assert.DoesNotContain("Unity Ads", log.ToString());
        int coins = CManager.instance.saveData.GetCoin();
        // Coins gained lie between 9 and 18, which is three rewards of 3 to 6 each.
        Assert.InRange(coins, 3 + 9, 3 + 18);

        // A reset and fresh Start must show the same count, so the rewards reached the save file.
        Engine.Reset();
        Start();
        Assert.Equal(coins, CManager.instance.saveData.GetCoin());
    }

    [Fact]
    public void PlayPointsUnlockNextStage()
    {
        ToLobby();
        Assert.False(Shown("OpenButton"));
        // One play point meets the 1 needed. LobbySceneMove and two frames rebuild the lobby, so
        // the text turns green and each of the three locked buttons shows OpenButton.
        CManager.instance.PlayPointUp(Player.Player1);
        Run("click Manager LobbySceneMove");
        Run("frames 2");
        Assert.Equal("<color='#00FF37FF'>1</color>/1", TextOf("PlayPointText"));
        Assert.Equal(3, Regex.Matches(Commands.Show(), "OpenButton").Count);
        Assert.Equal(3, Regex.Matches(Commands.Show(), @"\bLock#").Count);
        // Opening stage 1 saves its flag, raises the target to 3, turns the text red and hides
        // OpenButton.
        Run("click StateButton(Clone)#1 OpenState");
        Assert.True(CDataControl.Load().GetMapOpenData()[1]);
        Assert.Equal("<color='#FF0000FF'>1</color>/3", TextOf("PlayPointText"));
        Assert.False(Shown("OpenButton"));
        Assert.Contains("UnLock!", string.Join(" ", Get<Animator>("StateButton(Clone)#1").Parameters()));
        // The UnLock! animation runs first. Only after 60 frames is Lock cleared, leaving two
        // locked buttons.
        Run("frames 60");
        Assert.False(Get<Animator>("StateButton(Clone)#1").GetBool("Lock"));
        Assert.Equal(2, Regex.Matches(Commands.Show(), @"\bLock#").Count);
    }

    [Fact]
    public void BackKeyClosesPopUpsAndQuits()
    {
        ToLobby();
        Run("key Escape");
        Assert.True(Shown("QuitPopUp"));
        Run("key Escape");
        Assert.False(Shown("QuitPopUp"));

        // Three CoinUse calls take the coins from 3 to 0, so ChoiceState opens AdPopUp, which
        // Escape then closes.
        CManager.instance.CoinUse(); CManager.instance.CoinUse(); CManager.instance.CoinUse();
        Run("click StateButton(Clone)#1 ChoiceState");
        Run("key Escape");
        Assert.False(Shown("AdPopUp"));
        Run("click LobbyManager ShowAd");
        Run("key Escape");
        Assert.False(Shown("GetCoinPopUp"));
        // Closing GetCoinPopUp with Escape still keeps the reward, so coins are not back to a red
        // 0.
        Assert.NotEqual("<color='#FF0000FF'>0</color>", TextOf("CoinText"));

        // Escape reopens QuitPopUp each time. No closes it, and Yes requests quit.
        Run("key Escape");
        Run("click LobbyManager No");
        Assert.False(Shown("QuitPopUp"));
        Run("key Escape");
        Run("click LobbyManager Yes");
        Assert.True(Engine.QuitRequested);
    }
}
