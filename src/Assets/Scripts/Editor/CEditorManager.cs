/*
 * Runs the stage editor as a scene-wide singleton. Start loads the saved stage collection and
 * builds the block palette, a 19 by 11 grid of CEditorBlock cells bound to stage 1, and one button
 * per saved stage, then applies editor mode. The current StateData is the stage being edited: grid
 * cells write into its BlockData directly, and the stage buttons and delete swap it. The save
 * paths file it into the collection and write that collection out through CStateDataControl. The
 * draging flag, ctrlOn and editorDrag are shared with the cells, palette and drag image, and the
 * mode toggle hands the map to CGameManager for test play.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CEditorManager : MonoBehaviour
{
    /// <summary>
    /// Shown for any block code of 0 or less, both by SetImg and by CEditorDrag.
    /// </summary>
    public Sprite                           noneImg;

    public GameObject                       editorMode;
    public GameObject                       playMode;
    public GameObject                       inGameUi;
    public GameObject                       startBallTypeUi;
    public GameObject                       screenShotUi;

    public Text                             playAndEditorModeText;

    public RectTransform                    blockTypeContent;
    public GameObject                       blockTypeGo;

    public CEditorDrag                      editorDrag;

    /// <summary>
    /// True from a palette or cell press until CEditorDrag.Off. Cells and palette entries only
    /// start a new drag while it is false.
    /// </summary>
    public bool                             draging;

    public GameObject                       editorBlockGo;
    [SerializeField]
    private Transform                       editorBlockParentTr;
    /// <summary>
    /// The stage being edited, or null when none is loaded; a new, unsaved stage has number 0.
    /// </summary>
    private StateData                       stateData;

    public Button                           playButton;
    public Button                           pauseButton;

    public GameObject                       editorOptionOb;
    public GameObject                       editorBottonColliderOb;
    public GameObject                       editorBasicChangeButtonOb;

    private bool                            editorModeOn                                        = true;

    /// <summary>
    /// Set while the stage-number field is open, so SaveStateData files the stage under the typed
    /// number instead of its current one.
    /// </summary>
    private bool                            stateNumModify;
    public InputField                       stateNumModInputField;
    public Text                             stateViewText;
    public GameObject                       stateViewGo;
    public Button                           deleteButton;

    private List<CEditorStateButton>        editorStateButtonList                               = new List<CEditorStateButton>();
    public ScrollRect                       editorStateScrollRect;
    public GameObject                       editorStateButtonGo;
    public RectTransform                    editorStateButtonParentTr;

    /// <summary>
    /// Offset of the first cell inside the grid parent; cells are 64 units apart in both
    /// directions.
    /// </summary>
    private float                           startY                                              = 32f;
    private float                           startX                                              = 8f;

    /// <summary>
    /// Keyed by row first, then column, matching the i and j loops in CreateEditorBlock.
    /// </summary>
    private Dictionary<int, Dictionary<int, CEditorBlock>>         editorBlocks;

    private TotalBlockListData              totalStateData;

    public Dictionary<PlayerOption, CEditorOption>      editorOptionData                        = new Dictionary<PlayerOption, CEditorOption>();

    public static CEditorManager            instance;

    /// <summary>
    /// Tracks left Control only while editor mode is on; CEditorBlock uses it to paint cells during
    /// a drag.
    /// </summary>
    public bool                             ctrlOn;

    public Toggle                           bottonColliderTog;
    /// <summary>
    /// Copied from the toggle and applied to the game only when GamePlay starts a fresh run.
    /// </summary>
    public bool                             bottonCollider;

    public int                              barMaxCountLevel;
    public int                              ballMaxCountLevel;
    public int                              barCoolTimeLevel;
    public int                              barMaxDistanceLevel;
    public int                              barDurationTimeLevel;
    public int                              barAreaLevel;

    public CEditorOptionChange              editorOptionChange;

    private CGameManager                    gameManager;

    /// <summary>
    /// Whether a test run has been started since the last reset, so that Play resumes the run
    /// instead of starting again.
    /// </summary>
    private bool                            testPlay;

    public Toggle[]                         startBallType;

    /// <summary>
    /// Assigned in Awake so other components can read instance in their Start.
    /// </summary>
    private void Awake()
    {
        instance                            = this;
    }

    private void Start()
    {
        // Order matters: the collection must be loaded before CreateEditorBlock and
        // CreateStateButton read it. ModeChange comes last because it relies on stateData and the
        // grid already existing.
        totalStateData      = CStateDataControl.EditorStateLoad();

        gameManager         = CGameManager.instance;
        gameManager.SetEditorMode();

        barMaxCountLevel        = 0;
        ballMaxCountLevel       = 0;
        barCoolTimeLevel        = 0;
        barMaxDistanceLevel     = 0;
        barDurationTimeLevel    = 0;
        barAreaLevel            = 0;

        CreateMenu();
        CreateEditorBlock();
        CreateStateButton();

        bottonColliderTog.interactable      = true;
        bottonCollider                      = bottonColliderTog.isOn;

        ModeChange();
    }

    private void Update()
    {
        if( editorModeOn )
        {
            if( Input.GetKeyDown( KeyCode.LeftControl ) )
            {
                ctrlOn                      = true;
            }

            if( Input.GetKeyUp( KeyCode.LeftControl ) )
            {
                ctrlOn                      = false;
            }
        }
    }

    /// <summary>
    /// Captures a 720 by 1280 image of the main camera into Assets/Resources/StateScreenShot, named
    /// "State" plus the stage number. A stage without a positive number is saved as State0.
    /// </summary>
    public void ScreenShotButton()
    {
        if( stateData != null )
        {
            if( stateData.GetStateNum() > 0 )
            {
                ScreenShot.ClickScreenShot( Camera.main, 720, 1280, "Assets/Resources/StateScreenShot", "State" + stateData.GetStateNum() );
            }
            else
            {
                ScreenShot.ClickScreenShot( Camera.main, 720, 1280, "Assets/Resources/StateScreenShot", "State0" );
            }
        }
    }

    /// <summary>
    /// The two start-ball toggles act as a pair. Switching one off turns the other on, which fires
    /// that toggle's own handler and records its type, so the stage takes the type of whichever
    /// toggle is left on.
    /// </summary>
    public void StartOneBallTypeChange()
    {
        if( startBallType[0].isOn )
        {
            stateData.SetStartBalltype( 0 );
        }
        else
        {
            startBallType[1].isOn       = true;
        }        
    }

    public void StartTwoBallTypeChange()
    {
        if( startBallType[1].isOn )
        {
            stateData.SetStartBalltype( 1 );
        }
        else
        {
            startBallType[0].isOn       = true;
        }
    }

    /// <summary>
    /// The first press starts a run and applies the bottom collider setting; later presses resume
    /// it until GameReset clears testPlay. The collider toggle is locked meanwhile so the setting
    /// cannot change mid-run.
    /// </summary>
    public void GamePlay()
    {
        playButton.interactable             = false;
        pauseButton.interactable            = true;

        if( testPlay )
        {
            gameManager.GameResume();
        }
        else
        {
            gameManager.GameStart();
            gameManager.bottonCollider.SetActive( bottonCollider );
            testPlay = true;
        }

        bottonColliderTog.interactable      = false;
    }

    public void GamePuase()
    {
        playButton.interactable             = true;
        pauseButton.interactable            = false;

        gameManager.GamePause();
    }

    public void GameReset()
    {
        testPlay                            = false;

        playButton.interactable             = true;
        pauseButton.interactable            = false;

        gameManager.GameReset();

        bottonColliderTog.interactable      = true;
    }

    public void ModeChangeButton()
    {
        editorModeOn        = !editorModeOn;
        ModeChange();
    }

    /// <summary>
    /// Editor mode shows the grid only when a stage is loaded, syncs the start-ball toggle to that
    /// stage and resets any test run. Play mode hides the editor, pauses and passes the current map
    /// to CGameManager, so the player must press Play to begin.
    /// </summary>
    private void ModeChange()
    {
        if( editorModeOn )
        {
            editorMode.SetActive( true );

            if( stateData != null )
            {
                editorBlockParentTr.gameObject.SetActive( true );
                startBallType[ stateData.GetStartBallType() ].isOn      = true;
            }
            else
            {
                editorBlockParentTr.gameObject.SetActive( false );
            }

            GameReset();

            gameManager.EditorModeChange();

            screenShotUi.SetActive( false );
            playAndEditorModeText.text  = "에디터 모드";
        }
        else
        {
            editorMode.SetActive( false );
            editorBlockParentTr.gameObject.SetActive( false );

            GamePuase();

            if( stateData != null )
            {
                gameManager.SettingGame( stateData.GetMapData() );
            }

            screenShotUi.SetActive( true );
            playAndEditorModeText.text = "플레이 모드";
        }        
    }

    /// <summary>
    /// Stage numbers can have gaps, so numbers are scanned upward from 1 until as many matches as
    /// the collection holds have been found. For example, stages {1, 3, 4} end the scan at 4 with
    /// three buttons. Existing buttons are relabelled, missing ones come from CObjectPool, and
    /// surplus ones are returned to it.
    /// </summary>
    private void CreateStateButton()
    {
        Dictionary<int, StateData> totalStateDic        = totalStateData.GetTotlBlockList();

        int totalCount                                  = totalStateDic.Count;

        int buttonCount                                 = 0;

        int stateNum                                    = 1;

        while( buttonCount < totalCount )
        {
            if( totalStateDic.ContainsKey( stateNum ) )
            {
                if( buttonCount < editorStateButtonList.Count )
                {
                    editorStateButtonList[ buttonCount ].Setting( stateNum );
                }
                else
                {
                    GameObject buttonGo         = CObjectPool._current.GetObject( editorStateButtonGo );
                    buttonGo.transform.SetParent( editorStateButtonParentTr );

                    CEditorStateButton stateButton          = buttonGo.GetComponent<CEditorStateButton>();
                    stateButton.Setting( stateNum );

                    editorStateButtonList.Add( stateButton );
                }

                buttonCount++;
            }

            stateNum++;
        }

        // Each removal shrinks the list, so index buttonCount always points at the next surplus
        // button until the list length equals buttonCount.
        while( buttonCount < editorStateButtonList.Count )
        {
            CEditorStateButton deleteData               = editorStateButtonList[ buttonCount ];

            editorStateButtonList.Remove( deleteData );

            CObjectPool._current.PoolObject( deleteData.gameObject );
        }

        // Content is laid out five buttons per row at 105 units each. For example, 12 buttons give
        // 12 / 5 + 1 = 3 rows and a height of 5 + 3 * 105 = 320. Scrolling is enabled only above
        // 15 buttons.
        editorStateScrollRect.vertical                  = totalCount > 15 ? true : false;

        editorStateButtonParentTr.localPosition         = Vector2.zero;
        editorStateButtonParentTr.sizeDelta             = new Vector2( editorStateButtonParentTr.sizeDelta.x, 5 + ( editorStateButtonList.Count / 5 + 1 ) * 105 );
    }

    /// <summary>
    /// Adds a palette entry for each block type value from 1 to 10, except that the ball type is
    /// expanded into four entries, one per BallType value 0 to 3. Entries are instantiated, not
    /// taken from the pool.
    /// </summary>
    private void CreateMenu()
    {
        for( int i = 1 ; i < 11 ; i++ )
        {
            if( (BlockType)i == BlockType.Block_09_Ball )
            {
                for( int j = 0 ; j < 4 ; j ++ )
                {
                    GameObject blockInfoGo              = Instantiate( blockTypeGo );

                    CEditorBlockInfo blockInfo          = blockInfoGo.GetComponent<CEditorBlockInfo>();

                    blockInfo.Setting( (BallType)j );
                    blockInfoGo.transform.SetParent( blockTypeContent );
                }
            }
            else
            {
                GameObject blockInfoGo              = Instantiate( blockTypeGo );

                CEditorBlockInfo blockInfo          = blockInfoGo.GetComponent<CEditorBlockInfo>();

                blockInfo.Setting( (BlockType)i );
                blockInfoGo.transform.SetParent( blockTypeContent );
            }
        }

        blockTypeContent.sizeDelta      = new Vector2( blockTypeContent.sizeDelta.x, 1960f );
    }

    /// <summary>
    /// Refreshes the existing grid from stateData rather than rebuilding it. Rows are taken by
    /// index from the map, up to the grid's row count, and each row's array length sets how many
    /// columns are written. With no stage it hides the grid and opens the number field at 0.
    /// </summary>
    private void BlockDataSetting()
    {
        if( editorBlocks != null )
        {
            if( stateData != null )
            {
                Dictionary<int, BlockData[]> blockDatas             = stateData.GetMapData();

                for( int i = 0 ; i < blockDatas.Count && i < editorBlocks.Count ; i++ )
                {
                    for( int j = 0 ; j < blockDatas[ i ].Length ; j ++ )
                    {
                        editorBlocks[ i ][ j ].DataChange( blockDatas[ i ][ j ] );
                    }
                }
                
                Debug.Log( "Check" );

                editorBlockParentTr.gameObject.SetActive( true );
                stateViewText.text                      = stateData.GetStateNum() + "";
                stateNumModInputField.text              = stateData.GetStateNum() + "";
                stateNumModInputField.gameObject.SetActive( false );
                stateViewGo.SetActive( true );

                if( stateData.GetStartBallType() == 0 )
                {
                    startBallType[0].isOn       = true;
                    startBallType[1].isOn       = false;
                }
                else
                {
                    startBallType[1].isOn       = true;
                    startBallType[0].isOn       = false;
                }
            }
            else
            {
                editorBlockParentTr.gameObject.SetActive( false );
                stateNumModInputField.gameObject.SetActive( true );
                stateViewGo.SetActive( false );

                stateNumModInputField.text              = "0";
            }
        }
    }

    /// <summary>
    /// Builds the 19 row by 11 column grid once from pooled cells and binds it to stage 1, or to
    /// empty cells when stage 1 does not exist. A cell at row i, column j sits at (8 + 64j, 32 +
    /// 64i), so row 2, column 3 is at (200, 160). The delete button is enabled only when a stage
    /// was found.
    /// </summary>
    private void CreateEditorBlock()
    {
        editorBlocks            = new Dictionary<int, Dictionary<int, CEditorBlock>>();

        stateData               = totalStateData.GetStageData( 1 );
        deleteButton.interactable       = stateData == null ? false : true;

        for( int i = 0 ; i < 19 ; i ++ )
        {
            Dictionary<int, CEditorBlock> blockLine = new Dictionary<int, CEditorBlock>();

            for( int j = 0 ; j < 11 ; j ++ )
            {
                GameObject createBlock      = CObjectPool._current.GetObject( editorBlockGo );
                createBlock.transform.SetParent( editorBlockParentTr );
                createBlock.transform.localPosition     = new Vector2( startX + ( j * 64f ), startY + ( i * 64f ) );

                CEditorBlock editorBlock    = createBlock.GetComponent<CEditorBlock>();

                if( stateData == null )
                {
                    editorBlock.FirstSetting( j, i, null );
                }
                else
                {
                    // GetDetailMap takes the column first, then the row.
                    editorBlock.FirstSetting( j, i, stateData.GetDetailMap( j, i ) );
                }

                blockLine.Add( j, editorBlock );
            }

            editorBlocks.Add( i, blockLine );
        }

        if( stateData == null )
        {
            Debug.Log( "StateData NUll" );

            editorBlockParentTr.gameObject.SetActive( false );
            stateNumModInputField.gameObject.SetActive( true );
            stateViewGo.SetActive( false );

            stateNumModInputField.text              = "0";
        }
        else
        {
            editorBlockParentTr.gameObject.SetActive( true );
            stateViewText.text              = stateData.GetStateNum() + "";
            stateNumModInputField.text      = stateData.GetStateNum() + "";
            stateNumModInputField.gameObject.SetActive( false );
            stateViewGo.SetActive( true );
        }
    }

    /// <summary>
    /// Starts a new stage numbered 0, clears the grid to its map and opens the number field, so the
    /// next SaveStateData must be given a number.
    /// </summary>
    public void CreateStateMap()
    {
        stateData       = new StateData( 0 );

        BlockDataSetting();

        StateNumModity();
    }

    /// <summary>
    /// Removes the current stage from the collection and falls back to stage 1, or to no stage,
    /// then refreshes the grid and the stage buttons.
    /// </summary>
    public void DeleteStateMap()
    {
        if( stateData != null )
        {
            if( totalStateData.DeleteStateData( stateData.GetStateNum() ) == false )
            {
                stateData       = null;
            }

            stateData               = totalStateData.GetStageData( 1 );

            BlockDataSetting();
            CreateStateButton();
        }
        else
        {
            Debug.Log( "삭제할 데이터가 없습니다." );
        }
    }

    /// <summary>
    /// Numbers the stage before adding it, so the stored data carries the key it is filed under. It
    /// then closes the number field, rebuilds the stage buttons and writes the whole collection
    /// out.
    /// </summary>
    private void Save( int stateInputNum )
    {
        stateData.SetStateNum( stateInputNum );
        totalStateData.AddStateData( stateInputNum, stateData );
        stateNumModify                      = false;
        stateNumModInputField.gameObject.SetActive( false );
        stateViewGo.SetActive( true );
        stateViewText.text                  = stateData.GetStateNum() + "";
        CreateStateButton();

        CStateDataControl.EditorStateSave( totalStateData );
    }

    /// <summary>
    /// When renumbering, the typed number must parse to 1 or more and be unused; text that is not a
    /// number parses to 0 and is rejected. An occupied number only logs, and nothing is saved.
    /// Without renumbering, the stage is re-added under its current number.
    /// </summary>
    public void SaveStateData()
    {
        if( stateData != null )
        {
            if( stateNumModify )
            {
                if( stateNumModInputField.text != string.Empty )
                {
                    int stateInputNum;
                    int.TryParse( stateNumModInputField.text, out stateInputNum ); //숫자가 아니면 0 (에러팝업)

                    if( stateInputNum > 0 )
                    {
                        if( totalStateData.GetStageData( stateInputNum ) == null )
                        {
                            // A stage already saved under a positive number is removed first, so
                            // renumbering moves it rather than copying it; stage 3 saved as 7
                            // leaves only 7.
                            if( stateData.GetStateNum() > 0 )
                            {
                                totalStateData.DeleteStateData( stateData.GetStateNum() );
                            }

                            Save( stateInputNum );

                            Debug.Log( "저장 성공" );
                        }
                        else
                        {
                            Debug.Log( "스테이지 N 번에 저장된 맵이 있습니다 덮어 쓰겠습니까?  확인 팝업" );
                        }
                    }
                    else
                    {
                        Debug.Log( "스테이지 번호가 1번부터 시작입니다. 에러팝업" );
                    }
                }
                else
                {
                    Debug.Log( "팝업 스테이지 번호 입력 안하셨습니다. 에러팝업" );
                }
            }
            else
            {
                totalStateData.AddStateData( stateData.GetStateNum(), stateData );
                stateNumModify                      = false;
                stateNumModInputField.gameObject.SetActive( false );
                stateViewGo.SetActive( true );
                stateViewText.text                  = stateData.GetStateNum() + "";
                CreateStateButton();

                CStateDataControl.EditorStateSave( totalStateData );

                Debug.Log( "저장 성공" );
            }
        }
        else
        {
            Debug.Log( "저장할 데이터가 없습니다." );
        }
    }

    public void StateNumModity()
    {
        stateNumModify              = true;
        stateNumModInputField.gameObject.SetActive( true );
        stateViewGo.SetActive( false );
    }

    /// <summary>
    /// A stage number that is not in the collection yields null, which BlockDataSetting treats as
    /// no stage loaded.
    /// </summary>
    public void StateChangeButton( int stateNum )
    {
        stateData                           = totalStateData.GetStageData( stateNum );
        stateNumModify                      = false;

        BlockDataSetting();
    }

    /// <summary>
    /// Decodes a block code as type = code / 100 and count = code % 100, and codes of 0 or less
    /// show noneImg with no text. Ball types choose their sprite by the BallType in the low two
    /// digits; other types use the type's own sprite. Only number and coin types show the count, so
    /// a number-type code ending in 05 shows 5.
    /// </summary>
    public void SetImg( int blockNumber, Image img, Text number )
    {
        if( blockNumber <= 0 )
        {
            img.sprite      = noneImg;
            number.enabled  = false;

            return;
        }

        BlockType blockType         = (BlockType)( blockNumber / 100 );
        int imgNumber               = blockNumber % 100;

        if( blockType == BlockType.Block_09_Ball )
        {
            img.sprite              = CGameManager.instance.GetSprite( blockType + "_" + (BallType)imgNumber );
        }
        else
        {
            img.sprite              = CGameManager.instance.GetSprite( blockType );
        }

        switch( blockType )
        {
            case BlockType.Block_02_Number:
                number.enabled          = true;
                number.text             = imgNumber + "";
                number.color            = Color.black;
                break;

            case BlockType.Block_01_Normal:
            case BlockType.Block_03_Indestructible:
            case BlockType.Block_04_NonPenetrationg:
            case BlockType.Block_05_Blue:
            case BlockType.Block_06_Red:
            case BlockType.Block_08_Star:
            case BlockType.Block_09_Ball:
            case BlockType.Block_10_RandomItem:
                number.enabled          = false;
                break;

            case BlockType.Block_07_Coin:
                number.enabled          = true;
                number.text             = imgNumber + "";
                number.color            = Color.black;
                break;

            default:
                number.enabled          = false;
                break;
        }
    }

    /// <summary>
    /// Records the toggle state; it takes effect the next time GamePlay starts a fresh run.
    /// </summary>
    public void BottonColliderToggle()
    {
        bottonCollider      = bottonColliderTog.isOn;
    }
}
