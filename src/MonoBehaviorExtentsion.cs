/*
 * Builds coroutines that wait a number of seconds and then call an action with zero, one or two
 * arguments. Nothing runs until the result is passed to StartCoroutine.
 */
using UnityEngine;
using System;
using System.Collections;

public static class MonoBehaviorExtentsion
{
    /// <summary>
    /// waitTime秒後にactionを呼ぶ（StartCoroutineに渡す）
    /// </summary>
    public static IEnumerator DelayMethod( this MonoBehaviour mono, float waitTime, Action action )
    {
        // WaitForSeconds uses scaled time, so Time.timeScale stretches or shrinks the delay.
        yield return new WaitForSeconds( waitTime );
        action();
    }

    public static IEnumerator DelayMethod< T >( this MonoBehaviour mono, float waitTime, Action< T > action, T t )
    {
        yield return new WaitForSeconds( waitTime );
        action( t );
    }

    public static IEnumerator DelayMethod< T1, T2 >( this MonoBehaviour mono, float waitTime, Action< T1, T2 > action, T1 t1, T2 t2 )
    {
        yield return new WaitForSeconds( waitTime );
        action( t1, t2 );
    }
}
