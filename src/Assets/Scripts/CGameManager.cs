/*
 * Runs one match. It loads the chosen stage's blocks, serves balls from the pool, refills both
 * players' bar gauges over time, keeps score and ends the game when the balls run out. Start
 * prepares sprites, sound and the stage from CManager, and GameStart then sets the mission values,
 * counters and the opening ball, or shows the tutorial panel instead. Each ball gets BallOut as
 * its callback: when the last ball leaves, BallOut serves another ball, serves a ball flagged as
 * last on a tied score, or shows the end panel. Pause, resume and reset reach every ball in
 * ballList and both bar drags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



[RequireComponent(typeof(AudioSource))]
public class CGameManager : MonoBehaviour {
    private AudioSource audioSource; //오디오 소스 컴포넌트

    /// <summary>
    /// The gauges start at 100, but GameStart overwrites both with barMaxDistance before play.
    /// </summary>
    private float player1BarDistance = 100; //플레이어1 바 게이지
    private float player2BarDistance = 100; //플레이어2 바 게이지

    public float barOneScecondAdd; //미션 때문에 추가된 1초에 올라가는 수치량
    public float barMaxDistance; //민션 때문에 추가된 barDitance 게이지 최댓값
    public float barDurationTime; //미션 때문에 추가된 건물 등장 딜레이값
    private float barOnePoint = 1f; //(미션) Gauge에 표시될 바의 길이
    public int ballMaxCount; //(미션) 화면상의 ball 개수 제한
    public float[] barArea; //(미션) 바의 길이 제한
    public float[] barAreaLow;

    public CBarGauge barGauge = null;

    private double barDistanceDataTiem; //플레이어2 게이지 시간
    private double player1BarDistanceDataTiem; //플레이어1 게이지 시간

    public static CGameManager instance; //static 선언
    public int ballCount = 5; //공 개수

    public GameObject ballGo = null; //CBall 프리팹
    public CBarDrag[] barDrag; //바 드래그 (좌우)

    public GameObject gameStartPanel = null; //게임 시작전에 표시돌 패널

    public Text ballCountText; //공 개수 표시 텍스트
    public Text coinText; //코인 표시 텍스트
    public CBlockManager blockManager = null; //블록메니저 참조변수

    List<CBall> ballList = new List<CBall>(); //게임 화면의 공들을 담는 리스트

    int[] score; //점수
    public CSpriteManager spriteManager; //스프라이트 매니져
    public GameObject bottonCollider, topCollider; //위 아랫단 충돌체
    public Text[] playerScoreText; //플레이어들의 점수를 표시할 Text
    public Animator[] playerScoreUpAni; //점수가 올라가는 효과에 관한 애니메이터

    bool play; //화면상의 모든 공이 나가는지 체크
    int coin; //화면상 코인 수
    public bool gameClearSccess; //다음 스테이지로 갈꺼다

    public bool editorMode; //에디터 모드인지 아닌지 체크
    public bool wait; //대기상태
    public CStarView starView;
    int starNum;
    StateData stataData;
    public CStartPanel startPanel;
    public CEndPanel endPanel;
    public CSoundManager soundManager;
    public AudioSource backGroundAudio;
    public GameObject ballLevelUpEffect;
    [SerializeField]
    GameObject popUp; //pc용 esc키로 나오는 popUpPanel
    [SerializeField]
    GameObject tutoPanel;
    [SerializeField]
    Transform ballStartActionRing;
    [SerializeField]
    Animator[] attackAreaAni;
    public bool Play
    {
        get { return play; }
    }

    //Bar 변수들 불러올때 관리하기 편하게 하기
    public float Player1BarDistance
    {
        get { return player1BarDistance; }
        set
        {
            player1BarDistance = value;
            // The setter also pushes the fill ratio to the gauge UI, so 15 of a max of 30 gives
            // 0.5. With barMaxDistance at 0, the float division yields Infinity or NaN rather than
            // throwing.
            barGauge.SetGauge(player1BarDistance/barMaxDistance, Player.Player1,player1BarDistance);
        }
    }
    public float Player2BarDistance
    {
        get { return player2BarDistance; }
        set
        {
            player2BarDistance = value;
            barGauge.SetGauge(player2BarDistance/barMaxDistance, Player.Player2,player2BarDistance);
        }
    }
    public float BarMaxDistance
    {
        get{ return barMaxDistance; }
    }
    public float BarOneScecondAdd
    {
        get{ return barOneScecondAdd; }
    }

    public void ImageGauge(float distance)
    {
        barGauge.SetImageGauge(barOnePoint, distance);
    }
    public int Coin
    {
        get { return coin; }
        set 
        {
            coin = value;
            coinText.text = coin.ToString();
        }
    }
    public int StarNum
    {
        get { return starNum; }
        set 
        {
            starNum = value;
            starView.SetStarView(starNum);
        }
    }
    public void PlayStart()
    {
        play = true;
    }

	void Awake () {
        instance = this;
        audioSource = GetComponent<AudioSource>();
	}
	
	// Use this for initialization
	void Start () {
        // The bar limits are fixed here and replace any values set on the component.
        barArea = new float[]{-1f,1f};

        barAreaLow = new float[]{-5.6f,5.6f};
        score = new int[2];
        spriteManager.SpriteSetting();
        startPanel.Setting(spriteManager.GetSprite(BallType.Ball_01_Normal));
        // The sound clips are every AudioClip under the Resources folder "Sound".
        soundManager = new CSoundManager(audioSource,Resources.LoadAll<AudioClip>("Sound"));
        // The match is built only when the persistent CManager exists. With no stage chosen,
        // MapData returns null and no blocks are created, but GameStart still runs.
        if(CManager.instance != null)
        {
            barGauge.FirstSetting(this);
            stataData = CManager.instance.MapData();
            if(stataData != null)
                SettingGame(stataData.GetMapData());
            GameStart();
        }
	}
	
	// Update is called once per frame
	void Update () {
        //플레이가 가능하면 바 게이지 상승
        if (play &&!wait)
        {
            // The accumulator only advances while the gauge is below max, so time spent full is
            // not banked.
            if (Player2BarDistance < barMaxDistance)
            {
                // The refill uses fixed 0.01-second steps. Elapsed time piles up, and each whole
                // step adds barOneScecondAdd*0.01. A 0.035 s frame at a rate of 1.1 runs three
                // steps, adds 0.033 and keeps 0.005 for later. The clamp inside the loop holds the
                // gauge at barMaxDistance.
                barDistanceDataTiem += Time.deltaTime;
                while (barDistanceDataTiem > 0.01)
                {
                    barDistanceDataTiem -= 0.01;
                    Player2BarDistance += barOneScecondAdd * 0.01f;
                    
                    if (Player2BarDistance >= barMaxDistance)
                    {
                        Player2BarDistance = barMaxDistance;
                    }
                }
            }
            if (Player1BarDistance < barMaxDistance)
            {
                player1BarDistanceDataTiem += Time.deltaTime;
                while (player1BarDistanceDataTiem > 0.01)
                {
                    player1BarDistanceDataTiem -= 0.01;
                    Player1BarDistance += barOneScecondAdd * 0.01f;
                    if (Player1BarDistance >= barMaxDistance)
                    {
                        Player1BarDistance = barMaxDistance;
                    }
                }
            }
        }

        // Escape toggles the pause popup unless the game is waiting. ResumeButton also closes the
        // same popup.
        if(Input.GetKeyDown(KeyCode.Escape)&&!wait)
        {
            if(popUp.activeSelf == false)
            {
                popUp.SetActive(true);
            GamePause();                
            }else
            {
                popUp.SetActive(false);
                GameResume();                
            }
        }
    }

    public Sprite GetSprite(string spriteName)
    {
        return spriteManager.GetSprite(spriteName);
    }
    public Sprite GetSprite(BlockType blockType)
    {
        return spriteManager.GetSprite(blockType);
    }
    public Sprite GetSprite(BallType ballType)
    {
        return spriteManager.GetSprite(ballType);
    }

    public void SettingGame(Dictionary<int, BlockData[]> mapData)
    {
        blockManager.CreateBlock(mapData);
    }
    public void BlocksDelete()
    {
        blockManager.BlockDelete();
    }

    public void EditorModeChange()
    {
        AllBallRemove();
        blockManager.BlockDelete();
    }
    
    public void SetEditorMode()
    {
        editorMode = true;
        gameStartPanel.SetActive(false);
        play = false;
    }

//게임 시작
    public void GameStart()
    {
        //에디터모드가 아니라면
        if (!editorMode)
        {
            gameStartPanel.SetActive(false);
        }
        
        ///미션때문에 추가된 부분
        if(!editorMode)
        {
            // Outside editor mode, the gauge rate, max and delay are read from CManager each time
            // a game starts.
            barOneScecondAdd = CManager.instance.barOneSecondAdd;
            barMaxDistance = CManager.instance.barMaxDistance;
            barDurationTime = CManager.instance.barDurationTime;
        }
        
        bottonCollider.SetActive(false);
        topCollider.SetActive(false);
        
        ballCount = 5; //5개의 공으로 시작
        StarNum = 0;
        Coin = 0;
        // On the first game, the tutorial panel is shown and no ball is served. TutoEnd hides the
        // panel and serves the opening ball.
        if(CManager.instance.firstGame == false)
        {
            tutoPanel.SetActive(false);
            NormalBallCreate();
        }else
        {
            tutoPanel.SetActive(true);
        }

        // Set through the properties so the gauge UI refreshes as well.
        Player1BarDistance = barMaxDistance;
        Player2BarDistance = barMaxDistance;

        FirstScoreUiSetting();
    }

    //게임 일시정지
    public void GamePause()
    {
        if (editorMode)
            return;

        for (int i = 0; i < ballList.Count; i++)
        {
            ballList[i].GamePause();
        }
        barDrag[0].Pause();
        barDrag[1].Pause();
    }

    //게임 다시 시작
    public void GameResume()
    {
        if (editorMode)
            return;

        for (int i = 0; i < ballList.Count; i++)
        {
            ballList[i].GameResume();
        }
        barDrag[0].Resume();
        barDrag[1].Resume();
    }

    //게임 리셋
    public void GameReset()
    {
        if (editorMode)
            return;

        // Ready removes the balls and refills the gauges, and the blocks are reset in place.
        // ReStart then calls GameStart to serve again.
        play = false;
        Ready();                               //준비 상태로 전환

        if (!editorMode)
        {
            gameStartPanel.SetActive(true);  //시작 패널  활성화
        }
        blockManager.Resetting();
    }

    //준비
    public void Ready()
    {
        if (editorMode)
            return;

        AllBallRemove();  //모든 공 제거
        Player1BarDistance = barMaxDistance;
        Player2BarDistance = barMaxDistance;
        ballCount = 5;
        barDrag[0].Ready();              //Player1 바 준비
        barDrag[1].Ready();              //Player2 바 준비
    }

    public void SetBallCountUi(int ballCount)
    {
        ballCountText.text = ballCount.ToString();
    }

    void FirstScoreUiSetting()
    {
        if (editorMode)
        {
            return;
        }

        score[0] = 0;
        score[1] = 0;
        playerScoreText[0].text = "0";
        playerScoreText[1].text = "0";
    }

    public void ScoreUiSetting(Player winPlayer, int addScore)
    {
        // The Player value indexes the two-element score array, so Player1 and Player2 must cast
        // to 0 and 1.
        score[(int)winPlayer] += addScore;
        
        if (winPlayer == Player.Player1)
        {
            playerScoreText[0].text = score[(int)winPlayer].ToString();
            playerScoreUpAni[0].SetTrigger("ScoreUp");
        }
        else
        {
            playerScoreText[1].text = score[(int)winPlayer].ToString();
            playerScoreUpAni[1].SetTrigger("ScoreUp"); 
        }
    }

    /// <summary>
    /// 공이 나갔을 때 게임에 관녀된 함수들 실행
    /// </summary>
    void BallOut(CBall ball, Player winPlayer)
    {
        // Adds the leaving ball's score to the winner and drops it from ballList. The round ends
        // only when no ball is left. While ballCount is positive, the next ball goes to the
        // winner. With ballCount at 0 and scores at 3–3, a ball flagged as last is served and
        // ballCount drops to -1. Otherwise the higher score wins.
        Handheld.Vibrate();
        
        ScoreUiSetting(winPlayer,ball.GetScore());

        ballList.Remove(ball);

        
        if(ballList.Count <= 0)
        {
            play = false;

            barDrag[0].PlayEnd();
            barDrag[1].PlayEnd();

            if(ballCount > 0)
            {
                Player1BarDistance = barMaxDistance;
                Player2BarDistance = barMaxDistance;
                BallCreate(winPlayer,false);
            }   
            else if(score[0] == score[1])
            {
                Player1BarDistance = barMaxDistance;
                Player2BarDistance = barMaxDistance;
                BallCreate(winPlayer,true);
            }
            else
            {
                Debug.Log("GameOver");
                if(!editorMode)
                {
                    // The scores cannot be equal here, so the ternary only picks between two
                    // different totals.
                    endPanel.GameEnd(score[0]>score[1]?Player.Player1:Player.Player2);
                }
            }
        }
    }

    void NormalBallCreate()
    {
        if(stataData != null)
        {
            // A start ball type of 0 serves one ball with a randomly chosen Player;
            // Random.Range(0, 2) gives 0 or 1. Any other type serves a linked pair, where the
            // second ball is set up with a reference to the first and each ball uses one from
            // ballCount.
            if (stataData.GetStartBallType() == 0)
            {
                GameObject go = CObjectPool._current.GetObject(ballGo);

                CBall ball = go.GetComponent<CBall>();

                ballList.Add(ball);

                ball.BallSetting(BallOut, Random.Range(0, 2) == 0 ? Player.Player1 : Player.Player2 , false);

                ballCount--;
            }
            else
            {
                GameObject go = CObjectPool._current.GetObject(ballGo);
                CBall ball = go.GetComponent<CBall>();
                ballList.Add(ball);
                ball.TwoSecondBallSetting(BallOut);

                ballCount--;
                
                go = CObjectPool._current.GetObject(ballGo);
                CBall ballF = go.GetComponent<CBall>();
                ballList.Add(ballF);
                ballF.TwoFirstBallSetting(BallOut, ball);

                ballCount--;
            }   
        }
        else   
        {   
            // Without stage data, a single ball is served as for type 0.
            GameObject go = CObjectPool._current.GetObject(ballGo);

            CBall ball = go.GetComponent<CBall>();

            ballList.Add(ball);

            ball.BallSetting(BallOut, Random.Range(0, 2) == 0 ? Player.Player1 : Player.Player2 , false);

            ballCount--;
        }    
    }

    //다음 공 생성
    public void BallCreate(Player winPlayer, bool last)
    {
        // Each ball served this way costs one from ballCount. Balls spawned mid-play through
        // PlayerIngBallCreate do not.
        GameObject go = CObjectPool._current.GetObject(ballGo);

        CBall ball = go.GetComponent<CBall>();

        ballList.Add(ball);
        
        ball.BallSetting(BallOut, winPlayer, last);

        ballCount--;
    }

    public void PlayerIngBallCreate(Vector2 pos ,float angle, BallType ballType)
    {
        GameObject go = CObjectPool._current.GetObject(ballGo);

        CBall ball = go.GetComponent<CBall>();

        ballList.Add(ball);
        
        ball.AddBallSetting(BallOut, angle,pos,ballType);

        // A pooled level-up effect is also placed at the spawn point.
        GameObject levelUpEffect = CObjectPool._current.GetObject(ballLevelUpEffect);

        levelUpEffect.transform.position = pos;
    }

    ///<summary>
    ///플레이중인 모든 공 지워주기 - 게임중단시
    ///</summary>
    void AllBallRemove()
    {
        // Walks from the end, then clears the list, so every ball gets BallRemove before the list
        // is emptied.
        for(int i = ballList.Count-1; i >=0;i--)
        {
            ballList[i].BallRemove();
        }
        ballList.Clear();
    }
    public void ReStart()
    {
        GameReset();
        GameStart();
    }
    public void Lobby()
    {
        CManager.instance.NextScene("01Lobby");
    }

    public void ResumeButton()
    {
        popUp.SetActive(false);
        GameResume();
    }

    public void MapChoice()
    {
        CManager.instance.NextScene("01Lobby");
    }

    public void TutoEnd()
    {
        tutoPanel.SetActive(false);
        NormalBallCreate();
    }

    public Transform BallStartActionRingTf()
    {
        return ballStartActionRing;
    }
    public void AttackAreaStart(Player player)
    {
        // The Player value indexes attackAreaAni, so the array needs one animator per player, in
        // enum order.
        attackAreaAni[(int)player].SetBool("Attack",true);
    }
    public void AttackAreaEnd(Player player)
    {
        attackAreaAni[(int)player].SetBool("Attack",false);
    }
}
