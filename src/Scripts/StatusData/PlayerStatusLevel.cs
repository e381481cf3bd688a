/*
 * Stores six upgrade levels for a player, all starting at 0, and exposes them through get, set and
 * level-up methods. No method here checks a level's range.
 */
using System;
using UnityEngine;

[Serializable]  //활성화를 해줘야 유니티 인스펙터 창에서 보인다.
public class PlayerStatusLevel
{
    private int barCoolTimeLevel;
    private int barMaxDistanceLevel;
    private int barDurationTimeLevel;
    private int barDomainLevel;
    private int barMaxCountLevel;
    private int ballMaxCountLevel;

    public PlayerStatusLevel()
    {
        barCoolTimeLevel = 0;
        barMaxDistanceLevel = 0;
        barDurationTimeLevel = 0;
        barDomainLevel = 0;
        barMaxCountLevel = 0;
        ballMaxCountLevel = 0;
    }

    public int GetBarCoolTimeLevel()
    {
        return barCoolTimeLevel;
    }
    public int GetBarMaxDistanceLevel()
    {
        return barMaxDistanceLevel;
    }
    public int GetBarDurationTimeLevel()
    {
        return barDurationTimeLevel;
    }
    public int GetBarDomainLevel()
    {

        return barDomainLevel;
    }
    public int GetBarMaxCountLevel()
    {
        return barMaxCountLevel;
    }
    public int GetBallMaxCountLevel()
    {
        return ballMaxCountLevel;
    }
    /// <summary>
    /// Setters replace a level outright with any int given, including negative values, while the
    /// LevelUp methods below add one to whatever is stored.
    /// </summary>
    public void SetBarCoolTimeLevel(int barCoolTimeLevel)
    {
        this.barCoolTimeLevel = barCoolTimeLevel;
    }
    public void SetBarMaxDistanceLevel(int barMaxDistanceLevel)
    {
        this.barMaxDistanceLevel = barMaxDistanceLevel;
    }
    public void SetBarDurationTimeLevel(int barDurationTimeLevel)
    {
        this.barDurationTimeLevel = barDurationTimeLevel;
    }
    public void SetBarDomainLevel(int barDomainLevel)
    {
        this.barDomainLevel = barDomainLevel;
    }
    public void SetBarMaxCountLevel(int barMaxCountLevel)
    {
        this.barMaxCountLevel = barMaxCountLevel;
    }
    public void SetBallMaxCountLevel(int ballMaxCountLevel)
    {
        this.ballMaxCountLevel = ballMaxCountLevel;
    }

    /// <summary>
    /// Each LevelUp call adds exactly one, with no upper bound.
    /// </summary>
    public void BarCoolTimeLevelUp()
    {
        barCoolTimeLevel++;
    }
    public void BarMaxDistanceLevelUp()
    {
        barMaxDistanceLevel++;
    }
    public void BarDurationTimeLevelUp()
    {
        barDurationTimeLevel++;
    }
    public void BarDomainLevelUp()
    {
        barDomainLevel++;
    }
    public void BarMaxCountLevelUp()
    {
        barMaxCountLevel++;
    }
    public void BallMaxCountLevelUp()
    {
        ballMaxCountLevel++;
    }
}
