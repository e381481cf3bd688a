/*
 * Draws a player's bar as a two-point line with a box collider along it, fades it over its
 * lifetime and removes it when time runs out. Awake caches the LineRenderer and child
 * BoxCollider2D, which CreateBar needs. CreateBar sets the points, colors the line red for Player1
 * and blue otherwise, sizes the collider through SetCollider and starts the countdown. On expiry
 * Update calls barOutCheck and returns the object to the pool. GetAngle, reached by balls through
 * CBarCollider, gives the angle to reflect about, depending on whether the ball is on a long face
 * or an end.
 */
using UnityEngine;

public class CBar : MonoBehaviour {
  bool createBarIng = false;
  LineRenderer lineRenderer;
  float durationTime;
  float maxDurationTime;
  BoxCollider2D _boxCollider2D;

  float barAngle = 0;
  Vector2 barAngleVector;
  float barXSize;
  Vector2 barCenter;

  /// <summary>
  /// Angle from the first point to the second. It is the reflection base for hits on the long
  /// faces.
  /// </summary>
  float angle;

  /// <summary>
  /// Angles from the bar center to four corners offset 0.238 either side of the line. They split
  /// the circle around the center into top, bottom, left-end and right-end sectors.
  /// </summary>
  float checkTopLeftAngle;
  float checkTopRightAngle;
  float checkBottomLeftAngle;
  float checkBottomRightAngle;

  public LineRenderer topLeft;
  public LineRenderer topRight;
  public LineRenderer bottomLeft;
  public LineRenderer bottomRight;

  BarOutCheck barOutCheck;
  private Player player;

  /// <summary>
  /// Cleared by GamePause so the bar stops aging while the game is paused.
  /// </summary>
  bool barTimeDown = true;

  Color downColor = Color.white;
  private void Awake()
  {
    lineRenderer = GetComponent<LineRenderer>();
    _boxCollider2D = GetComponentInChildren<BoxCollider2D>();
  }

  private void Update()
  {
    if (createBarIng && barTimeDown)
    {
      durationTime -= Time.deltaTime;

      // Brightness runs from 1.0 at creation down to 0.4 at expiry, and alpha follows it. With
      // half the time left it is 0.5 × 0.6 + 0.4 = 0.7.
      float brightness = (durationTime / maxDurationTime) * 0.6f;
      brightness += 0.4f;
      downColor.r = brightness;
      downColor.g = brightness;
      downColor.b = brightness;
      downColor.a = brightness;

      lineRenderer.startColor = downColor;
      lineRenderer.endColor = downColor;

      if (durationTime <= 0)
      {
        barOutCheck(this);
        BarRemove();
      }
    }
  }

  public void CreateBar(Vector3 firsLinePos, Vector3 secondLinePos, float durationTime, BarOutCheck barOutCheck, Player player)
  {
    lineRenderer.enabled = true;
    lineRenderer.SetPosition(0, firsLinePos);
    lineRenderer.SetPosition(1, secondLinePos);

    this.barOutCheck = barOutCheck;
    barTimeDown = true;

    this.player = player;

    this.maxDurationTime = durationTime;
    this.durationTime = durationTime;

    angle = Util.GetAngle360(firsLinePos, secondLinePos);

    SetCollider();
    // colorGradient hands back a copy, so the edited keys only apply once the gradient is assigned
    // back.
    Gradient colorGradient = lineRenderer.colorGradient;
    GradientColorKey[] colorKeys = colorGradient.colorKeys;
    for (int i = 0; i < colorKeys.Length; i++)
    {
      colorKeys[i].color = player == Player.Player1 ? Color.red : Color.blue;
    }
    colorGradient.colorKeys = colorKeys;
    lineRenderer.colorGradient = colorGradient;
    createBarIng = true;
  }

