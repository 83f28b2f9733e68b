/*
 * MonoBehaviour helpers for toggling enabled, running an action after a delay, and coroutines that
 * wait or load a Resources asset and hand it to a callback.
 */
using System;
using System.Collections;
using UnityEngine;

public static partial class MonoBehaviourExtension
{
    public static void SetEnabled( this MonoBehaviour self, bool value )
    {
        self.enabled = value;
    }

    public static bool IsEnabled( this MonoBehaviour self )
    {
        return self.enabled;
    }

    public static void Invoke( this MonoBehaviour self, Action method, float delay )
    {
        // The coroutine is hosted by self, so it stops if self is destroyed or its GameObject is
        // deactivated.
        self.StartCoroutine( ExecuteActionAfter( method, delay ) );
    }

    /// <summary>Sec秒後に処理</summary>
    public static IEnumerator WaitForSeconds( this MonoBehaviour self, float second )
    {
        yield return new WaitForSeconds( second );
    }

    /// <summary>Sec秒後に処理</summary>
    public static IEnumerator WaitForSecondsRealtime( this MonoBehaviour self, float second )
    {
        // Unaffected by Time.timeScale, unlike WaitForSeconds.
        yield return new WaitForSecondsRealtime( second );
    }

    public static IEnumerator LoadAsync<T> ( this MonoBehaviour self, string filePath, Action<T> completed ) where T : UnityEngine.Object
    {
        var r = Resources.LoadAsync<T>( filePath );

        yield return r;

        // Runs once loading finishes; the cast gives null if nothing was loaded or the asset is
        // another type.
        completed( r.asset as T );
    }
}
