/*
 * Test block that records its bounds in Start and, when an object named Ball_001 enters its
 * trigger, passes those bounds to that object's CTest2Ball.CollisionBlock.
 */
using UnityEngine;

public class CTestBlock : MonoBehaviour
{
    BoxCollider2D _boxCollider2D;

    private Vector2 boxSizeMin;
    private Vector2 boxSizeMax;


    private void Awake()
    {
        _boxCollider2D = GetComponent<BoxCollider2D>();
    }
    void Start()
    {
        // Bounds are the transform position plus or minus half the collider size, taken once, so
        // they stay fixed if the block moves later.
        boxSizeMin = (Vector2)transform.position - new Vector2(_boxCollider2D.size.x / 2f, _boxCollider2D.size.y / 2f);
        boxSizeMax = (Vector2)transform.position + new Vector2(_boxCollider2D.size.x / 2f, _boxCollider2D.size.y / 2f);
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name == "Ball_001")
        {
            CTest2Ball testBall = collision.GetComponent<CTest2Ball>();
            testBall.CollisionBlock(boxSizeMin, boxSizeMax);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.name == "Ball_001")
        {
        }
    }
}
