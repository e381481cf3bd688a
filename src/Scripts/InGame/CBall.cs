/*
 * Moves a pooled ball around the field, bounces it off fences, player-drawn bars and blocks, and
 * reports when it leaves past the top or bottom. A setup method must run first. BallSetting and
 * TwoFirstBallSetting start a four-second countdown that Update drives through the game manager's
 * start panel and ring. When the countdown ends it releases this ball and any paired ball.
 * Direction is held both as ballAngle in degrees and as ballDir. Each bounce rebuilds ballDir from
 * the reflected angle after nudging it one degree either way. Bar hits that switch player count
 * toward level-ups, which raise speed and the score GetScore returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class CBall : MonoBehaviour {
  
  /// <summary>
  /// Gates movement in Update. It is set true when the countdown ends, by BallStart, by GameResume
  /// and by AddBallSetting.
  /// </summary>
  private bool ballStart = false;

  /// <summary>
  /// Identity of the last thing bounced off. BlockCollier ignores a block whose GetLastBlock equals
  /// it, so one block cannot bounce the ball twice in a row. Fence and bar hits overwrite it.
  /// </summary>
  private ILastBlock lastBlock;

  /// <summary>
  /// While this is non-null, Update counts fenceOutTime. After 0.5 seconds it snaps the ball onto
  /// the coordinate for that fence's side, then clears both fields.
  /// </summary>
  private CFence fenceOutCheck = null;
  private float fenceOutTime = 0;

  public BallType ballType = BallType.Ball_01_Normal;
  public SpriteRenderer ballSprite;
  public SpriteRenderer ballSpriteEffect;
  public Transform ballEffect;

  private BallOutCheck ballOutCheck;
  /// <summary>
  /// Bar hits whose owner differed from lastPlayer since the last level-up. BallLevelUp resets it.
  /// </summary>
  private int ballCount = 0;
  /// <summary>
  /// Owner of the most recent bar that changed hands. Star blocks credit their point to this
  /// player.
  /// </summary>
  private Player lastPlayer;

  public bool moveintStopOption;

  public float ballAngle = 90;
  private Vector2 startPos = new Vector2(0, -3);
  public float speed = 4;

  /// <summary>
  /// Second ball of a two-ball start. Only TwoFirstBallSetting sets it, and the end of this ball's
  /// countdown calls its BallStart.
  /// </summary>
  private CBall twoBall;

  public Vector3 ballDir = Vector3.zero;

  public GameObject effect;
  /// <summary>
  /// colliderType is the side of the block hit now. preColliderType is the side of the last
  /// accepted block bounce, so a second block bounce on the same side is skipped. Fence and bar
  /// hits and every setup method reset it to None.
  /// </summary>
  private ColliderType colliderType = ColliderType.None;
  private ColliderType preColliderType = ColliderType.None;

  private bool last;

  public bool BlockCheckOn {
    get { return blockCheckOn; }
    set { blockCheckOn = value; }
  }
  private bool blockCheckOn = true;

  /// <summary>
  /// Level runs from 1 to 4 and doubles as the score. ballLevelPoint is the number of bar owner
  /// changes needed per level.
  /// </summary>
  private int ballLevel = 1;
  private int ballLevelPoint = 5;

  private bool ballStartAction;
  private float ballStartActionTime = 3f;
  /// <summary>
  /// Counts the countdown steps 0 to 4 so each threshold in Update fires exactly once.
  /// </summary>
  private int ballStartActionNum;

  /// <summary>
  /// Resets this to a level-1 normal ball at the origin with speed 4. The angle is 270 for Player1
  /// and 90 otherwise, and lastPlayer is the given player. It then opens that player's attack area
  /// and starts the countdown.
  /// </summary>
  public void BallSetting(BallOutCheck ballOutCheck, Player player, bool last)
  {
    this.ballOutCheck = ballOutCheck;

    ballType = BallType.Ball_01_Normal;
    ballSprite.sprite = CGameManager.instance.GetSprite(ballType);

    ballSpriteEffect.sprite = CGameManager.instance.GetSprite(ballType.ToString() + "_effect");
    ballSpriteEffect.enabled = false;

    ballStart = false;

    ballAngle = player == Player.Player1 ? 270 : 90;

    transform.position = new Vector3(0, 0, 0);
    lastPlayer = player;

    ballDir = Util.DirFromAngle(ballAngle);
    ballEffect.rotation = Util.GetRotFromVectors(ballEffect.localPosition, ballEffect.localPosition + ballDir);
    lastBlock = null;
    preColliderType = ColliderType.None;

    ballCount = 0;

    ballLevel = 1;
    ballLevelPoint = 5;

    speed = 4;

    this.last = last;

    CGameManager.instance.AttackAreaStart(player);

    StartActionStart();
  }

  /// <summary>
  /// Sets a 4-second timer and raises the manager's wait flag. It shows the ring at scale 6 (6 ×
  /// 4/4), which Update then shrinks as time runs down.
  /// </summary>
  private void StartActionStart()
  {
    ballStartAction = true;
    ballStartActionTime = 4;
    ballStartActionNum = 0;

    CGameManager.instance.wait = true;

    CGameManager.instance.startPanel.BallWait(last, CGameManager.instance.ballCount);

    CGameManager.instance.BallStartActionRingTf().gameObject.SetActive(true);
    CGameManager.instance.BallStartActionRingTf().localScale = new Vector3(6 * (4 / ballStartActionTime), 6 * (4 / ballStartActionTime), 1);
  }

  /// <summary>
  /// Prepares the first of two balls at (0, 2), aimed at 90 degrees, with lastPlayer Player2. It
  /// keeps the partner so the countdown's end can start both together.
  /// </summary>
  public void TwoFirstBallSetting(BallOutCheck ballOutCheck, CBall twoBall)
  {
    this.ballOutCheck = ballOutCheck;

    ballType = BallType.Ball_01_Normal;
    ballSprite.sprite = CGameManager.instance.GetSprite(ballType);

    ballSpriteEffect.sprite = CGameManager.instance.GetSprite(ballType.ToString() + "_effect");
    ballSpriteEffect.enabled = false;

    ballStart = false;

    ballAngle = 90;
    lastPlayer = Player.Player2;

    transform.position = new Vector3(0, 2, 0);

    ballDir = Util.DirFromAngle(ballAngle);
    ballEffect.rotation = Util.GetRotFromVectors(ballEffect.localPosition, ballEffect.localPosition + ballDir);
    lastBlock = null;
    preColliderType = ColliderType.None;

    ballCount = 0;
    ballLevel = 1;
    ballLevelPoint = 5;

    speed = 4;

    this.twoBall = twoBall;

    last = false;

    StartActionStart();
  }

  /// <summary>
  /// Mirror of the first ball: it sits at (0, -2), aimed at 270, owned by Player1. It starts no
  /// countdown and stays still until the partner's countdown calls BallStart.
  /// </summary>
  public void TwoSecondBallSetting(BallOutCheck ballOutCheck)
  {
    this.ballOutCheck = ballOutCheck;

    ballType = BallType.Ball_01_Normal;
    ballSprite.sprite = CGameManager.instance.GetSprite(ballType);

    ballSpriteEffect.sprite = CGameManager.instance.GetSprite(ballType.ToString() + "_effect");
    ballSpriteEffect.enabled = false;

    ballStart = false;

    ballAngle = 270;
    lastPlayer = Player.Player1;

    transform.position = new Vector3(0, -2, 0);

    ballDir = Util.DirFromAngle(ballAngle);
    ballEffect.rotation = Util.GetRotFromVectors(ballEffect.localPosition, ballEffect.localPosition + ballDir);
    lastBlock = null;
    preColliderType = ColliderType.None;

    ballCount = 0;
    ballLevel = 1;
    ballLevelPoint = 5;

    speed = 4;
  }

  public void BallStart()
  {
    ballStart = true;
    ballSpriteEffect.enabled = true;
  }

  /// <summary>
  /// Spawns an extra ball that moves at once with no countdown. Its level and speed come from the
  /// type: Normal gives 1 and 4, Blue 2 and 5, Red 3 and 6, Yellow 4 and 7. Any other type keeps
  /// the level and speed the pooled object last had.
  /// </summary>
  public void AddBallSetting(BallOutCheck ballOutCheck, float angle, Vector3 pos, BallType ballType)
  {
    this.ballOutCheck = ballOutCheck;
    this.ballType = ballType;
    ballSprite.sprite = CGameManager.instance.GetSprite(ballType);
    ballSpriteEffect.sprite = CGameManager.instance.GetSprite(ballType.ToString() + "_effect");
    ballSpriteEffect.enabled = true;

    ballAngle = angle;
    transform.position = pos;

    ballDir = Util.DirFromAngle(ballAngle);
    ballEffect.rotation = Util.GetRotFromVectors(ballEffect.localPosition, ballEffect.localPosition + ballDir);
    lastBlock = null;
    preColliderType = ColliderType.None;

    ballCount = 0;
    switch (ballType)
    {
      case BallType.Ball_01_Normal:
        ballLevel = 1;
        ballLevelPoint = 5;
        speed = 4;
        break;
      case BallType.Ball_02_Blue:
        ballLevel = 2;
        ballLevelPoint = 5;
        speed = 5;
        break;
      case BallType.Ball_03_Red:
        ballLevel = 3;
        ballLevelPoint = 5;
        speed = 6;
        break;
      case BallType.Ball_04_Yellow:
        ballLevel = 4;
        ballLevelPoint = 5;
        speed = 7;
        break;
    }

    ballStart = true;

    CGameManager.instance.soundManager.PlaySound(SoundType.BallCreateSound);
  }

  public int GetScore()
  {
    return ballLevel;
  }

  void Update()
  {
    if (ballStartAction)
    {
      ballStartActionTime -= Time.deltaTime;
      // The ring scale is 6 × remaining/4, so with 2 seconds left it is 3.
      CGameManager.instance.BallStartActionRingTf().localScale = new Vector3(6 * (ballStartActionTime / 4), 6 * (ballStartActionTime / 4), 1);

      // The steps fire below 3, 2 and 1 seconds, then launch below 0. The else-if chain plus
      // ballStartActionNum lets at most one step fire per frame, in order, even if a long frame
      // skips past several thresholds.
      if (ballStartActionTime < 3f && ballStartActionNum == 0)
      {

        CGameManager.instance.startPanel.BallNumberDown();
        CGameManager.instance.soundManager.PlaySound(SoundType.CountDown);
        ballStartActionNum = 1;
      }
      else if (ballStartActionTime < 2f && ballStartActionNum == 1)
      {
        CGameManager.instance.startPanel.BallNumberDown();
        CGameManager.instance.soundManager.PlaySound(SoundType.CountDown);
        ballStartActionNum = 2;
      }
      else if (ballStartActionTime < 1f && ballStartActionNum == 2)
      {
        CGameManager.instance.startPanel.BallNumberDown();
        CGameManager.instance.soundManager.PlaySound(SoundType.CountDown);
        ballStartActionNum = 3;
      }
      else if (ballStartActionTime < 0 && ballStartActionNum == 3)
      {
        ballStartAction = false;
        ballStartActionNum = 4;

        CGameManager.instance.startPanel.BallStart();
        CGameManager.instance.BallStartActionRingTf().gameObject.SetActive(false);
        // Clears wait, starts movement here and in any partner ball, and closes the attack area of
        // lastPlayer.
        CGameManager.instance.wait = false;

        ballStart = true;

        if (twoBall != null)
        {
          twoBall.BallStart();
        }

        ballSpriteEffect.enabled = true;

        CGameManager.instance.soundManager.PlaySound(SoundType.GameStartSound);

        CGameManager.instance.PlayStart();

        CGameManager.instance.AttackAreaEnd(lastPlayer);
      }
    }



    // Movement and the out-of-field checks only run while the manager reports play. The countdown
    // above runs regardless.
    if (!CGameManager.instance.Play)
      return;

    if (ballStart)
    {
      // Moves speed units per second along ballDir, in the transform's own space since Translate
      // defaults to Space.Self.
      transform.Translate(ballDir * speed * Time.deltaTime);

      if (!BlockCheckOn)
      {
        BlockCheckOn = true;
      }

      if (fenceOutCheck != null)
      {
        fenceOutTime += Time.deltaTime;
        if (fenceOutTime > 0.50f)
        {
          if (fenceOutCheck.GetFenceDir() == FenceDir.Left)
          {
            transform.position = new Vector3(-3.45f, transform.position.y);

          }
          else if (fenceOutCheck.GetFenceDir() == FenceDir.Right)
          {
            transform.position = new Vector3(3.45f, transform.position.y);

          }
          else if (fenceOutCheck.GetFenceDir() == FenceDir.Top)
          {
            transform.position = new Vector3(transform.position.x, 6.25f);

          }
          else
          {
            transform.position = new Vector3(transform.position.x, -6.25f);

          }

          fenceOutCheck = null;
          fenceOutTime = 0;
          Debug.Log("탈출 성공");
        }
      }
    }

    // Crossing y = -7 reports Player2 to ballOutCheck and crossing y = 7 reports Player1. In both
    // cases the object goes back to the pool.
    if (transform.position.y < -7)
    {
      ballOutCheck(this, Player.Player2);
      CObjectPool._current.PoolObject(gameObject);
      CGameManager.instance.soundManager.PlaySound(SoundType.BlockOut);
    }
    if (transform.position.y > 7)
    {
      ballOutCheck(this, Player.Player1);
      CObjectPool._current.PoolObject(gameObject);
      CGameManager.instance.soundManager.PlaySound(SoundType.BlockOut);
    }
  }

  public void BallRemove()
  {
    CObjectPool._current.PoolObject(gameObject);
  }

  /// <summary>
  /// Always clears ballCount. Below level 4 it raises the level and maps it to BallType by enum
  /// index (level 2 gives index 1). It then adds 1 to speed and spawns the level-up effect. At
  /// level 4 only the count reset happens.
  /// </summary>
  private void BallLevelUp()
  {
    ballCount = 0;

    if (ballLevel < 4)
    {
      ballLevel++;
      ballLevelPoint = 5;

      ballType = (BallType)(ballLevel - 1);
      ballSprite.sprite = CGameManager.instance.GetSprite(ballType);
      ballSpriteEffect.sprite = CGameManager.instance.GetSprite(ballType.ToString() + "_effect");

      speed += 1;

      CGameManager.instance.soundManager.PlaySound(SoundType.BallLevelUpSound);
      GameObject levelUpEffect = CObjectPool._current.GetObject(CGameManager.instance.ballLevelUpEffect);
      levelUpEffect.transform.position = transform.position;
    }
  }

  private void OnCollisionEnter2D(Collision2D collision)
  {
    // Only the velocity component heading into the fence is flipped. A ball already moving away
    // from it keeps its direction, so it cannot be turned back into the wall.
    if (collision.gameObject.tag == "Fence")
    {
      CFence fence = collision.gameObject.GetComponent<CFence>();
      lastBlock = fence.GetLastBlock();

      preColliderType = ColliderType.None;

      Vector2 dirVec = ballDir;
      if (fence.fenceDir == FenceDir.Top)
      {
        if (dirVec.y > 0)
        {
          dirVec.y = -dirVec.y;
          ballDir = dirVec;
        }
      }
      else if (fence.fenceDir == FenceDir.Left)
      {
        if (dirVec.x < 0)
        {
          dirVec.x = -dirVec.x;
          ballDir = dirVec;
        }
      }
      else if (fence.fenceDir == FenceDir.Right)
      {
        if (dirVec.x > 0)
        {
          dirVec.x = -dirVec.x;
          ballDir = dirVec;
        }
      }
      else
      {
        if (dirVec.y < 0)
        {
          dirVec.y = -dirVec.y;
          ballDir = dirVec;
        }
      }

      ballAngle = Util.GetAngle360(Vector2.zero, ballDir);
      // Random.Range(0, 2) returns 0 or 1, so 0 adds one degree and 1 subtracts one. This keeps
      // repeated bounces from locking into the same path.
      ballAngle += (Random.Range(0, 2) <= 0 ? 1 : -1);
      ballAngle = Util.AngleChange360(ballAngle);

      ballDir = Util.DirFromAngle(ballAngle);
      ballDir = ballDir.normalized;

      ballEffect.rotation = Util.GetRotFromVectors(ballEffect.localPosition, ballEffect.localPosition + ballDir);

      CGameManager.instance.soundManager.PlaySound(SoundType.BlockSound);
    }
  }

  private void OnTriggerEnter2D(Collider2D collision)
  {
    if (collision.tag == "Bar")
    {
      CBarCollider bar = collision.gameObject.GetComponent<CBarCollider>();
      lastBlock = bar.GetLastBlock();

      preColliderType = ColliderType.None;

      // Reverses the travel angle before reflecting about the bar's angle; for example 30 becomes
      // 210, and 200 becomes 20.
      float rotate = ballAngle > 180 ? ballAngle - 180 : ballAngle + 180;
      float barAngle = bar.GetAngle(transform);

      ballAngle = Util.ReflectAngle(barAngle, rotate);

      ballAngle += (Random.Range(0, 2) <= 0 ? 1 : -1);

      ballAngle = Util.AngleChange360(ballAngle);

      ballDir = Util.DirFromAngle(ballAngle);
      ballDir = ballDir.normalized;

      ballEffect.rotation = Util.GetRotFromVectors(ballEffect.localPosition, ballEffect.localPosition + ballDir);

      // Only a change of bar owner counts. The same player bouncing the ball repeatedly never
      // levels it up.
      if (lastPlayer != bar.GetPlayer())
      {
        ballCount++;
        lastPlayer = bar.GetPlayer();
      }


      // Integer division means the level-up happens exactly when ballCount reaches ballLevelPoint:
      // 4 / 5 is 0, and 5 / 5 is 1.
      if (ballCount / ballLevelPoint > 0)
      {
        BallLevelUp();
      }

      CGameManager.instance.soundManager.PlaySound(SoundType.BarSound);
    }
  }

  /// <summary>
  /// Called with the block the ball touched. It first works out which side was hit and drops the
  /// hit if the ball is already moving away from that side; for a Top hit, ballDir.y &gt; 0 returns
  /// early.
  /// </summary>
  public void BlockCollier(CBlock block)
  {
    colliderType = block.CheckColliderType(transform.position);

    switch(colliderType)
    {
      case ColliderType.Top:
        if (ballDir.y > 0)
          return;
        break;

      case ColliderType.Left:
        if (ballDir.x < 0)
          return;
        break;

      case ColliderType.Right:
        if (ballDir.x > 0)
          return;
        break;

      case ColliderType.Bottom:
        if (ballDir.y < 0)
          return;
        break;
    }

    if (lastBlock == block.GetLastBlock())
    {
      return;
    }
    else
    {
      lastBlock = block.GetLastBlock();
    }

    // A bounce is considered only when the side differs from the previous accepted block bounce.
    // BlockColliderProcess then decides whether the ball turns. The reflection base is 0 degrees
    // for top and bottom and -90 for left and right.
    if (preColliderType == ColliderType.None || preColliderType != colliderType)
    {
      if (block.BlockColliderProcess(this))
      {
        float baseAngle = 0;
        if (colliderType == ColliderType.Right || colliderType == ColliderType.Left)
        {
          baseAngle = -90f;
        }

        float angle = ballAngle > 180 ? ballAngle - 180 : ballAngle + 180;

        ballAngle = Util.ReflectAngle(baseAngle, angle);

        ballAngle += (Random.Range(0, 2) <= 0 ? 1 : -1);

        ballAngle = Util.AngleChange360(ballAngle);

        ballDir = Util.DirFromAngle(ballAngle);
        ballDir = ballDir.normalized;

        ballEffect.rotation = Util.GetRotFromVectors(ballEffect.localPosition, ballEffect.localPosition + ballDir);

        preColliderType = colliderType;

        // A star block gives one point to the player whose bar last sent the ball.
        if (block.GetBlocktype() == BlockType.Block_08_Star)
        {
          CGameManager.instance.ScoreUiSetting(lastPlayer, 1);
        }
      }

      // The hit effect plays even when BlockColliderProcess declined the bounce, as long as the
      // side and repeat checks passed.
      PlayEffect(transform.position, block.EffectColor(), colliderType);
    }
  }
    private void PlayEffect(Vector3 pos, Color color, ColliderType colliderType)
    {
        GameObject effectOb = CObjectPool._current.GetObject(effect);
        effectOb.transform.position = pos;
        CEffect effectComponent = effectOb.GetComponent<CEffect>();
        effectComponent.PlayEffect(colliderType, color);
    }

    /// <summary>
    /// Resume and pause only toggle movement and the trail sprite. Countdown and play state live in
    /// the game manager.
    /// </summary>
    public void GameResume()
    {
        ballStart = true;
        ballSpriteEffect.enabled = true;
    }

    public void GamePause()
    {
        ballStart = false;
        ballSpriteEffect.enabled = false;
    }


  /// <summary>
  /// Places the ball at startPos (0, -3) aimed at 90 degrees. It does not start it or touch its
  /// level or speed.
  /// </summary>
  public void Ready()
  {
    ballAngle = 90;
    transform.position = startPos;
    ballDir = Util.DirFromAngle(ballAngle);
    ballEffect.rotation = Util.GetRotFromVectors(ballEffect.localPosition, ballEffect.localPosition + ballDir);
  }

  /// <summary>
  /// Returns the angle shifted 5 degrees up or down with equal chance.
  /// </summary>
  private float BallAngleRandom(float ballAngle)
  {
    return (Random.Range(0, 2) == 0 ? ballAngle - 5 : ballAngle + 5);
  }
}
