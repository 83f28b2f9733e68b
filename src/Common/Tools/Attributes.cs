/*
 * Declares three field attributes for the inspector to draw differently. Only EnumIndexAttribute
 * carries data: the enum type whose names label array elements.
 */
using System;
using UnityEngine;

/// <summary>
/// 配列の要素をenumの名前で表示する
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumIndexAttribute : PropertyAttribute
{
    public Type EnumType { get; }

    public EnumIndexAttribute(Type enumType)
    {
        EnumType = enumType;
    }
}

/// <summary>
/// intをレイヤーとして表示する
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class LayerAttribute : PropertyAttribute { }

/// <summary>
/// インスペクターで値を確認する
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DebugViewAttribute : PropertyAttribute { }
