/*
 * Steps the boss through its own state machine from Unity's Update. In Battle it attacks through
 * OnAttackAction each time its cool time elapses. ReceivedDamage moves it to Dead once HP reaches
 * zero, and after m_DeadTime the death trigger fires and OnDeadAction is raised. StartWin moves it
 * to WinMove, where it walks forward until its contact point hits a player-layer object, destroys
 * that object, then waits m_WinAttackTime and raises OnWinAction. SetMonsterParam must come before
 * Init, and Init before the first Update.
 */
using System;
using Common.StateManagment;
using DUCK;
using UnityEngine;
using UnityEngine.UI;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// バトルモンスター 敵
    /// </summary>
    public class BattleMonsterEnemy : BattleMonsterBase
    {
        /// <summary>
        /// ステータス
        /// </summary>
        private enum State
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,
            /// <summary>
            /// 戦闘中
            /// </summary>
            Battle,
            /// <summary>
            /// 死亡
            /// </summary>
            Dead,
            /// <summary>
            /// 勝利時の移動
            /// </summary>
            WinMove,
            /// <summary>
            /// 勝利時の攻撃
            /// </summary>
            WinAttack,
        }

        /// <summary>
        /// ヒットポイントのピボット
        /// </summary>
        public Transform HitPointPivot => m_HitPointPivot;

        [SerializeField]
        private Transform m_HitPointPivot;
        /// <summary>
        /// Seconds the Dead state waits before the death trigger and OnDeadAction.
        /// </summary>
        [SerializeField]
        private float m_DeadTime = 2.0f;
        [SerializeField]
        private float m_WinMoveSpeed = 1f;
        /// <summary>
        /// Seconds the WinAttack state waits before its attack trigger and OnWinAction.
        /// </summary>
        [SerializeField]
        private float m_WinAttackTime = 5.0f;

        private StateManager<int> m_StateManager = null;
        /// <summary>
        /// Shared timer for the Dead and WinAttack waits. Each resets it to zero when its wait
        /// ends.
        /// </summary>
        private float m_ElapsedTime = 0f;
        /// <summary>
        /// Used only by WinMoveState to look for a player-layer object.
        /// </summary>
        private Transform m_ContactPoint = null;


        /// <summary>
        /// 攻撃時のアクション
        /// </summary>
        public Action<float> OnAttackAction { get; set; } = null;
        /// <summary>
        /// 死亡時のアクション
        /// </summary>
        public Action OnDeadAction { get; set; } = null;
        /// <summary>
        /// 勝利時のアクション
        /// </summary>
        public Action OnWinAction { get; set; } = null;

        /// <summary>
        /// 毎フレーム更新
        /// </summary>
        private void Update()
        {
            this.m_StateManager.Update();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // Starts at the full HP from the param, so SetMonsterParam has to be called first.
            this.HP = this.m_MonsterParam.hp;

            this.m_StateManager = new StateManager<int>((int)State.Battle);
            this.m_StateManager.AddState((int)State.Battle, this.BattleState);
            this.m_StateManager.AddState((int)State.Dead, this.DeadState);
            this.m_StateManager.AddState((int)State.WinMove, this.WinMoveState);
            this.m_StateManager.AddState((int)State.WinAttack, this.WinAttackState);

            //入場時ダミー
            this.m_ModelRoot.gameObject.SetActive(false);
        }

        /// <summary>
        /// 接触ポイントをセット
        /// </summary>
        public void SetContactPoint(Transform contactPoint)
        {
            this.m_ContactPoint = contactPoint;
        }

        /// <summary>
        /// バトル開始
        /// </summary>
        public void StartBattle()
        {
            this.m_Animator.SetBool(BattleMonsterBase.ANIM_WALK, false);
            this.m_StateManager.SetState((int)State.Battle);

            // Adds a full param HP, then clamps to MaxHP, which is that same value. Any HP below
            // it therefore becomes full: 30 + 100 is clamped to 100.
            this.HP += this.m_MonsterParam.hp;
            if (this.HP > MaxHP)
            {
                this.HP = MaxHP;
            }
        }

        /// <summary>
        /// 勝ち演出を開始
        /// </summary>
        public void StartWin()
        {
            this.m_Animator.SetBool(BattleMonsterBase.ANIM_WALK, true);
            this.m_StateManager.SetState((int)State.WinMove);
        }
        
        /// <summary>
        /// バトル
        /// </summary>
        private int BattleState()
        {
            // Cool time builds up from frame deltas. With a cool time of 2 and 0.5 s frames, the
            // attack fires on the fourth frame and the timer restarts at zero.
            this.m_CoolTime += Time.deltaTime;
            if (this.m_CoolTime < this.m_MonsterParam.coolTime)
            {
                return 0;
            }

            this.m_Animator.SetTrigger(BattleMonsterBase.ANIM_ATTACK);
            this.m_CoolTime = 0f;
            this.OnAttackAction?.Invoke(this.m_MonsterParam.atk);
            
            return 0;
        }

        /// <summary>
        /// 死亡ステート
        /// </summary>
        private int DeadState()
        {
            this.m_ElapsedTime += Time.deltaTime;
            // The wait must be strictly exceeded. It ends by switching to None, which has no
            // handler added in Init.
            if (this.m_ElapsedTime <= this.m_DeadTime)
            {
                return 0;
            }

            this.m_ElapsedTime = 0f;
            this.m_Animator.SetTrigger(BattleMonsterBase.ANIM_DIE);

            this.OnDeadAction?.Invoke();
            this.m_StateManager.SetState((int)State.None);

            return 0;
        }
        
        /// <summary>
        /// 勝利時の移動
        /// </summary>
        private int WinMoveState()
        {
            this.transform.position += this.transform.forward * this.m_WinMoveSpeed * Time.deltaTime;
            
            // The helper returns the hit player object through out. That object is destroyed and
            // the walk stops.
            if (BattleCollisionHelper.CheckHitGameObject(
                this.m_ContactPoint, BattleConstant.PLAYER_LAYER_INDEX, out var player))
            {
                GameObject.Destroy(player);

                this.m_Animator.SetBool(BattleMonsterBase.ANIM_WALK, false);
                this.m_StateManager.SetState((int)State.WinAttack);
            }

            return 0;
        }

        /// <summary>
        /// 勝利時の攻撃
        /// </summary>
        private int WinAttackState()
        {
            this.m_ElapsedTime += Time.deltaTime;
            if (this.m_ElapsedTime <= this.m_WinAttackTime)
            {
                return 0;
            }

            this.m_ElapsedTime = 0f;

            this.m_Animator.SetTrigger(BattleMonsterBase.ANIM_ATTACK);
            
            this.OnWinAction?.Invoke();
            this.m_StateManager.SetState((int)State.None);

            return 0;
        }

        /// <summary>
        /// ダメージを受ける
        /// </summary>
        public void ReceivedDamage(float atk)
        {
            this.HP -= atk;

            if (this.HP <= 0f)
            {
                // Leaving Battle stops further attacks. The death callback waits for DeadState's
                // timer.
                this.m_StateManager.SetState((int)State.Dead);
            }
        }
    }
}
