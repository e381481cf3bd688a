using System.IO;
using UnityEngine;
using Xunit;

// The rules carried by the game's own added types.
public class RuleTests : GameTest
{
    [Fact]
    public void AnglesReflectWrapAndPoint()
    {
        Assert.Equal(90f, Util.ReflectAngle(0, 90), 3);
        Assert.Equal(180f, Util.ReflectAngle(-90, 180), 3);
        Assert.Equal(150f, Util.ReflectAngle(30, 90), 3);
        Assert.Equal(270f, Util.AngleChange360(-90), 3);
        Assert.Equal(0f, Util.AngleChange360(720), 3);
        Assert.Equal(225f, Util.GetAngle360(new Vector3(1, 1), Vector3.zero), 3);
        Vector3 dir = Util.DirFromAngle(90);
        Assert.Equal(0f, dir.x, 3);
        Assert.Equal(1f, dir.y, 3);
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
        File.Delete("Assets/Resources/FileData/StateData/StateData.bytes");
        Assert.Equal(0, CStateDataControl.EditorStateLoad().TotalStateNum());
        Assert.Equal(50f, CStatusInfoDataControl.StatusInfoDataLoad().basicDatas[PlayerOption.barMaxDistance].low);

        TotalBlockListData total = new TotalBlockListData();
        StateData stage = new StateData(4);
        stage.GetDetailMap(2, 3).SetBlockTypeIndex(205);
        total.AddStateData(4, stage);
        CStateDataControl.EditorStateSave(total);
        Assert.Equal(205, CStateDataControl.EditorStateLoad().GetStageData(4).GetDetailMap(2, 3).GetBlockTypeIndex());

        StatusBasicData status = new StatusBasicData();
        status.basicDatas[PlayerOption.barArea].high = 2;
        CStatusInfoDataControl.StatusInfoDataSave(status);
        Assert.Equal(2f, CStatusInfoDataControl.StatusInfoDataLoad().basicDatas[PlayerOption.barArea].high);
    }
}
