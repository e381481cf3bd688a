/*
 * Each arrow key press takes an object from CObjectPool for the effect prefab and plays its
 * CEffect on the matching side in a fixed color: up gives Top in blue, left gives Left in green,
 * right gives Right in yellow, and down gives Bottom in cyan.
 */
using UnityEngine;

public class CTestEffect : MonoBehaviour
{
    public GameObject effect;
    void Start()
    {
        
    }
    void Update()
    {
        // GetKeyDown is true only in the frame a key goes down, so holding a key plays one effect,
        // and several keys pressed in one frame each play their own.
        if(Input.GetKeyDown(KeyCode.UpArrow))
        {
            GameObject e = CObjectPool._current.GetObject(effect);
            CEffect cEffect = e.GetComponent<CEffect>();
            cEffect.PlayEffect(ColliderType.Top , Color.blue);
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            GameObject e = CObjectPool._current.GetObject(effect);
            CEffect cEffect = e.GetComponent<CEffect>();
            cEffect.PlayEffect(ColliderType.Left , Color.green);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            GameObject e = CObjectPool._current.GetObject(effect);
            CEffect cEffect = e.GetComponent<CEffect>();
            cEffect.PlayEffect(ColliderType.Right, Color.yellow);
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            GameObject e = CObjectPool._current.GetObject(effect);
            CEffect cEffect = e.GetComponent<CEffect>();
            cEffect.PlayEffect(ColliderType.Bottom, Color.cyan);
        }
    }
}
