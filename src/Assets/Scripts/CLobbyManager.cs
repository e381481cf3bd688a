/*
 * Drives the lobby. It loads stage screenshots, builds the stage list in the scroll view from
 * CManager data, shows coin and play-point totals, and lets a stage start only when a coin is
 * available. Popups opened here are pushed onto popUpList, so Escape closes the most recent one,
 * or toggles the quit popup when the list is empty. Coin and play-point text are refreshed through
 * callbacks handed to CManager, and ad rewards come back through AdComplete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class CLobbyManager : MonoBehaviour {
    [SerializeField]
    private AudioClip pageSound;
    private AudioSource _audioSource;
    public GameObject stateNumGo;
    public RectTransform stateNumParent;
    public CLobbyScollView lobbyScollView;

    Dictionary<int, Sprite> stateViewSprite;
    public Text coinText;
    public Text playPointText;
    public static CLobbyManager instance;
    [SerializeField]
    GameObject popUp,adPopUp,getCoinPopUp;
    List<GameObject> popUpList = new List<GameObject>();
    [SerializeField]
    private CAdCompletePanel adCompletePanel;
    List<CStateNum> stateNumPanel;
    /// <summary>
    /// coinFirst marks positive amounts and reached thresholds, coinZero marks zero or short
    /// amounts, and coinLast closes either tag.
    /// </summary>
    string coinFirst = "<color='#00FF37FF'>";
    string coinLast = "</color>";
    string coinZero = "<color='#FF0000FF'>";
    void Awake()
    {
        instance = this;
    
        _audioSource = GetComponent<AudioSource>();
        
    }
	// Use this for initialization
	void Start () {
        CManager.instance.SetAdComplete(AdComplete);
        SpriteSetting();
        stateNumPanel = lobbyScollView.DataSetting(CManager.instance.GetTotalBlockListData().GetTotlBlockList(),stateViewSprite, CManager.instance.MapOpenSaveData());
        StateNumOpenModeSetting();
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(popUpList.Count <= 0)
            {
                if (!popUp.activeSelf)
                {
                    popUp.SetActive(true);
                }
                else
                {
                    popUp.SetActive(false);
                }
            }else
            {
                // Escape closes the newest popup. The coin reward popup goes through
                // AdCompleteClose so the coin display is refreshed too.
                GameObject go = popUpList[popUpList.Count-1];
                if(getCoinPopUp == go)
                {
                    AdCompleteClose();
                }else
                {
                popUpList.Remove(go);
                go.SetActive(false);
                }
            }
        }
	}

    void StateNumLockSetting()
    {
    }

    /// <summary>
    /// The unlock button on every stage entry is shown only while CManager reports enough play
    /// points to open another map.
    /// </summary>
    void StateNumOpenModeSetting()
    {
        if (CManager.instance.PlayPointMapOpenModeCheck())
        {
            for (int i = 0; i < stateNumPanel.Count; i++)
            {
                stateNumPanel[i].OpenButtonOn();
            }
        }
        else
        {
            for (int i = 0; i < stateNumPanel.Count; i++)
            {
                stateNumPanel[i].OpenButtonOff();
            }
        }
    }
    
    
    /// <summary>
    /// Opening a map changes the next threshold, so the buttons and the play-point text are
    /// refreshed before the open animation plays.
    /// </summary>
    public void StateNumOpen(CStateNum stateNum)
    {
        CManager.instance.MapOpen(stateNum.GetNum());
        StateNumOpenModeSetting();
        CManager.instance.SetPlayPointUi(PlayPointUi);
        stateNum.OpenAni();
    }
    
    //게임 화면을 보여주는 sprite 미리 가져오기
    void SpriteSetting()
    {
        stateViewSprite = new Dictionary<int, Sprite>();
        Sprite[] screenShotSprites = Resources.LoadAll<Sprite>("StateScreenShot/");
        
        
        for (int i = 0; i < screenShotSprites.Length; i++)
        {
            // Each screenshot name must carry the stage number after its first five characters, so
            // five leading characters followed by 12 give key 12. int.Parse throws on any other
            // suffix, and on a duplicate key the first sprite is kept.
            int key = int.Parse(screenShotSprites[i].name.Substring(5));
            if (!stateViewSprite.ContainsKey(key))
                stateViewSprite.Add(key, screenShotSprites[i]);
        }
        
        CManager.instance.SetCoinUi(CoinUi);
        CManager.instance.SetPlayPointUi(PlayPointUi);
    }

    void CoinUi(int coin)
    {
        if(coin <= 0)
        {
            coinText.text = coinZero+coin+coinLast;
        }else
        {
            coinText.text = coinFirst+coin+coinLast;
        }
        
    }

    void PlayPointUi(int playPoint,int nextPlayPoint)
    {
        // Shows "points/needed": 4/6 appears with the coinZero tag and 6/6 with the coinFirst tag.
        if(playPoint>=nextPlayPoint)
        {
            playPointText.text = coinFirst+playPoint.ToString()+coinLast+"/"+nextPlayPoint;
        }else
        {
            playPointText.text = coinZero+playPoint.ToString()+coinLast+"/"+nextPlayPoint;
        }
    }

    public void GamePlay()
    {
        SceneManager.LoadScene("00Game");

        // Drops the coin callback held by CManager, so the lobby's text method is no longer
        // invoked after the scene changes.
        CManager.instance.AllDelegateDelete();
    }

    public void ShowAd()
    {
        CManager.instance.ShowAd();
    }
    public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        popUp.SetActive(false);
    }

    public void AdPopUpClose()
    {
        if(popUpList.Contains(adPopUp))
            popUpList.Remove(adPopUp);
        adPopUp.SetActive(false);
    }

    /// <summary>
    /// With a coin, one is spent and saved, and the stage is loaded through the loading scene.
    /// Without one, the ad popup is shown and pushed onto the popup stack.
    /// </summary>
    public void GameSceneStart(int num)
    {
        if(CManager.instance.CoinHave())
        {
            CManager.instance.CoinUse();
            CManager.instance.GameSceneMove(num);
        }else
        {
           popUpList.Add(adPopUp);
            adPopUp.SetActive(true);
        }
    }

    /// <summary>
    /// Invoked through CManager after an ad reward. It swaps the ad popup for the reward popup and
    /// passes the amount and whether it was doubled.
    /// </summary>
    public void AdComplete(bool doubleCoin, int getCoin)
    {
        AdPopUpClose();
        popUpList.Add(getCoinPopUp);
        getCoinPopUp.SetActive(true);
        adCompletePanel.Complete(doubleCoin,getCoin);
    }

    public void AdCompleteClose()
    {
        getCoinPopUp.SetActive(false);
        if(popUpList.Contains(getCoinPopUp))
        {
            popUpList.Remove(getCoinPopUp);
        }
        CManager.instance.CoinReFresh();
    }

    public void PageSound()
    {
        _audioSource.PlayOneShot(pageSound,0.5f);
    }
}
