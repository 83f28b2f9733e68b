/*
 * Each Awake overwrites the shared Instance, so the most recently awakened object wins.
 */
using UnityEngine;

/// <summary>
/// シーンに一つだけ存在するMonoBehaviour
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// インスタンス
    /// </summary>
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
