/*
 * Asset holding one prefab entry per EffectType, looked up by the enum's integer value, so the
 * array order must follow the enum order, with the None slot at index 0.
 */
using UnityEngine;
using Common;
using System;

namespace Games.Effects
{
    [CreateAssetMenu(fileName = "EffectParam", menuName = "ScriptableObjects/EffectParam")]
    public class EffectParam : ScriptableObject
    {
        /// <summary>
        /// エフェクト情報。
        /// </summary>
        [Serializable]
        public class EffectData
        {
            /// <summary>
            /// プレハブ。
            /// </summary>
            public GameObject Prefab
            {
                get { return this.m_Prefab; }
            }

            [SerializeField, Header("プレハブ")]
            private GameObject m_Prefab;
        }

        [SerializeField, Header("エフェクトリスト"), EnumIndex(typeof(EffectType))]
        private EffectData[] m_Effects;

        /// <summary>
        /// 情報を取得します。
        /// </summary>
        public EffectData GetData(EffectType key)
        {
            // BattleSpawn is 3, so the array needs at least 4 entries; a shorter array throws
            // IndexOutOfRangeException.
            return this.m_Effects[(int)key];
        }

        /// <summary>
        /// エフェクト再生タイミング
        /// </summary>
        public enum EffectType
        {
            /// <summary>
            /// Index 0; EffectManager gives it no special handling, so it is looked up like any
            /// other type.
            /// </summary>
            None,

            /// <summary>
            /// ゲームクリア演出
            /// </summary>
            GameClear,

            /// <summary>
            /// 攻撃
            /// </summary>
            Attack,

            /// <summary>
            /// 出撃 
            /// </summary>
            BattleSpawn,
        }
    }
}
