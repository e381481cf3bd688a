/*
 * Serializable stage layout: StateData keeps a stage number, a starting ball type and 19 rows of
 * 11 BlockData cells keyed by row index, and each BlockData holds one type index whose hundreds
 * name the block kind.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StateData
{
    private int stateNum;
    private int startBallType;

    private Dictionary<int, BlockData[]> mapData;


    public StateData(int stateNum)
    {
        this.stateNum = stateNum;
        startBallType = 0;
        mapData = new Dictionary<int, BlockData[]>();

        // Every cell starts at index 0, so a new stage has no missing rows or null cells.
        for(int i = 0; i < 19; i++)
        {
            BlockData[] array = new BlockData[11];

            for(int j = 0; j < 11; j++)
            {
                array[j] = new BlockData(0);

            }

            mapData.Add(i, array);
        }

    }

    public void SetStartBalltype(int startBallType)
    {
        this.startBallType = startBallType;
    }
    public int GetStartBallType()
    {
        return startBallType;
    }
    /// <summary>
    /// Row y is the dictionary key and x indexes within it, so x runs 0 to 10 and y 0 to 18; other
    /// values throw.
    /// </summary>
    public BlockData GetDetailMap(int x, int y)
    {
        return mapData[y][x];
    }
    public Dictionary<int, BlockData[]> GetMapData()
    {
        return mapData;
    }

    public int GetStateNum()
    {
        return stateNum;
    }
    public void SetStateNum(int stateNum)
    {
        this.stateNum = stateNum;
    }

}
[System.Serializable]
public class BlockData
{
    private int blockTypeIndex;

    public BlockData(int blockTypeIndex)
    {
        this.blockTypeIndex = blockTypeIndex;
    }

    public void SetBlockTypeIndex(int blockTypeIndex)
    {
        this.blockTypeIndex = blockTypeIndex;
    }

    public int GetBlockTypeIndex()
    {
        return blockTypeIndex;
    }
}
