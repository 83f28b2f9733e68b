/*
 * Pooled particle effect that places itself through Init and hides itself when finished, so that
 * EffectManager can reuse it. Update deactivates the object once the particle system's time
 * reaches its main duration, or when no ParticleSystem is found. Unity's stop callback deactivates
 * it as well. Stop(true) instead removes it from the pool and destroys it.
 */
using Common;
using UnityEngine;

namespace Games.Effects
{
    public class Effect : MonoBehaviour
    {
        private EffectParam.EffectType m_EffectType = EffectParam.EffectType.None;
        private EffectManager m_EffectManager;

        private ParticleSystem m_ParticleSystem;
        private float m_ElapsedTime;
        private float m_LifeTime;

        /// <summary>
        /// 開始時、通常１回目の更新前に実行
        /// </summary>
        void Start() { }

        /// <summary>
        /// 毎フレーム実行
        /// </summary>
        void Update()
        {
            if (m_ParticleSystem == null)
            {
                Dead();

                return;
            }

            if (m_ParticleSystem.time >= m_ParticleSystem.main.duration)
            {
                Dead();
            }
            else
            {
                m_ElapsedTime += Time.deltaTime;
            }
        }

        /// <summary>
        /// 削除通知
        /// </summary>
        private void OnDestroy() { }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public void Init(EffectParam.EffectType effectType, EffectManager effectManager, Vector3 position, float lifeTime = 0)
        {
            m_EffectType = effectType;
            m_EffectManager = effectManager;
            transform.position = position;
            m_LifeTime = lifeTime;

            // パーティクルシステムを取得
            m_ParticleSystem = GetComponent<ParticleSystem>();
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="isClear">削除するか。</param>
        public void Stop(bool isClear = false)
        {
            m_ParticleSystem.Stop();

            // 子をすべて削除
            if (isClear)
            {
                // エフェクト削除
                m_EffectManager.RemoveEffectFromPool(m_EffectType, this);

                // Children are detached first so that Destroy does not take them along with this
                // object.
                transform.DetachChildren();

                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// 廃棄
        /// </summary>
        void Dead()
        {
            // 非表示にしてプールで再利用できるようにする
            gameObject.SetActive(false);
        }

        /// <summary>
        /// エフェクト終了時に呼ばれるコールバック
        /// </summary>
        private void OnParticleSystemStopped()
        {
            // Unity calls this only when the particle system's main module stop action is set to
            // Callback.
            Dead();
        }        
    }
}
