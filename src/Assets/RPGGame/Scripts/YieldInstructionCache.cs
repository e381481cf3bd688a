/*
 * Caches coroutine yield instructions so repeated waits reuse one object: the end-of-frame and
 * fixed-update instances are shared statics, and WaitForSeconds instances are stored per duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Caching WaitForSeconds to reduce heap allocation
// WaitForSeconds 클래스 할당하는 것을 캐싱
internal static class YieldInstructionCache
{
    /// <summary>
    /// Keys compare by exact float equality, so 0.5f and 0.5000001f get separate cached entries.
    /// </summary>
    private class FloatComparer: IEqualityComparer<float>
    {
        bool IEqualityComparer<float>.Equals(float x, float y)
        {
            return x == y;
        }

        int IEqualityComparer<float>.GetHashCode(float obj)
        {
            return obj.GetHashCode();
        }
    }

    // 같은 시간 값의 WaitForSeconds는 딕셔너리에 저장해 두고 재사용한다.
    
    public static readonly WaitForEndOfFrame WaitForEndOfFrame = new WaitForEndOfFrame();
    public static readonly WaitForFixedUpdate WaitForFixedUpdate = new WaitForFixedUpdate();
    private static readonly Dictionary<float, WaitForSeconds> _timeInterval = new Dictionary<float, WaitForSeconds>(new FloatComparer());

    public static WaitForSeconds WaitForSeconds(float seconds)
    {
        WaitForSeconds wfs;
        
        // The first request for a duration creates and stores it, and later calls return that same
        // instance.
        if (!_timeInterval.TryGetValue(seconds, out wfs)) 
        {
            _timeInterval.Add(seconds, wfs = new WaitForSeconds(seconds));
        }
        
        return wfs;
    }
}
