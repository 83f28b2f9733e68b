/*
 * Holds movement and hole-scaling tuning values as a ScriptableObject asset. Each serialized field
 * is exposed through a read-only property, so runtime code can read these values but not change
 * them.
 */
#region Namespaces.

using UnityEngine;

#endregion

[CreateAssetMenu(fileName = "PlayerParam", menuName = "ScriptableObjects/MainGame/PlayerParam")]
public class PlayerParam : ScriptableObject
{
    /// <summary>
    /// On mobile platforms, PlayerMover clamps the input magnitude to this value.
    /// </summary>
    [SerializeField,Header("最大入力距離")]
    float m_InputRangeMax;
    public float InputRangeMax => m_InputRangeMax;

    [SerializeField,Header("移動速度（m/s）")]
    float m_MoveSpeed;
    public float MoveSpeed => m_MoveSpeed;

    [SerializeField,Header("最高速度（m/s）")]
    float m_MaxSpeed;
    public float MaxSpeed => m_MaxSpeed;
    
    [SerializeField,Header("入力に対する追従度")]
    float m_MoveForceMultiplier;
    public float MoveForceMultiplier => m_MoveForceMultiplier;

    [SerializeField,Header("移動速度にかける倍率")]
    float m_MoveMag;
    public float MoveMag => m_MoveMag;

    [SerializeField,Header("穴のスケール変更時間")]
    float m_HoleScaleTime;
    public float HoleScaleTime => m_HoleScaleTime;
}
