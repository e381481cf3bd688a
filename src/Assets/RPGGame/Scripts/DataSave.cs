using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class SaveData
{
    // 각종 데이터들
    private int coin;
    private int playPoint;
    private int player1pWin;
    private int player2pWin;
    private Dictionary<int, bool> mapData;

    public SaveData()
    {       
        coin = 3;
        playPoint = 0;
        player1pWin = 0;
        player2pWin = 0;
        mapData = new Dictionary<int, bool>();
    }

    public void CoinUp(int addCoin)
    {        
        coin += addCoin; // 코인 얻기
        
    }
    
    public bool CoinUse()
    {
        // Coins never go below zero through this method.
        if(coin > 0) // 코인이 일단 0보다 커야되고
        {
            coin--; // 푸쉬해!
            return true; // 결과값 반환해주고
        }
        else
        {
            return false; // 아니면 nope
        }
    }

    public int GetCoin() // 겟또다제 코인
    {
        return coin;
    }

    public void PlayPointUp()
    {
        
        playPoint++; // 플레이 포인트 증가
    }

    public int GetPlayPoint()
    {
        return playPoint;
    }

    public void MapRefresh(Dictionary<int, StateData> stateData)
    {
        int mapIndex = 0; // 현재 저장할 맵 번호

        int mapCount = 0; // 맵세이브 갯수 카운트

        // Map 0 and every positive key in stateData is counted once, so the loop ends after
        // stateData.Count + 1 maps. All keys must be positive or that count is never reached. Keys
        // {1, 2, 5} give 0:true, 1:false, 2:false, 5:false.
        while(mapCount <= stateData.Count)  // 스테이지 갯수 이하일 때
        {
            // 저장할 인덱스가 0 이하이면
            if(mapIndex <= 0)
            {
                // Existing entries keep their value, so maps already opened stay open after a
                // refresh.
                if (!mapData.ContainsKey(mapIndex))// 해당 키가 없으면
                {
                    mapData.Add(mapIndex, true); // true로 저장
                }                

                mapCount++;

            }
            else if(stateData.ContainsKey(mapIndex)) // 맵 데이터에 해당하는 키가 있으면
            {
                if (!mapData.ContainsKey(mapIndex))  // 해당 키가 없으면
                {
                    mapData.Add(mapIndex, false); // false로 저장
                }

                mapCount++;
            }

            mapIndex++;
        }
        
    }

    public bool MapOpen(int mapNumber)
    {
        if (mapData.ContainsKey(mapNumber)) // 리스트에 해당번호가 있으면
        {
            // Returns true only on a closed-to-open change. Unknown or already open maps return
            // false.
            if (mapData[mapNumber] == false) // 해당 번호의 맵이 false면
            {
                mapData[mapNumber] = true; // true로 변경
                return true; // 새로운 맵을 연 것을 알림
            } else
            {
                return false;
            }
        } else
        {
            return false;
        }
    }

    public int MapOpenNumber()
    {
        // Starts at -1 so the always-open map 0 is not counted. Maps 0, 1 and 2 open give 2, and
        // an empty mapData gives -1.
        int returnMapNumber = -1;

        foreach(var Item in mapData)
        {
            if(Item.Value == true)
            {
                returnMapNumber++;
            }
        }

        return returnMapNumber;
    }

    public Dictionary<int, bool> GetMapOpenData()
    {
        // This is the live dictionary, so changes to it change the saved data.
        return mapData;
    }

    public void Player1PWin()
    {
        player1pWin++;
    }

    public void Player2PWin()
    {
        player2pWin++;
    }

    public int GetPlayer1PWin()
    {
        return player1pWin;
    }

    public int GetPlayer2PWin()
    {
        return player2pWin;
    }
}

// 게임 데이터 관리 저장/로드 하는 스태직 클래스
public static class CDataControl
{
    // 파일 입출력 데이터를 모두 객체라고 봐야함
    // 개체 == class

    // 저장하기
    public static void Save(SaveData saveData)
    {

        string SAVE_DATA_PATH = "Saves/DataSave01.bin";        

        // 이진 파일로 변환해놓은 데이터를 읽어오거나 
        // 이진파일로 바꿔서 저장하는 기능 클래스
        BinaryFormatter binaryFormatter = new BinaryFormatter();

        // 파일을 연다.
        FileStream fileStream = null;

        // 폴더가 없으면 만들어라
        if (!Directory.Exists(Application.persistentDataPath + "Saves")) 
        {
            Directory.CreateDirectory(Application.persistentDataPath + "Saves");
        }
        
        // 저장할 세이브파일
        fileStream = new FileStream(Application.persistentDataPath + SAVE_DATA_PATH, FileMode.OpenOrCreate);

        if (fileStream != null) 
        {
            // 스트림에 밀어넣는다 = 파일 작업한다
            binaryFormatter.Serialize(fileStream, saveData);
            fileStream.Close();
        }
    }

    // 불러오기
    public static SaveData Load() // 파일을 불러올 때는 껍데기를 완성해놔야된다.
    {

        string SAVE_DATA_PATH = "Saves/DataSave01.bin";
        
        // 이진 파일로 변환해놓은 데이터를 읽어오거나 
        // 이진파일로 바꿔서 저장하는 기능 클래스
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // 세이브 파일에 들어있는 타입만 읽는다
        binaryFormatter.Binder = new SaveDataBinder();

        // 파일을 연다.
        FileStream fileStream = null;
        
        // A missing file gives null, so callers must handle having no save.
        if (!File.Exists(Application.persistentDataPath + SAVE_DATA_PATH))
        {
            return null;
        }

        // 이진파일로 읽기
        fileStream = new FileStream(Application.persistentDataPath + SAVE_DATA_PATH, FileMode.Open);
        
        if (fileStream != null)
        {
            // 파일에 있는 내용을 deserialize 함수로 역직렬화해서 object 타입으로 변환한다.
            try
            {
                // A rejected type throws here. The exception reaches the caller after finally
                // closes the file.
                return (SaveData)binaryFormatter.Deserialize(fileStream); // 파일은 리턴하면서 finally에서 닫는다.
            }
            finally
            {
                fileStream.Close(); // 읽다가 실패해도 파일은 닫는다
            }
        }

        return null;
    }
}

// 세이브 파일의 타입(SaveData와 그 맵 데이터)이 아니면 역직렬화하지 않는다
class SaveDataBinder : SerializationBinder
{
    /// <summary>
    /// Dictionary also serializes its comparer and entries, so those types must be allowed too.
    /// </summary>
    static readonly System.Type[] saveDataTypes = { typeof(SaveData), typeof(Dictionary<int, bool>), EqualityComparer<int>.Default.GetType(), typeof(KeyValuePair<int, bool>) };

    public override System.Type BindToType(string assemblyName, string typeName)
    {
        // Type.GetType returns null for a name it cannot resolve, and null is not in the list, so
        // that also throws.
        System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
        if (System.Array.IndexOf(saveDataTypes, type) < 0)
        {
            throw new SerializationException("세이브 파일에 없는 타입 : " + typeName);
        }
        return type;
    }
}
