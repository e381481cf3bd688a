/*
 * Test ball that moves diagonally until CollisionBlock stops it and pushes it back out of a
 * block's left side.
 */
using UnityEngine;


public class CTest2Ball : MonoBehaviour
{
    public bool ballMove = true;
    private Vector3 moveDir = new Vector3(0.5f,0.5f,0);

    private CircleCollider2D _circleCollider2D;

    private void Awake()
    {
        _circleCollider2D = GetComponent<CircleCollider2D>();
    }
    void Start()
    {
        
    }

    void Update()
    {
        if (ballMove)
        {
            // moveDir has a length of about 0.71, so the ball moves about 3.54 units per second in
            // its local space.
            transform.Translate(moveDir * 5 * Time.deltaTime);
        }
    }


    public void CollisionBlock(Vector2 min , Vector2 max)
    {
        
        ballMove = false;
        Vector2 maxPos = (Vector2)transform.position + new Vector2(_circleCollider2D.radius, _circleCollider2D.radius);
        Vector2 minPos = (Vector2)transform.position - new Vector2(_circleCollider2D.radius, _circleCollider2D.radius);
        // Steps back along moveDir until the circle's right edge sits 0.01 left of the block's
        // min.x. For example, min.x 2, position x 1.9 and radius 0.5 give (2 - 2.41) / 0.5 =
        // -0.82, so outPos is (-0.41, -0.41), the new x is 1.49 and the right edge is at 1.99.
        Vector2 outPos = moveDir * ((min.x - (maxPos.x + 0.01f)) / moveDir.x);
        transform.position += new Vector3(outPos.x, outPos.y, 0);

        Debug.Log(min.y + " " + max.y + " " + minPos.y + " " + maxPos.y + " " + outPos.y + " " + transform.position.y);

    }
}
