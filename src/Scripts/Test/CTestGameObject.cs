/*
 * Activates the GameObject this component is on when GameObjectTest is called.
 */
using UnityEngine;

public class CTestGameObject : MonoBehaviour
{
    public void GameObjectTest()
    {
        gameObject.SetActive(true);
    }
}
