/*
 * Coroutine that runs an action once after a delay counted in scaled game time by WaitForSeconds;
 * nothing happens until it is started.
 */
using System;
using System.Collections;
using UnityEngine;

public static partial class MonoBehaviourExtension
{
    /// <summary>Sec秒後にメソッドを実行</summary>
    private static IEnumerator ExecuteActionAfter( Action method, float delay )
    {
        yield return new WaitForSeconds( delay );

        method();
    }
}
