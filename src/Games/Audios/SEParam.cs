/*
 * Asset that stores one sound-effect entry per SEType, each with a clip, a volume and a
 * concurrency limit, and hands the entries out by type. GetData indexes the array by the enum's
 * integer value, so the array order must follow the enum order, with the None slot at index 0.
 */
using UnityEngine;
using UnityEngine.Audio;
using Common;
using System;

namespace Games.Audios
{
    [CreateAssetMenu(fileName = "SEParam", menuName = "ScriptableObjects/SEParam")]
    public class SEParam : ScriptableObject
    {
        /// <summary>
        /// クリップ情報。
        /// </summary>
        [Serializable]
        public class SEData
        {
            /// <summary>
            /// クリップ。
            /// </summary>
            public AudioClip Clip
            {
                get { return this.m_Clip; }
            }

            /// <summary>
            /// 音量。
            /// </summary>
            public float Volume
            {
                get { return this.m_Volume; }
            }

            /// <summary>
            /// 同時再生できる数。
            /// </summary>
            public int MaxPlayingCount
            {
                get { return this.m_MaxPlayingCount; }
            }

            [SerializeField, Header("クリップ")]
            private AudioClip m_Clip;

            [SerializeField, Header("音量"), Range(0.0f, 1.0f)]
            private float m_Volume;

            /// <summary>
            /// Defaults to 1, so a new entry plays at most one copy at a time unless raised;
            /// AudioManager drops requests beyond this limit.
            /// </summary>
            [SerializeField, Header("同時に再生可能な数")]
            private int m_MaxPlayingCount = 1;
        }

        [SerializeField, Header("SEリスト"), EnumIndex(typeof(SEType))]
        private SEData[] m_SoundEffects;

        /// <summary>
        /// 情報を取得します。
        /// </summary>
        public SEData GetData(SEType seType)
        {
            // A type whose value is past the array's end throws IndexOutOfRangeException. For
            // example, BossFight is 7, so the array needs at least 8 entries.
            return this.m_SoundEffects[(int)seType];
        }

        /// <summary>
        /// SE タイプ
        /// </summary>
        public enum SEType
        {
            None,

            // リザルト
            Win,
            Lose,

            // マップ
            FallenHole,

            // 敵
            Attack01,
            Attack02,
            Attack03,

            // Boss
            BossFight,
        }
    }
}
