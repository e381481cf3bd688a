/*
 * Checks the rules under the scenes: Util angle math, CObjectPool reuse, stage and status file
 * round trips, SaveData coins and locks, unlocking by play points, and which side of a block a
 * ball hits. The pool and block tests start 00Game first because they need CObjectPool._current.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

// The rules under the game: angles, the object pool, the stage, status and save files, coins, locks and block sides.
public class RuleTests : GameTest
{
    [Fact]
    public void AnglesReflectWrapAndPoint()
    {
        Assert.Equal(90f, Util.ReflectAngle(0, 90), 3);
        Assert.Equal(180f, Util.ReflectAngle(-90, 180), 3);
        Assert.Equal(150f, Util.ReflectAngle(30, 90), 3);
        // AngleChange360 wraps into one turn: -90 becomes 270 and 720 becomes 0.
        Assert.Equal(270f, Util.AngleChange360(-90), 3);
        Assert.Equal(0f, Util.AngleChange360(720), 3);
        // The angle runs from the first point to the second, counterclockwise from +x. From (1,1)
        // to the origin the direction is (-1,-1), which is 225.
        Assert.Equal(225f, Util.GetAngle360(new Vector3(1, 1), Vector3.zero), 3);
        Vector3 dir = Util.DirFromAngle(90);
        Assert.Equal(0f, dir.x, 3);
        Assert.Equal(1f, dir.y, 3);
        // The rotation built toward the 30-degree direction turns the y axis onto it, so the angle
        // reads 30 again.
        Vector3 up = Util.GetRotFromVectors(Vector3.zero, Util.DirFromAngle(30)) * new Vector3(0, 1, 0);
        Assert.Equal(30f, Util.GetAngle360(Vector3.zero, up), 3);
    }

    [Fact]
    public void PoolReusesByPrefabAndByName()
    {
        Start("00Game");
        CObjectPool pool = CObjectPool._current;
        GameObject block = pool.GetObject("Block_01_Normal");
        Assert.NotNull(block.GetComponent<C01NormalBlock>());
        // A pooled object is deactivated and handed back active by the next GetObject. A request
        // made while it is out creates a new instance, and an unknown name gives null.
        pool.PoolObject(block);
        Assert.False(block.activeSelf);
        Assert.Same(block, pool.GetObject("Block_01_Normal"));
        Assert.True(block.activeSelf);
        Assert.NotSame(block, pool.GetObject("Block_01_Normal"));
        Assert.Null(pool.GetObject("Nothing"));
    }

    [Fact]
    public void StageAndStatusFilesRoundTripOrStartNew()
    {
        // With the stage file deleted, loading starts an empty list. Status loading returns 50 as
        // barMaxDistance low.
        File.Delete("Assets/Resources/FileData/StateData/StateData.bytes");
        Assert.Equal(0, CStateDataControl.EditorStateLoad().TotalStateNum());
        Assert.Equal(50f, CStatusInfoDataControl.StatusInfoDataLoad().basicDatas[PlayerOption.barMaxDistance].low);

        TotalBlockListData total = new TotalBlockListData();
        StateData stage = new StateData(4);
        // Cell (2,3) of stage 4 gets type 205, and the save and load must return it unchanged.
        stage.GetDetailMap(2, 3).SetBlockTypeIndex(205);
        total.AddStateData(4, stage);
        CStateDataControl.EditorStateSave(total);
        Assert.Equal(205, CStateDataControl.EditorStateLoad().GetStageData(4).GetDetailMap(2, 3).GetBlockTypeIndex());

        StatusBasicData status = new StatusBasicData();
        status.basicDatas[PlayerOption.barArea].high = 2;
        CStatusInfoDataControl.StatusInfoDataSave(status);
        Assert.Equal(2f, CStatusInfoDataControl.StatusInfoDataLoad().basicDatas[PlayerOption.barArea].high);
    }

    [Fact]
    public void SaveDataCoinsAndStageLocks()
    {
        SaveData save = new SaveData();
        // A new SaveData holds 3 coins. A fourth CoinUse fails and leaves 0.
        for (int i = 0; i < 3; i++) Assert.True(save.CoinUse());
        Assert.False(save.CoinUse());
        Assert.Equal(0, save.GetCoin());
        // MapRefresh keys the open flags by stage number and adds key 0. MapOpenNumber starts at 0
        // and counts stage 4 only once, while stage 2 is unknown and can't open.
        save.MapRefresh(new Dictionary<int, StateData> { { 1, new StateData(1) }, { 4, new StateData(4) } });
        Assert.Equal(new[] { 0, 1, 4 }, save.GetMapOpenData().Keys.OrderBy(k => k));
        Assert.Equal(0, save.MapOpenNumber());
        Assert.True(save.MapOpen(4));
        Assert.False(save.MapOpen(4));
        Assert.False(save.MapOpen(2));
        Assert.Equal(1, save.MapOpenNumber());

        // The save file is read only as SaveData.
        Directory.CreateDirectory(Application.persistentDataPath + "Saves");
        // A stage file placed where the save file is expected fails to load as SaveData.
        File.Copy("Assets/Resources/FileData/StateData/StateData.bytes", Application.persistentDataPath + "Saves/DataSave01.bin");
        Assert.Throws<SerializationException>(() => CDataControl.Load());
    }

    [Fact]
    public void NoUnlockOnceEveryStageIsOpen()
    {
        Start();
        CManager manager = CManager.instance;
        // Twenty points allow all three stages to open one after another. After that the check is
        // false, and Player2's 20 wins are saved.
        for (int i = 0; i < 20; i++) manager.PlayPointUp(Player.Player2);
        for (int stage = 1; stage <= 3; stage++)
        {
            Assert.True(manager.PlayPointMapOpenModeCheck());
            manager.MapOpen(stage);
        }
        Assert.Equal(3, manager.saveData.MapOpenNumber());
        Assert.False(manager.PlayPointMapOpenModeCheck());
        Assert.Equal(20, CDataControl.Load().GetPlayer2PWin());
    }

    [Fact]
    public void BlockSideFromBallPosition()
    {
        Start("00Game");
        CBlock block = CObjectPool._current.GetObject("Block_01_Normal").GetComponent<CBlock>();
        // The block sits at (1,1). A point at equal x and y offsets, (0.3, 0.3), counts as Top.
        block.transform.position = new Vector3(1, 1, 0);
        Assert.Equal(ColliderType.Top, block.CheckColliderType(new Vector2(1.1f, 1.5f)));
        Assert.Equal(ColliderType.Top, block.CheckColliderType(new Vector2(1.3f, 1.3f)));
        Assert.Equal(ColliderType.Left, block.CheckColliderType(new Vector2(0.5f, 1.2f)));
        Assert.Equal(ColliderType.Bottom, block.CheckColliderType(new Vector2(0.9f, 0.5f)));
        Assert.Equal(ColliderType.Right, block.CheckColliderType(new Vector2(1.5f, 0.8f)));
    }
}
