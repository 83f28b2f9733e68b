/*
 * Holds the inspector settings for one spawn flight: its duration, the height and scale curves
 * over normalised time from 0 to 1, the start and end transforms, and a radius used by GetOffset.
 */
using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// 発生データ
    /// </summary>
    [System.Serializable]
    public class SpawnData
    {
        /// <summary>発生時間</summary>
        public float SpawnTime => m_SpawnTime;
        /// <summary>発生時の放物カーブ</summary>
        public AnimationCurve ParabolicCurve => m_ParabolicCurve;
        /// <summary>発生時のスケールカーブ</summary>
        public AnimationCurve ScaleCurve => m_ScaleCurve;
        /// <summary>発生位置</summary>
        public Transform Spawner => m_Spawner;
        /// <summary>登場位置</summary>
        public Transform Emitter => m_Emitter;
        /// <summary>ランダムの半径</summary>
        public float RandomRadius => m_RandomRadius;

        /// <summary>発生時間</summary>
        [SerializeField]
        [Header("発生時間")]
        private float m_SpawnTime = 0f;

        /// <summary>発生時の放物カーブ</summary>
        [SerializeField]
        [Header("発生時の放物カーブ")]
        private AnimationCurve m_ParabolicCurve = null;
        /// <summary>発生時のスケールカーブ</summary>
        [SerializeField]
        [Header("発生時のスケールカーブ")]
        private AnimationCurve m_ScaleCurve = null;

        /// <summary>発生位置</summary>
        [Header("発生位置")]
        [SerializeField]
        private Transform m_Spawner = null;
        /// <summary>登場位置</summary>
        [SerializeField]
        [Header("登場位置")]
        private Transform m_Emitter = null;
        /// <summary>ランダムの半径</summary>
        [SerializeField]
        [Header("ランダムの半径")]
        private float m_RandomRadius = 0f;

        /// <summary>
        /// 補正オフセットを取得
        /// </summary>
        /// <returns>補正オフセット</returns>
        public Vector3 GetOffset()
        {
            // ランダムな方向を作る
            var dir = Random.onUnitSphere;
            // Y方向を0に
            dir.y = 0f;
            // XZの長さを1にする
            dir.Normalize();

            // 長さをランダム指定
            dir *= Random.Range(0f, m_RandomRadius);

            // The random direction is flattened to the XZ plane and normalised, then scaled by a
            // uniform random length from 0 to the radius. A radius of 2 gives a point up to 2
            // units away on the ground plane, denser near the centre. A near-vertical draw
            // normalises to zero and gives no offset.
            return dir;
        }
    }
}
