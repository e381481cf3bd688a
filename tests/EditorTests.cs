/*
 * Runs the map editor scene on the temporary copy of the stage files and checks it end to end: the
 * block palette and its number inputs, painting cells by drag, creating, saving, switching and
 * deleting stages, test play, screenshots and the option tables. Each test loads the "Editor"
 * scene through GameTest.Start, acts through Run commands or direct field writes, and reads
 * results back from widgets, live components or the stage data that Saved reloads. Cells are found
 * by clone index, so the tests depend on the grid being built row by row.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The map editor, from the editor scene, on the copy of the stage file.
public class EditorTests : GameTest
{
    /// <summary>
    /// Cells count row by row, 11 to a row: Cell(9, 1) is clone #20, the cell the stage test drops
    /// onto and later reads back as GetDetailMap(9, 1).
    /// </summary>
    static CEditorBlock Cell(int x, int y) { return Get<CEditorBlock>("Cell(Clone)#" + (y * 11 + x)); }
    /// <summary>
    /// Calls EditorStateLoad anew on each use, so an assertion sees the stage list as of the last
    /// SaveStateData and not an object held from before.
    /// </summary>
    static TotalBlockListData Saved() { return CStateDataControl.EditorStateLoad(); }

    [Fact]
    public void PaletteListsKindsAndKeepsNumbersInRange()
    {
        Start("Editor");
        // Collects the palette entries in the order Engine.LiveObjects lists them; the indices
        // below rely on that order, and 13 entries are expected.
        CEditorBlockInfo[] palette = Engine.LiveObjects().Select(g => g.GetComponent<CEditorBlockInfo>()).Where(b => b != null).ToArray();
        Assert.Equal(13, palette.Length);
        Assert.Equal("Code : 100", palette[0].codeNum.text);
        Assert.Equal("Block_07_Coin_Editor", palette[6].blockImg.sprite.name);
        Assert.Equal("Block_09_Ball_Ball_04_Yellow", palette[11].blockImg.sprite.name);
        Assert.Equal("Code : 903", palette[11].codeNum.text);
        Assert.Equal("Code : 1000", palette[12].codeNum.text);

        // NumberInput#0 belongs to palette entry 1: typing 150 is held to 99, and the code becomes
        // 299, the kind's 200 plus 99.
        Run("type NumberInput#0 150");
        Assert.Equal("Code : 299", palette[1].codeNum.text);
        Assert.Equal("99", palette[1].numberInput.text);
        // An empty entry changes nothing: the code stays 299.
        Run("type NumberInput#0");
        Assert.Equal("Code : 299", palette[1].codeNum.text);
        // NumberInput#1 belongs to palette entry 6; 0 is raised to 1, giving code 701.
        Run("type NumberInput#1 0");
        Assert.Equal("Code : 701", palette[6].codeNum.text);
        Assert.Equal("1", palette[6].numberInput.text);
    }

    [Fact]
    public void PaintingDropsDragsWithControlClearsAndMoves()
    {
        Start("Editor");
        // Begin on palette entry 2 starts a drag and shows the drag image; Drop on cell 0 writes
        // type 300 with its sprite and ends the drag.
        Run("click BlockType(Clone)#2 Begin");
        Assert.True(Get<Image>("DragImg").enabled);
        Run("click Cell(Clone)#0 Drop");
        Assert.Equal(300, Cell(0, 0).GetBlockData().GetBlockTypeIndex());
        Assert.Equal("Block_03_Indestructible", Cell(0, 0).img.sprite.name);
        Assert.False(CEditorManager.instance.draging);

        // Without Control, hovering only previews: the star sprite shows on enter and the cell
        // returns to None on exit.
        Run("click BlockType(Clone)#7 Begin");
        Run("click Cell(Clone)#1 PointEnter");
        Assert.Equal("Block_08_Star", Cell(1, 0).img.sprite.name);
        Run("click Cell(Clone)#1 PointExit");
        Assert.Equal("None", Cell(1, 0).img.sprite.name);
        // With LeftControl held, each entered cell is painted and keeps its block after exit;
        // releasing the mouse then ends the drag with no drop.
        Run("key LeftControl down");
        Run("click Cell(Clone)#2 PointEnter");
        Run("click Cell(Clone)#3 PointEnter");
        Run("click Cell(Clone)#3 PointExit");
        Run("key LeftControl up");
        Run("mouse up 100 100");
        Assert.False(CEditorManager.instance.draging);
        Assert.Equal(800, Cell(2, 0).GetBlockData().GetBlockTypeIndex());
        Assert.Equal("Block_08_Star", Cell(3, 0).img.sprite.name);

        // Down on a filled cell drags its block, so dropping on cell 4 copies type 300; Click on a
        // cell clears it to type 0 and hides its number label.
        Run("click Cell(Clone)#0 Down");
        Run("click Cell(Clone)#4 Drop");
        Assert.Equal(300, Cell(4, 0).GetBlockData().GetBlockTypeIndex());
        Run("click Cell(Clone)#0 Click");
        Assert.Equal(0, Cell(0, 0).GetBlockData().GetBlockTypeIndex());
        Assert.False(Cell(0, 0).number.enabled);
    }

    [Fact]
    public void StagesAreCreatedNumberedSavedSwitchedAndDeleted()
    {
        Start("Editor");
        // Creating a stage shows the number field the new stage must be saved under.
        Run("click EditorManager CreateStateMap");
        Assert.True(Shown("StateNumInput"));
        // Palette entry 1 dropped on cell 20, that is (9, 1), is saved as type 201.
        Run("click BlockType(Clone)#1 Begin");
        Run("click Cell(Clone)#20 Drop");
        // The start-ball toggles act as a pair: turning 2 on turns 1 off and the stage saves start
        // ball type 1; later, turning 2 off turns 1 on and the save stores 0.
        Run("toggle StartBallType2 on");
        Assert.False(Get<Toggle>("StartBallType1").isOn);
        // Each of these numbers is refused, and the stage file must stay byte for byte as it was.
        byte[] before = File.ReadAllBytes("Assets/Resources/FileData/StateData/StateData.bytes");
        foreach (string number in new[] { "", "0", "2" })
        {
            Run("type StateNumInput " + number);
            Run("click EditorManager SaveStateData");
            Assert.Equal(before, File.ReadAllBytes("Assets/Resources/FileData/StateData/StateData.bytes"));
        }
        // Number 7 is accepted: stage 7 is stored, the header shows 7 and the fourth stage
        // button's label reads 7.
        Run("type StateNumInput 7");
        Run("click EditorManager SaveStateData");
        StateData saved = Saved().GetStageData(7);
        Assert.Equal(201, saved.GetDetailMap(9, 1).GetBlockTypeIndex());
        Assert.Equal(1, saved.GetStartBallType());
        Assert.Equal("7", TextOf("StateViewText"));
        Assert.Equal("7", TextOf("StateNumberText#3"));

        // Switching to the second stage button loads stage 2 into the grid and the toggles, with
        // type 101 at column 0, row 12.
        Run("click StateButton(Clone)#1 StateChange");
        Assert.Equal("2", TextOf("StateViewText"));
        Assert.Equal(101, Cell(0, 12).GetBlockData().GetBlockTypeIndex());
        Assert.True(Get<Toggle>("StartBallType2").isOn);
        Run("toggle StartBallType2 off");
        Assert.True(Get<Toggle>("StartBallType1").isOn);
        Run("click EditorManager SaveStateData");
        Assert.Equal(0, Saved().GetStageData(2).GetStartBallType());

        // Deleting moves the view to stage 1 and leaves three stage buttons; the save that follows
        // stores the list without stage 2.
        Run("click EditorManager DeleteStateMap");
        Assert.Equal("1", TextOf("StateViewText"));
        Assert.Equal(3, Engine.LiveObjects().Count(g => g.GetComponent<CEditorStateButton>() != null));
        Run("click EditorManager SaveStateData");
        Assert.Null(Saved().GetStageData(2));
    }

    [Fact]
    public void SavedStageSwitchedToAfterNewStageIsSaved()
    {
        Start("Editor");
        // A new, unsaved stage is created and left at once for stage 2; the following save must
        // put the drop into stage 2.
        Run("click EditorManager CreateStateMap");
        Run("click StateButton(Clone)#1 StateChange");
        Run("click BlockType(Clone)#2 Begin");
        Run("click Cell(Clone)#0 Drop");
        Run("click EditorManager SaveStateData");
        Assert.Equal(300, Saved().GetStageData(2).GetDetailMap(0, 0).GetBlockTypeIndex());
    }

    [Fact]
    public void BackToEditorEndsTestPlaySoNextPlayServes()
    {
        Start("Editor");
        // Play mode, a serve, then back to the editor: the bottom-wall toggle must be usable
        // again, and a second round of play must still serve a ball within 245 frames.
        Run("click EditorManager ModeChangeButton");
        Run("click EditorManager GamePlay");
        Run("frames 245");
        Run("click EditorManager ModeChangeButton");
        Assert.True(Get<Toggle>("BottonColliderToggle").interactable);
        Run("click EditorManager ModeChangeButton");
        Run("click EditorManager GamePlay");
        Run("frames 245");
        Assert.True(Shown("Ball(Clone)"));
    }

    [Fact]
    public void TestPlayRunsWithBottomWallAndReusedNumberBlocks()
    {
        Start("Editor");
        // The bottom wall is switched on before play mode; play mode lists 22 CBlock objects, and
        // starting play shows FenceBottom and disables the play button.
        Run("toggle BottonColliderToggle on");
        Run("click EditorManager ModeChangeButton");
        Assert.Equal("플레이 모드", TextOf("ModeText"));
        Assert.Equal(22, Engine.LiveObjects().Count(g => g.GetComponent<CBlock>() != null));
        Run("click EditorManager GamePlay");
        Assert.True(Shown("FenceBottom"));
        Assert.False(Get<Button>("PlayButton").interactable);
        Run("frames 245");
        CBall ball = Engine.LiveObjects().Select(g => g.GetComponent<CBall>()).Single(b => b != null);

        // Placed at (-0.64, -2.3) heading 90, the ball reaches the first number block within 12
        // frames, dropping its sprite alpha from 1 to 0.8.
        SpriteRenderer number = Commands.Find("Block_02_Number(Clone)#0").GetComponentInChildren<SpriteRenderer>();
        ball.transform.position = new Vector3(-0.64f, -2.3f, 0);
        ball.ballAngle = 90;
        ball.ballDir = Util.DirFromAngle(90);
        Run("frames 12");
        Assert.Equal(0.8f, number.color.a, 3);

        // Headed 260 near y -5.5, the ball meets the bottom fence and comes back with a positive y
        // direction.
        ball.transform.position = new Vector3(2, -5.5f, 0);
        ball.ballAngle = 260;
        ball.ballDir = Util.DirFromAngle(260);
        Run("frames 20");
        Assert.True(ball.ballDir.y > 0);

        // A mouse drag from (260, 340) to (460, 340) draws a bar; pausing enables the play button
        // again, and reset enables the bottom-wall toggle.
        Run("mouse down 260 340");
        Run("mouse drag 460 340");
        Run("mouse up 460 340");
        Assert.True(Shown("Bar(Clone)"));
        Run("click EditorManager GamePuase");
        Assert.True(Get<Button>("PlayButton").interactable);
        Run("click EditorManager GameReset");
        Assert.True(Get<Toggle>("BottonColliderToggle").interactable);

        // Leaving and re-entering play mode gives a new number block, so the renderer is fetched
        // again and has alpha 1; the new play's ball, taken as the last live CBall, marks it at
        // 0.8 again.
        Run("click EditorManager ModeChangeButton");
        Run("click EditorManager ModeChangeButton");
        number = Commands.Find("Block_02_Number(Clone)#0").GetComponentInChildren<SpriteRenderer>();
        Assert.Equal(1f, number.color.a, 3);
        Run("click EditorManager GamePlay");
        Run("frames 245");
        ball = Engine.LiveObjects().Select(g => g.GetComponent<CBall>()).Last(b => b != null);
        ball.transform.position = new Vector3(-0.64f, -2.3f, 0);
        ball.ballAngle = 90;
        ball.ballDir = Util.DirFromAngle(90);
        Run("frames 12");
        Assert.Equal(0.8f, number.color.a, 3);
    }

    [Fact]
    public void ScreenShotShowsInLobby()
    {
        Start("Editor");
        // A screenshot taken in play mode is written as State1.png, 1280 pixels high; after a full
        // reset the lobby's preview #1 shows it as sprite State1.
        Run("click EditorManager ModeChangeButton");
        Run("click EditorManager ScreenShotButton");
        Assert.True(File.Exists("Assets/Resources/StateScreenShot/State1.png"));
        Assert.Equal(1280, Resources.Load<Texture2D>("StateScreenShot/State1").height);
        Engine.Reset();
        ToLobby();
        Assert.Equal("State1", Get<Image>("Preview#1").sprite.name);
    }

    [Fact]
    public void StatusDataLoadsDefaultsSavesAndGivesOptionValues()
    {
        Start("Editor");
        COptionManager option = Get<COptionManager>("OptionManager");
        // Values after EditorLoadData: 65 at level 50 for bar distance, 1.2 + 4.8 × 0.1 = 1.68 at
        // level 10 for the refill rate, and the add values -0.1 and 0.3.
        Run("click OptionManager EditorLoadData");
        Assert.Equal(65f, option.GetOptionfloat(PlayerOption.barMaxDistance, 50), 3);
        Assert.Equal(1.2f + 4.8f * 0.1f, option.GetOptionfloat(PlayerOption.barOneSecondAdd, 10), 3);
        Assert.Equal(-0.1f, option.GetOptionfloatAdd(PlayerOption.barDurationTime, 10), 3);
        Assert.Equal(0.3f, option.GetOptionfloatAdd(PlayerOption.barArea, 10), 3);
        // A new row for ballMaxCount is saved and the in-memory table dropped, so the value
        // checked next can only come from the reload: level 3 now yields 8.
        option.statusBasicData.basicDatas[PlayerOption.ballMaxCount] = new BasicData(5, 15, 10);
        Run("click OptionManager SaveData");
        option.statusBasicData = null;
        Run("click OptionManager EditorLoadData");
        Assert.Equal(8f, option.GetOptionfloat(PlayerOption.ballMaxCount, 3), 3);
    }
}
