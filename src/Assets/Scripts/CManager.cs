/*
 * A persistent singleton that loads all stage data from a binary resource plus the player's save,
 * remembers which stage to play, and routes scene changes through a loading scene. It also holds
 * the coin and play-point rules: spending a coin to enter a stage, granting coins after ads,
 * counting wins, and deciding when enough play points allow opening another map. Lobby and game
 * scripts register UI callbacks, which are invoked with values from the save data, and each change
 * is written back with CDataControl.Save.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.Advertisements;

public class CManager : MonoBehaviour {
    public float barMaxDistance = 30;
    public float barOneSecondAdd = 1.1f;
    public float barDurationTime = 1f;
    [SerializeField]
    private CAdsManager adsManager;
    int nextOpenNumber;
    TotalBlockListData totalBlockListData;

    /// <summary>
    /// Play points needed for each further map opening, indexed by nextOpenNumber.
    /// </summary>
    private int[] nextOpenMapPlayPoint = new int[]{1,3,6,12,15,18,21,24,27,30};
    public static CManager instance;

    int stateNum;
    //코인 주는 수치
    int coinUp = 3;

    public bool firstGame = true;
    SetCoinUi setCoinUi;
    public SaveData saveData;
    AdComplete adComplete;

    private int NextOpenMapPlayPoint
    {
        get
        {
            // A nextOpenNumber of 9 or more reads the last entry, so the threshold stays at 30
            // from then on.
            if(nextOpenNumber >= nextOpenMapPlayPoint.Length-1)
                return nextOpenMapPlayPoint[nextOpenMapPlayPoint.Length-1];
            return nextOpenMapPlayPoint[nextOpenNumber];
        }
        
    }
    string nextScene = string.Empty;

    /// <summary>
    /// Stores the target scene and loads the loading scene. GetNextScene returns the stored target.
    /// </summary>
    public void NextScene(string nextScene)
    {
        this.nextScene = nextScene;
        SceneManager.LoadScene("03Loading");
    }
    public string GetNextScene()
    {
        return nextScene;
    }

	void Awake () {
        instance = this;
	}
	// Use this for initialization
	void Start () {
        FileLoad();
        // Keeps this object across scene loads. Awake has already set instance, so other scripts
        // can reach it.
        DontDestroyOnLoad(this);
	}
	public TotalBlockListData GetTotalBlockListData()
    {
        return totalBlockListData;
    }
	
    public void GameSceneMove(int num)
    {
        //스테이지 데이터 넣어주기
        stateNum = num;
        NextScene("00Game");
    }
    public StateData MapData()
    {
        // A stateNum of 0 means no stage was chosen, and the game scene then builds no blocks.
        if(stateNum == 0)
            return null;
        return totalBlockListData.GetStageData(stateNum);
    }

    public void MapOpen(int num)
    {
        if(PlayPointMapOpenModeCheck())
        {
            saveData.MapOpen(num);
            nextOpenNumber = saveData.MapOpenNumber();
            CDataControl.Save(saveData);
        }
    }

    void FileLoad()
    {
        // Stage data is a binary-serialized TotalBlockListData read from a TextAsset. A missing
        // save becomes a fresh SaveData, and MapRefresh gets the full stage list before the open
        // count is read.
        TextAsset textAsset = Resources.Load("FileData/StateData/StateData") as TextAsset;
   
        MemoryStream stream = new MemoryStream(textAsset.bytes);
   
        BinaryFormatter binaryFormatter = new BinaryFormatter();
   
        totalBlockListData = (TotalBlockListData)binaryFormatter.Deserialize(stream);
        saveData = CDataControl.Load();
        if(saveData == null)
            saveData = new SaveData();
        saveData.MapRefresh(totalBlockListData.GetTotlBlockList());
        nextOpenNumber = saveData.MapOpenNumber();
    }

    public void LobbySceneMove()
    {
        NextScene("01Lobby");
    }
    public void ShowAd()
    {
        adsManager.ShowAd();
    }

    public void ShowInterstitial()
    {
        adsManager.AdMobInterstitialShow();
    }

    public void CoinCharge()
    {
        if(adComplete != null)
        {
            //8이상은 true 아니면 false
            int num = Random.Range(0,10);
            if(num >= 8 )
            {
                saveData.CoinUp(coinUp*2);
                adComplete.Invoke(true,(coinUp*2));
            }else
            {
                saveData.CoinUp(coinUp);
                adComplete.Invoke(false,(coinUp));
            }
        }
        CDataControl.Save(saveData);
    }

    public void CoinReFresh()
    {
        setCoinUi.Invoke(saveData.GetCoin());
    }

    public bool CoinHave()
    {
        if(saveData.GetCoin() > 0)
        {
            return true;
        }
        return false;
    }
    public bool CoinUse()
    {
        // Saves only when the save data allowed the spend, and returns that result.
        if(saveData.CoinUse())
        {
            CDataControl.Save(saveData);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Records the winning player, adds one play point and saves.
    /// </summary>
    public void PlayPointUp(Player winPlayer)
    {
        if(winPlayer == Player.Player1)
        {
            saveData.Player1PWin();
        }else
        {
            saveData.Player2PWin();
        }
        saveData.PlayPointUp();
        CDataControl.Save(saveData);
    }

    public void AllDelegateDelete()
    {
        setCoinUi = null;
    }
    public void SetCoinUi(SetCoinUi setCoinUi)
    {
        this.setCoinUi = setCoinUi;
        this.setCoinUi.Invoke(saveData.GetCoin());
    }

    public void SetPlayPointUi(SetPlayPointUi setPlayPointUi)
    {
        setPlayPointUi.Invoke(saveData.GetPlayPoint(),NextOpenMapPlayPoint);
    }

    public void SetAdComplete(AdComplete adComplete)
    {
        this.adComplete = adComplete;
    }
    public void RemoveAdComplete()
    {
        adComplete = null;
    }

    public Dictionary<int,bool> MapOpenSaveData()
    {
        return saveData.GetMapOpenData();
    }

    public bool PlayPointMapOpenModeCheck()
    {
        // Opening is allowed only while fewer maps are open than the stage data holds and the play
        // points reach the current threshold. With 5 points against a threshold of 6, the result
        // is false.
        if(!NewOpenCheck())
        {
            return false;
        }
        if(saveData.GetPlayPoint() >= NextOpenMapPlayPoint)
        {
            return true;
        }
        return false;
    }
    private bool NewOpenCheck()
    {
        if(totalBlockListData.TotalStateNum() <= saveData.MapOpenNumber())
        {
            return false;
        }
        return true;
    }
}
