/*
 * Stage collection keyed by stage number: lookup returns null for an unknown number, adding
 * replaces a stored stage, deleting reports whether anything was removed, and the count is the
 * number of stages held.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TotalBlockListData
{
    Dictionary<int, StateData> totalBlockList;
    public TotalBlockListData()
    {
        if (totalBlockList == null)
        {
            totalBlockList = new Dictionary<int, StateData>();
        }
    }

    public StateData GetStageData(int stateNum)
    {
        if (totalBlockList.ContainsKey(stateNum))
        {
           
            return totalBlockList[stateNum];
        }
        else
        {
            return null;
        }

    }

    public bool DeleteStateData(int stateNum)
    {
        if (totalBlockList.ContainsKey(stateNum))
        {
            totalBlockList.Remove(stateNum);
        
            return true;
        }

      

        return false;
    }

    public int TotalStateNum()
    {
        return totalBlockList.Count;
    }


    /// <summary>
    /// Returns the live dictionary, so edits through it change this collection directly.
    /// </summary>
    public Dictionary<int,StateData> GetTotlBlockList()
    {
        return totalBlockList;
    }

    /// <summary>
    /// A repeated number overwrites the stored stage instead of throwing as Dictionary.Add would on
    /// a duplicate key.
    /// </summary>
    public void AddStateData(int stateNum, StateData stateData)
    {

        if (totalBlockList.ContainsKey(stateNum))
        {
            totalBlockList[stateNum] = stateData;
            return;
        }
        else
        {
            totalBlockList.Add(stateNum, stateData);

        }


    }
}