  /// <summary>
  /// The collider is as long as the bar and 0.5 thick, centered on the midpoint and rotated to the
  /// bar's angle. barCenter is p0 - (p0 - p1)/2; for points (0,0) and (4,2) it is (2,1).
  /// </summary>
  private void SetCollider()
  {
    barAngle = Util.GetAngle360(lineRenderer.GetPosition(0), lineRenderer.GetPosition(1));
    barXSize = Vector3.Distance(lineRenderer.GetPosition(0), lineRenderer.GetPosition(1));
    barCenter = lineRenderer.GetPosition(0) - ((lineRenderer.GetPosition(0) - lineRenderer.GetPosition(1)) / 2);

    _boxCollider2D.enabled = true;
    _boxCollider2D.size = new Vector2(barXSize, 0.5f);
    _boxCollider2D.transform.localPosition = barCenter;
    _boxCollider2D.transform.localRotation = Quaternion.Euler(0, 0, barAngle);

    // Offsets of 0.238 perpendicular to the bar, one up and one down, used to place the four
    // corner points.
    Vector2 angleUpPos = Util.DirFromAngle(angle + 90) * 0.238f;
    Vector2 angleDownPos = Util.DirFromAngle(angle - 90) * 0.238f;
    checkTopLeftAngle = Util.GetAngle360(_boxCollider2D.transform.localPosition, new Vector3(lineRenderer.GetPosition(0).x + angleUpPos.x,
                                                                                               lineRenderer.GetPosition(0).y + angleUpPos.y));
    checkTopRightAngle = Util.GetAngle360(_boxCollider2D.transform.localPosition, new Vector3(lineRenderer.GetPosition(1).x + angleUpPos.x,
                                                                                               lineRenderer.GetPosition(1).y + angleUpPos.y));
    checkBottomLeftAngle = Util.GetAngle360(_boxCollider2D.transform.localPosition, new Vector3(lineRenderer.GetPosition(0).x + angleDownPos.x,
                                                                                                lineRenderer.GetPosition(0).y + angleDownPos.y));
    checkBottomRightAngle = Util.GetAngle360(_boxCollider2D.transform.localPosition, new Vector3(lineRenderer.GetPosition(1).x + angleDownPos.x,
                                                                                                 lineRenderer.GetPosition(1).y + angleDownPos.y));
    // Helper lines run from the center toward each corner at half the bar length; the two left
    // ones are switched off.
    topLeft.enabled = false;
    topLeft.SetPosition(0, barCenter);
    topLeft.SetPosition(1, (Vector3)barCenter + Util.DirFromAngle(checkTopLeftAngle) * barXSize * 0.5f);

    topRight.SetPosition(0, barCenter);
    topRight.SetPosition(1, (Vector3)barCenter + Util.DirFromAngle(checkTopRightAngle) * barXSize * 0.5f);

    bottomLeft.enabled = false;
    bottomLeft.SetPosition(0, barCenter);
    bottomLeft.SetPosition(1, (Vector3)barCenter + Util.DirFromAngle(checkBottomLeftAngle) * barXSize * 0.5f);

    bottomRight.SetPosition(0, barCenter);
    bottomRight.SetPosition(1, (Vector3)barCenter + Util.DirFromAngle(checkBottomRightAngle) * barXSize * 0.5f);
  }

  /// <summary>
  /// True when ballAngle lies in the sector from checkDown up to checkUp. If checkDown is larger,
  /// the sector wraps through 0/360; with 350 and 10, both 355 and 5 pass while 180 fails.
  /// </summary>
  private bool CheckUpDown(float checkDown, float checkUp, float ballAngle, string dirStr)
  {

    if (checkDown < checkUp)
    {
      if (checkDown <= ballAngle && checkUp > ballAngle)
      {
        return true; 
      } 
    }
    else
    {
      if (checkDown <= ballAngle || checkUp > ballAngle)
      {
        return true; 
      } 
    }
    return false;
  }

  /// <summary>
  /// Takes the ball's angle seen from the bar center. A top or bottom face hit returns the bar
  /// angle, and a hit on either end returns the angle 90 degrees less. If no sector matches, it
  /// falls back to the bar angle.
  /// </summary>
  private float CheckDir(Transform ballPos)
  {
    float ballAngle = Util.GetAngle360(barCenter, ballPos.position);

    if (CheckUpDown(Util.AngleChange360(checkTopRightAngle), Util.AngleChange360(checkTopLeftAngle), ballAngle, "Top"))
    {
      return angle;
    }

    if (CheckUpDown(Util.AngleChange360(checkBottomLeftAngle), Util.AngleChange360(checkBottomRightAngle), ballAngle, "Bottom"))
    {
      return angle;
    }


    if (CheckUpDown(Util.AngleChange360(checkBottomRightAngle), Util.AngleChange360(checkTopRightAngle), ballAngle, "Right"))
    {
      return angle - 90;
    }

    if (CheckUpDown(Util.AngleChange360(checkTopLeftAngle), Util.AngleChange360(checkBottomLeftAngle), ballAngle, "Left"))
    {
      return angle - 90;
    }

    return angle;
  }

  public float GetAngle(Transform ballPos)
  {
    return CheckDir(ballPos);
  }

  public void GameResume()
  {
    barTimeDown = true;
  }

  public void GamePause()
  {
    barTimeDown = false;
  }

  public Player GetPlayer()
  {
    return player;
  }

  /// <summary>
  /// Disables the line and collider before pooling, so a pooled bar can no longer be hit.
  /// </summary>
  public void BarRemove()
  {
    createBarIng = false;
    lineRenderer.enabled = false;
    _boxCollider2D.enabled = false;

    CObjectPool._current.PoolObject(gameObject);
  }
}
