/*
 * Sits on the bar's collider object and passes angle queries to the parent CBar, or to a CTestBar
 * when there is none. It serves as its own last-hit identity for the ball.
 */
using UnityEngine;

public class CBarCollider : MonoBehaviour, ILastBlock
{
  private CBar bar;
  private CTestBar testBar;

  private void Awake()
  {
    bar = GetComponentInParent<CBar>();
    testBar = GetComponentInParent<CTestBar>();
  }

  public float GetAngle(Transform ballPos)
  {
    if (bar == null)
    {
      return testBar.GetAngle(ballPos);
    }
    else
    {
      return bar.GetAngle(ballPos);
    }
  }

  public Player GetPlayer()
  {
    return bar.GetPlayer();
  }

  public ILastBlock GetLastBlock()
  {
    return this;
  }
}
