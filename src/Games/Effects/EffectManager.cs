/*
 * Keeps a per-type pool of Effect instances and hands one out on each PlayEffect call. A pooled
 * effect counts as free when its GameObject is inactive. SearchUnusedEffect reactivates the first
 * free one, and only when none is free is a new copy instantiated from the EffectParam prefab and
 * added to the pool. Effects call RemoveEffectFromPool before destroying themselves, and Clear
 * destroys every pooled effect.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

namespace Games.Effects
{
    public class EffectManager : SingletonMonoBehaviour<EffectManager>
    {
        [SerializeField]
        private EffectParam m_EffectParam;

        private Dictionary<EffectParam.EffectType, List<Effect>> m_PoolEffect;

        /// <summary>
        /// エフェクトを再生します。
        /// </summary>
        /// <param name="type">エフェクトの種類。</param>
        /// <param name="pos">ポジション。</param>
        /// <param name="parent">親のトランスフォーム。</param>
        /// <param name="lifeTime">キャラクター削除後の削除時間。</param>
        /// <returns></returns>
        public Effect PlayEffect(EffectParam.EffectType type, Vector3 pos, Transform parent = null, float lifeTime = 0f)
        {
            // エフェクトをプールから捜索
            var pool = this.SafeGetPool(type);

            // プールの中身から未使用のものがあるかどうか確認
            Effect usedEffect = this.SearchUnusedEffect(pool);

            // 使用済みの場合はプールから取り出す
            if (usedEffect != null)
            {
                // Init sets the world position, so pos is a world-space point whatever parent is
                // given; a null parent places the effect at the scene root.
                usedEffect.transform.SetParent(parent);
                usedEffect.Init(type, this, pos, lifeTime);

                return usedEffect;
            }

            // プールになかった場合は生成
            var effectObj = this.SearchEffect(type);

            // 生成に失敗した場合
            if (effectObj == null)
            {
                return null;
            }

            // Effectクラス取得
            var effect = effectObj.GetComponent<Effect>();

            // 初期化
            if (effect != null)
            {
                effect.transform.SetParent(parent);
                effect.Init(type, this, pos, lifeTime);
            }

            // 登録
            pool.Add(effect);

            // If the prefab has no Effect component, effect is null here. That null was still
            // added to the pool and is returned to the caller; SearchUnusedEffect and Clear skip
            // null entries.
            return effect;
        }

        /// <summary>
        /// 指定したタイプのプールがなければ作る、あれば取得
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private List<Effect> SafeGetPool(EffectParam.EffectType type)
        {
            // Dictionaryがなければ
            if (this.m_PoolEffect == null)
            {
                // Created on first use, so the pool works even for calls made before any effect
                // has played.
                this.m_PoolEffect = new Dictionary<EffectParam.EffectType, List<Effect>>();
            }

            // ない場合はプール生成
            if (!this.m_PoolEffect.ContainsKey(type))
            {
                this.m_PoolEffect.Add(type, new List<Effect>());
            }

            return this.m_PoolEffect[type];
        }

        /// <summary>
        /// プールの中身がすべて使われているか捜索
        /// </summary>
        private Effect SearchUnusedEffect(List<Effect> pool)
        {
            // 使われていない(非表示の)エフェクトを表示し直して返す、全て使われていたらnull
            var unusedEffect = pool.Find(effect => effect != null && !effect.gameObject.activeSelf);
            if (unusedEffect != null)
            {
                // Reactivating here marks the effect as in use before it is returned, so the next
                // lookup skips it.
                unusedEffect.gameObject.SetActive(true);
            }
            return unusedEffect;
        }

        /// <summary>
        /// エフェクトをプールから削除
        /// </summary>
        public void RemoveEffectFromPool(EffectParam.EffectType type, Effect effect)
        {
            // Creates an empty pool if the type has none; an effect not in the list leaves it
            // unchanged.
            this.SafeGetPool(type).Remove(effect);
        }

        /// <summary>
        /// エフェクトを新規生成
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private GameObject SearchEffect(EffectParam.EffectType type)
        {
            // GetData indexes EffectParam's array by the type's integer value.
            EffectParam.EffectData effectData = this.m_EffectParam.GetData(type);

            // インスタンスの生成
            return Instantiate(effectData.Prefab);
        }

        /// <summary>
        /// エフェクトを全て削除します。
        /// </summary>
        public void Clear()
        {
            if (this.m_PoolEffect == null)
            {
                return;
            }

            // 管理しているエフェクトを削除
            foreach (KeyValuePair<EffectParam.EffectType, List<Effect>> pair in this.m_PoolEffect)
            {
                foreach (Effect effect in pair.Value)
                {
                    // 親と一緒に破棄されたエフェクトは除く
                    if (effect != null)
                    {
                        // Unity's null check also catches effects already destroyed together with
                        // a parent object.
                        Destroy(effect.gameObject);
                    }
                }

                pair.Value.Clear();
            }

            // Later PlayEffect calls rebuild pools through SafeGetPool.
            this.m_PoolEffect.Clear();
        }
    }
}
