/*
 * Passes each 2D trigger entry on this object to its block.
 */
using UnityEngine;

public class CBlockColliderChecker : MonoBehaviour {

    [SerializeField]
    private CBlock block;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        block.TriggerEnter(collision);
    }
}
