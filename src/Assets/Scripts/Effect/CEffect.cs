/*
 * A pooled particle effect. PlayEffect orients, colours and activates it, and enabling it starts a
 * check that returns the object to CObjectPool once its particles are gone.
 */
using UnityEngine;
using System.Collections;

public class CEffect : MonoBehaviour
{
    private ParticleSystem _particleSystem;

    void Awake()
    {
            _particleSystem     = GetComponent<ParticleSystem>();
    }

    public void PlayEffect( ColliderType colliderType, Color color )
    {
        // Each step in the collider type value turns the emitter a further 90 degrees about Y; a
        // value of 2 gives 180.
        float zRot              = (int)colliderType * 90f;

        var shape               = _particleSystem.shape;
        shape.rotation          = new Vector3( 0f, zRot, 0f );

        var mainModule          = _particleSystem.main;
        mainModule.startColor   = color;

        gameObject.SetActive( true );
    }

    void OnEnable()
    {
        StartCoroutine( "CheckIfAlive" );
    }

    IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = this.GetComponent<ParticleSystem>();

        while( ps != null )
        {
            // Polls every half second; IsAlive(true) also counts particles in child systems.
            yield return YieldInstructionCache.WaitForSeconds( 0.5f );

            if( !ps.IsAlive( true ) )
            {
                CObjectPool._current.PoolObject( gameObject );
                break;
            }
        }
    }
}
