/*
 * Serializable tuning ranges. BasicData holds a low value, a high value and a maximum level, and
 * StatusBasicData fills one entry per PlayerOption for bar rate, bar max, bar delay, bar area and
 * ball count.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BasicData
{
    public float low;
    public float high;
    public int maxLevel;

    public BasicData(float low, float high, int maxLevel)
    {
        this.low = low;
        this.high = high;
        this.maxLevel = maxLevel;
    }
} 

[System.Serializable]
public class StatusBasicData
{
    /// <summary>
    /// Each PlayerOption appears once, because Add in the constructor throws on a repeated key.
    /// </summary>
    public Dictionary<PlayerOption, BasicData> basicDatas;
    public StatusBasicData()
    {   
        basicDatas = new Dictionary<PlayerOption, BasicData>();

		BasicData barOneSecondAdd = new BasicData(1.2f, 6f,100);
        basicDatas.Add(PlayerOption.barOneSecondAdd, barOneSecondAdd);

		BasicData barMaxDistance = new BasicData(50, 80,100);
        basicDatas.Add(PlayerOption.barMaxDistance, barMaxDistance);

		BasicData barDurationTime = new BasicData(1, 2,100);
        basicDatas.Add(PlayerOption.barDurationTime, barDurationTime);

		// For bar area, the low bound is -3 and the high bound is 0.
		BasicData barArea = new BasicData(-3f, 0f,100);
        basicDatas.Add(PlayerOption.barArea, barArea);

		BasicData ballMaxCount = new BasicData(5, 25,100);
        basicDatas.Add(PlayerOption.ballMaxCount, ballMaxCount);
    }
}
