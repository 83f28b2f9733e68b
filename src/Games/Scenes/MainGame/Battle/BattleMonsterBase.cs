using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// バトルモンスターベース
    /// </summary>
    public abstract class BattleMonsterBase : MonoBehaviour
    {
        /// <summary>
        /// アニメーションID 歩き
        /// </summary>
        protected static readonly int ANIM_WALK = Animator.StringToHash("IsWalk");
        /// <summary>
        /// アニメーションID 攻撃
        /// </summary>
        protected static readonly int ANIM_ATTACK = Animator.StringToHash("Attack");
        /// <summary>
        /// アニメーションID 死亡
        /// </summary>
        protected static readonly int ANIM_DIE = Animator.StringToHash("Die");
        /// <summary>
        /// アニメーションID 喜び
        /// </summary>
        protected static readonly int ANIM_HAPPY = Animator.StringToHash("Happy");

        /// <summary>
        /// キャラクターのルート
        /// </summary>
        [SerializeField]
        protected Transform m_ModelRoot;
        /// <summary>
        /// アニメーター
        /// </summary>
        [SerializeField]
        protected Animator m_Animator;
        /// <summary>
        /// 現在のHP
        /// </summary>
        public float HP { get; protected set; } = 0f;
        /// <summary>
        /// 最大HP
        /// </summary>
        public float MaxHP => this.m_MonsterParam.hp;
        /// <summary>
        /// モンスターのパラメーター
        /// </summary>
        protected MonsterParam m_MonsterParam;
        /// <summary>
        /// クールタイム
        /// </summary>
        protected float m_CoolTime = 0f;

        /// <summary>
        /// モンスターパラメーターをセット
        /// </summary>
        public void SetMonsterParam(MonsterParam monsterParam)
        {
            // Both subclasses read hp from this parameter in Init, so it must be set before Init
            // runs.
            this.m_MonsterParam = monsterParam;
        }

        /// <summary>
        /// ダメージを受ける(HPが無くなったら死亡)
        /// </summary>
        public void ReceivedDamage(float atk, System.Action onDead)
        {
            // HP has no lower bound, so it can go negative. onDead runs on every call that leaves
            // HP at or below zero, including hits that land after HP has already reached zero.
            this.HP -= atk;

            if (this.HP <= 0f)
            {
                onDead?.Invoke();
            }
        }
    }
}
