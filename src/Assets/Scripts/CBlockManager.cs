/*
 * Builds a stage's blocks from row-keyed map data. Each block comes from the shared object pool,
 * is placed on a grid and is parented under this object. CreateBlock must run before GameStart or
 * Resetting, because it fills blockList (one array per row, null where a cell is empty) and
 * blockDestoryCheck (the blocks that count as destroyable). GameStart and Resetting copy
 * blockDestoryCheck into blockDestoryChecker, the list of blocks still standing; Resetting first
 * calls BlockReSetting on every placed block. BlockDelete sends every placed block back to the
 * pool and empties both build lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class CBlockManager : MonoBehaviour
{
    StateData stateData;
    Dictionary<int, BlockData[]> mapData;

    ////////////////////각종 블록의 기본적인 크기 세팅
    float startx = -3.2f, starty = -5.76f, interval = 0.64f;

    //현재 스테이지에 갖고있는 블럭 리스트. 삭제 리셋등
    //해당 자리에 없으면 null로 둠
    Dictionary<int, CBlock[]> blockList = new Dictionary<int, CBlock[]>();
    //브릭 데이터 종합체크
    List<CBlock> blockDestoryCheck = new List<CBlock>();
    //현재 스테이지에 삭제되지 않은 브릭
    List<CBlock> blockDestoryChecker = new List<CBlock>();
    /// <summary>
    /// Stores the map and builds the blocks at once. Rows are read by the keys 0 to Count-1, so the
    /// map must use consecutive row keys starting at 0, or the dictionary lookup throws.
    /// </summary>
    public void CreateBlock(Dictionary<int,BlockData[]> mapData)
    {
        this.mapData = mapData;

        CreateBlockSetting();
    }

    void CreateBlockSetting()
    {
        // Each row is added to blockList under key i after its cells are built. BlockDelete must
        // run before a second CreateBlock, because Add throws on a row key that is already there.
        for(int i = 0; i < mapData.Count; i++)
        {
            CBlock[] blockLine = new CBlock[mapData[i].Length];
            for(int k = 0; k < mapData[i].Length; k++)
            {
                CBlock block = null;
                // An index of 0 or less leaves the cell empty. Otherwise integer division by 100
                // picks the kind, so 205 and 250 both cast to BlockType 2. A value that matches no
                // case leaves block null, and the cell stays empty.
                int blockType = mapData[i][k].GetBlockTypeIndex();
                if(blockType > 0)
                {
                int typeNum = blockType/100;
                switch ((BlockType)typeNum)
                    {
                        case BlockType.Block_01_Normal:
                            // The pool is queried by the enum member's name string, so each pooled
                            // block prefab must be found under that name.
                            C01NormalBlock normalBlock = CObjectPool._current.GetObject(((BlockType)typeNum).ToString()).GetComponent<C01NormalBlock>();
                            normalBlock.BlockSetting(mapData[i][k],k,i);
                            block = normalBlock;
                            blockDestoryCheck.Add(block);
                            break;
                        case BlockType.Block_02_Number:
                            C02NumberBlock numberBlock = CObjectPool._current.GetObject(((BlockType)typeNum).ToString()).GetComponent<C02NumberBlock>();
                            numberBlock.BlockSetting(mapData[i][k],k,i);
                            block = numberBlock;
                            blockDestoryCheck.Add(block);
                            break;
                        // Indestructible blocks, like star blocks below, are placed but not added
                        // to blockDestoryCheck, so they never enter the standing-block list.
                        case BlockType.Block_03_Indestructible:
                            C03IndestructibleBlock indestructibleBlock = CObjectPool._current.GetObject(((BlockType)typeNum).ToString()).GetComponent<C03IndestructibleBlock>();
                            indestructibleBlock.BlockSetting(mapData[i][k],k,i);
                            block = indestructibleBlock;
                            break;
                        case BlockType.Block_04_NonPenetrationg:
                            C04NonPenetratingBlock nonPenetratingBlock = CObjectPool._current.GetObject(((BlockType)typeNum).ToString()).GetComponent<C04NonPenetratingBlock>();
                            nonPenetratingBlock.BlockSetting(mapData[i][k],k,i);
                            block = nonPenetratingBlock;
                            blockDestoryCheck.Add(block);
                            break;
                        case BlockType.Block_05_Blue:
                            C05BlueBlock blueBlock = CObjectPool._current.GetObject(((BlockType)typeNum).ToString()).GetComponent<C05BlueBlock>();
                            blueBlock.BlockSetting(mapData[i][k],k,i);
                            block = blueBlock;
                            blockDestoryCheck.Add(block);
                            break;
                        case BlockType.Block_06_Red:
                            C06RedBlock redBlock = CObjectPool._current.GetObject(((BlockType)typeNum).ToString()).GetComponent<C06RedBlock>();
                            redBlock.BlockSetting(mapData[i][k],k,i);
                            block = redBlock;
                            blockDestoryCheck.Add(block);
                            break;
                        case BlockType.Block_07_Coin:
                            C07CoinBlock coinBlock = CObjectPool._current.GetObject(((BlockType)typeNum).ToString()).GetComponent<C07CoinBlock>();
                            coinBlock.BlockSetting(mapData[i][k],k,i);
                            block = coinBlock;
                            blockDestoryCheck.Add(block);
                            break;
                        case BlockType.Block_08_Star:
                            C08StarBlock starBlock = CObjectPool._current.GetObject(((BlockType)typeNum).ToString()).GetComponent<C08StarBlock>();
                            starBlock.BlockSetting(mapData[i][k],k,i);
                            block = starBlock;
                            break;
                        case BlockType.Block_09_Ball:
                            C09BallBlock ballBlock = CObjectPool._current.GetObject(((BlockType)typeNum).ToString()).GetComponent<C09BallBlock>();
                            ballBlock.BlockSetting(mapData[i][k],k,i);
                            block = ballBlock;
                            blockDestoryCheck.Add(block);
                            break;
                        case BlockType.Block_10_RandomItem:
                            C10RandomItemBlock randomItemBlock = CObjectPool._current.GetObject(((BlockType)typeNum).ToString()).GetComponent<C10RandomItemBlock>();
                            randomItemBlock.BlockSetting(mapData[i][k],k,i);
                            block = randomItemBlock;
                            blockDestoryCheck.Add(block);
                            break;
                    }
                // Only filled cells are positioned and parented. Empty cells stay null in
                // blockLine, and BlockDelete and Resetting skip them.
                if(block != null)
                {
                    blockLine[k] = block;
                    block.transform.position = new Vector3(startx+interval*k,starty+interval*i);
                    block.transform.SetParent(transform);
                }
                }
            }
            blockList.Add(i,blockLine);
        }
    }

    public void GameStart()
    {
        BlockCheckerSetting();
    }

    void BlockCheckerSetting()
    {
        // Clearing first keeps repeated GameStart or Resetting calls from stacking duplicates. The
        // copy leaves blockDestoryCheck intact as the template for the next reset.
        blockDestoryChecker.Clear();
        for(int i = 0; i < blockDestoryCheck.Count; i++)
        {
            blockDestoryChecker.Add(blockDestoryCheck[i]);
        }
    }
    public void BlockDelete()
    {
        for(int i = 0; i < blockList.Count; i++)
        {
            for(int k = 0; k < blockList[i].Length; k++)
            {
                if(blockList[i][k] != null)
                {
                    CObjectPool._current.PoolObject(blockList[i][k].gameObject);
                }
            }
        }
        // Emptying blockList lets the next CreateBlock add rows from key 0 again.
        blockList.Clear();
        blockDestoryCheck.Clear();
    }

    /// <summary>
    /// Restores each placed block in place without going through the pool, then rebuilds the
    /// standing-block list.
    /// </summary>
    public void Resetting()
    {
        for(int i = 0; i < blockList.Count; i++)
        {
            for(int k = 0; k < blockList[i].Length; k++)
            {
                if(blockList[i][k] != null)
                {
                    blockList[i][k].BlockReSetting();
                }
            }
        }
        BlockCheckerSetting();
    }
}
