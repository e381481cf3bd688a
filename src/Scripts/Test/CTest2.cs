/*
 * Exposes block, ball and angle settings to the inspector and stores itself as the static instance
 * in Awake, so if several exist the last one to wake wins; Start and Update do nothing.
 */
using UnityEngine;

public class CTest2 : MonoBehaviour
{
    public Transform block;
    public Transform ball;

    public BoxCollider2D blockBox;
    public CircleCollider2D ballCircle;

    public float ballAngle;
    [Range(0,360)]
    public float Textangle;

    [Range(0,360)]
    public float BlockAngle;

    public static CTest2 instance;

    public bool check;
    private void Awake()
    {
        instance = this;    
    }
    void Start()
    {
    
    }

    void Update()
    {
    }
}
