#region Namespaces.

using UnityEngine;

#endregion

/// <summary>
/// FX/サイズアップを再生するクラス
/// </summary>
public class SizeupUI : SimpleAnimationUI
{
    
}
