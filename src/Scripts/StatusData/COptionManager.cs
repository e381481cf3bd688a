/*
 * Holds the status base data and turns an option and an upgrade level into a value, stepping
 * linearly from the option's low end toward its high end. The data comes from GameLoadData during
 * play or from CStatusInfoDataControl through EditorLoadData, and SaveData writes it back through
 * CStatusInfoDataControl. One of the loads must happen before the getters, which read
 * statusBasicData.
 */
using UnityEngine;

public class COptionManager : MonoBehaviour
{
    public StatusBasicData statusBasicData;

    public void GameLoadData(StatusBasicData statusBasicData)
    {
        this.statusBasicData = statusBasicData;
    }

    public void EditorLoadData() //편집기용 로드메서드
    {
        statusBasicData = CStatusInfoDataControl.StatusInfoDataLoad();
    }

    public void SaveData()
    {
        CStatusInfoDataControl.StatusInfoDataSave(statusBasicData);
        Debug.Log("Status 저장 성공");
    }

    public float GetOptionfloat(PlayerOption playerOption , int level)
    {
        float result = 0;
        // Each handled option uses low + (high - low) / maxLevel * level, so level 0 gives low.
        // For example, low 1, high 5, maxLevel 4 and level 2 give 1 + 1 * 2 = 3, and level 4 gives
        // 5. Any other option returns 0.
        switch(playerOption)
        {
            case PlayerOption.barOneSecondAdd:
                BasicData barOneSecondAddData = statusBasicData.basicDatas[PlayerOption.barOneSecondAdd];
                result = barOneSecondAddData.low + ((barOneSecondAddData.high - barOneSecondAddData.low) / barOneSecondAddData.maxLevel) * level;
                break;
            case PlayerOption.barMaxDistance:
                BasicData barMaxDistanceData = statusBasicData.basicDatas[PlayerOption.barMaxDistance];
                result = barMaxDistanceData.low + ((barMaxDistanceData.high - barMaxDistanceData.low) / barMaxDistanceData.maxLevel) * level;
                break;
            case PlayerOption.barDurationTime:
                BasicData barDurationTimeData = statusBasicData.basicDatas[PlayerOption.barDurationTime];
                result = barDurationTimeData.low + ((barDurationTimeData.high - barDurationTimeData.low) / barDurationTimeData.maxLevel) * level;
                break;
            case PlayerOption.barArea:
                BasicData barAreaData = statusBasicData.basicDatas[PlayerOption.barArea];
                result = barAreaData.low + ((barAreaData.high - barAreaData.low) / barAreaData.maxLevel) * level;
                break;
            case PlayerOption.ballMaxCount:
                BasicData ballMaxCountData = statusBasicData.basicDatas[PlayerOption.ballMaxCount];
                result = ballMaxCountData.low + ((ballMaxCountData.high - ballMaxCountData.low) / ballMaxCountData.maxLevel) * level;
                break;
            default:
                result = 0;
                break;
        }
        return result;
    }
    //기본 데이터에서 얼마나 증가됬는지 얻어오는 함수
    public float GetOptionfloatAdd(PlayerOption playerOption,int level)
    {
        float result = 0;
        // Uses the same step term as GetOptionfloat but without adding low, so for the same data
        // it equals GetOptionfloat minus low. Options not listed return 0.
        switch (playerOption)
        {
            case PlayerOption.barOneSecondAdd:
                BasicData barOneSecondAddData = statusBasicData.basicDatas[PlayerOption.barOneSecondAdd];
                result = ((barOneSecondAddData.high - barOneSecondAddData.low) / barOneSecondAddData.maxLevel) * level;
                break;
            case PlayerOption.barMaxDistance:
                BasicData barMaxDistanceData = statusBasicData.basicDatas[PlayerOption.barMaxDistance];
                result = ((barMaxDistanceData.high - barMaxDistanceData.low) / barMaxDistanceData.maxLevel) * level;
                break;
            case PlayerOption.barDurationTime:
                BasicData barDurationTimeData = statusBasicData.basicDatas[PlayerOption.barDurationTime];
                // Only this option is negated, so a duration whose high is below its low reports
                // the drop as a positive amount. For example, low 5, high 3, maxLevel 2 and level
                // 1 give -((3 - 5) / 2 * 1) = 1.
                result = -(((barDurationTimeData.high - barDurationTimeData.low) / barDurationTimeData.maxLevel) * level);
                break;
            case PlayerOption.barArea:
                BasicData barAreaData = statusBasicData.basicDatas[PlayerOption.barArea];
                result = ((barAreaData.high - barAreaData.low) / barAreaData.maxLevel) * level;
                break;
            case PlayerOption.ballMaxCount:
                BasicData ballMaxCountData = statusBasicData.basicDatas[PlayerOption.ballMaxCount];
                result = ((ballMaxCountData.high - ballMaxCountData.low) / ballMaxCountData.maxLevel) * level;
                break;
            default:
                result = 0;
                break;
        }
        return result;
    }
}
