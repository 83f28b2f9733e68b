/*
 * Runs one player-side battle monster as a per-frame state machine: Init registers the handlers
 * and parks it at None, Spawn flies it from its emitter to the spawner along curves, Move walks it
 * to the point given by SetMovePoint, Battle attacks on a cooldown, Dead removes it after a delay,
 * and Win idles. Update, Spawn and StartWin all use the state manager that Init creates, so Init
 * must come first. One timer, m_ElapsedTime, is shared by the spawn flight, the stagnation check
 * and the death delay, and SetMovePoint and the death callback reset it. Arrival, each attack and
 * death are reported through the three Action properties.
 */
using System;
using Common.StateManagment;
using Games.Audios;
using static Games.Audios.SEParam;
using Games.Effects;
using UnityEngine;
using UnityEngine.AI;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// 戦闘に参加しているモンスター
    /// </summary>
    public class BattleMonsterPlayer : BattleMonsterBase, ISpawnObject
    {
        /// <summary>
        /// ステート定義
        /// </summary>
        private enum State
        {
            /// <summary>
            /// No handler is registered for None, so Init leaves the monster here until Spawn or
            /// StartWin picks a state that has one.
            /// </summary>
            None,
            /// <summary>発生</summary>
            Spawn,
            /// <summary>移動中</summary>
            Move,
            /// <summary>戦闘中</summary>
            Battle,
            /// <summary>死</summary>
            Dead,
            /// <summary>勝利</summary>
            Win,
        }

        /// <summary>戦闘開始とみなす移動地点までの距離</summary>
        private const float ARRIVAL_DISTANCE = 0.1f;
        /// <summary>視線の回転の追従率</summary>
        private const float VIEW_ROTATION_RATE = 0.2f;

        /// <summary>ランダムなモンスターの攻撃音</summary>
        private static readonly SEType[] RandomAttackSEs;

        /// <summary>種別</summary>
        public int TypeId => m_TypeId;
        /// <summary>モンスターの戦闘に参加を開始したとき</summary>
        public Action OnStartBattleAction { get; set; }
        /// <summary>攻撃したとき</summary>
        public Action<float> OnAttackAction { get; set; }
        /// <summary>死んだ時</summary>
        public Action<int> OnDeadAction { get; set; }

        /// <summary>種別</summary>
        [SerializeField]
        private int m_TypeId = 0;
        /// <summary>NavMesh</summary>
        [SerializeField]
        private NavMeshAgent m_NavMeshAgent = null;

        /// <summary>膠着状態とみなす移動距離</summary>
        [SerializeField]
        private float m_StagnationDistance = 0f;
        /// <summary>膠着状態とみなす移動量の制限時間</summary>
        [SerializeField]
        private float m_StagnationTime = 0f;

        /// <summary>攻撃演出のピボット</summary>
        [SerializeField]
        private Transform m_AttackEffectPivot = null;
        /// <summary>攻撃演出の色</summary>
        [SerializeField]
        private Color m_AttackEffectColor = Color.white;
        /// <summary>攻撃演出の拡大率</summary>
        [SerializeField]
        private float m_AttackEffectScaleRate = 1f;

        /// <summary>死亡後の削除時間</summary>
        [SerializeField]
        private float m_DeadTime = 0f;

        /// <summary>ステートマネージャー</summary>
        private StateManager<int> m_StateManager = null;

        /// <summary>経過時間</summary>
        private float m_ElapsedTime = 0f;
        /// <summary>発生データ</summary>
        private SpawnData m_SpawnData = null;
        /// <summary>発生位置からの補正オフセット</summary>
        private Vector3 m_EmitterOffset = Vector3.zero;

        /// <summary>最終移動地点</summary>
        private Transform m_MovePoint = null;
        /// <summary>膠着状態とみなす位置</summary>
        private Vector3 m_StagnationPosition = Vector3.zero;

        /// <summary>アニメーションリスト</summary>
        [SerializeField]
        private AnimationList m_AnimationList = null;

        /// <summary>現在のモデル</summary>
        private MonsterModel CurrentMonsterModel => m_ModelRoot.GetComponentInChildren<MonsterModel>();

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Runs the current state's handler once. m_StateManager is created in Init, so calling
            // this before Init throws a NullReferenceException.
            m_StateManager.Update();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // ステートマネージャー初期化
            m_StateManager = new StateManager<int>();
            // Each handler returns the id of the state to be in after this frame, and handlers
            // return their own id or CurrState to stay put.
            m_StateManager.AddState((int)State.Spawn, SpawnState);
            m_StateManager.AddState((int)State.Move, MoveState);
            m_StateManager.AddState((int)State.Battle, BattleState);
            m_StateManager.AddState((int)State.Dead, DeadState);
            m_StateManager.AddState((int)State.Win, WinState);
            HP = MaxHP;

            // ステートを変更
            m_StateManager.SetState((int)State.None);
        }

        /// <summary>
        /// 移動地点設定
        /// </summary>
        /// <param name="movePoint">移動地点</param>
        public void SetMovePoint(Transform movePoint)
        {
            // 経過時間をリセット
            m_ElapsedTime = 0f;

            // 移動位置を設定
            m_MovePoint = movePoint;
        }

        /// <summary>
        /// 勝ち演出開始
        /// </summary>
        public void StartWin()
        {
            // This can be called from any state. The Win handler does nothing, so the Move and
            // Battle handlers stop running from the next update.
            m_StateManager.SetState((int)State.Win);
        }

        /// <summary>
        /// 発生
        /// </summary>
        /// <param name="spawnData">発生データ</param>
        public void Spawn(SpawnData spawnData)
        {
            // 発生データを設定
            m_SpawnData = spawnData;

            // 発生元の座標を元にオフセットを作る
            m_EmitterOffset = transform.position - m_SpawnData.Emitter.position;

            // 発生時の移動と大きさを設定
            m_StateManager.SetState((int)State.Spawn);
        }

        /// <summary>
        /// 発生中
        /// </summary>
        /// <returns>ステートId</returns>
        private int SpawnState()
        {
            // 経過時間の計測
            m_ElapsedTime = Mathf.Min(m_ElapsedTime + Time.deltaTime, m_SpawnData.SpawnTime);

            // 進行状況からvalueを作る
            float value = m_ElapsedTime / m_SpawnData.SpawnTime;

            // 発生位置の算出
            Vector3 position = Vector3.Lerp(m_SpawnData.Emitter.position + m_EmitterOffset, m_SpawnData.Spawner.position, value);
            // 放物線アニメーションから高さを作る
            float parabolicValue = m_SpawnData.ParabolicCurve.Evaluate(value);
            // The start point is the emitter plus the offset taken in Spawn, so it follows the
            // emitter if the emitter moves. With SpawnTime 0.5 and 0.25 s elapsed, value is 0.5
            // and the monster sits halfway to the spawner, lifted by the curve's value at 0.5.
            position += Vector3.up * parabolicValue;

            // 移動
            transform.position = position;

            // 大きさの算出
            float scaleValue = m_SpawnData.ScaleCurve.Evaluate(value);
            // 大きさの設定
            transform.localScale = Vector3.one * scaleValue;

            // 経過時間が出現時間を満たしていたら
            if (m_ElapsedTime >= m_SpawnData.SpawnTime)
            {
                // 移動開始
                return (int)State.Move;
            }

            // The monster stays in Spawn until the elapsed time reaches SpawnTime. The clamp above
            // keeps value at most 1, so the last frame lands on the curves' end values.
            return m_StateManager.CurrState;
        }

        /// <summary>
        /// 移動中
        /// </summary>
        /// <returns>ステートId</returns>
        private int MoveState()
        {
            // 持ち主の移動地点が見つからない場合は中断
            if (m_MovePoint == null)
            {
                // Without a move point nothing moves and the state stays Move until SetMovePoint
                // supplies one.
                return (int)State.Move;
            }

            // 移動地点に着いたら戦闘開始
            if (Vector3.Distance(transform.position, m_MovePoint.position) <= ARRIVAL_DISTANCE)
            {
                // Arrival is a 3D distance of at most 0.1, so a height gap can block it. The event
                // fires once because the state then leaves Move.
                OnStartBattleAction?.Invoke();
                return (int)State.Battle;
            }

            // NavMesh移動
            if (m_NavMeshAgent.isActiveAndEnabled)
            {
                // NavMeshの移動先を設定
                m_NavMeshAgent.SetDestination(m_MovePoint.position);

                // 取得した道のりが歩ける状態の道のりでない場合は中断
                if (m_NavMeshAgent.pathStatus != NavMeshPathStatus.PathComplete)
                {
                    // A partial or invalid path ends this frame early, skipping the stagnation
                    // timer and head turning.
                    return (int)State.Move;
                }
            }

            // 経過時間の計測
            m_ElapsedTime += Time.deltaTime;

            // 移動が膠着しているかチェック
            bool isStagnation = Vector3.Distance(transform.position, m_StagnationPosition) < m_StagnationDistance;

            // 膠着状態の場合
            if (isStagnation)
            {
                // 膠着状態の時間を越していたら
                if (m_ElapsedTime >= m_StagnationTime)
                {
                    // 経過時間をリセット
                    m_ElapsedTime = 0f;

                    // 膠着状態の位置を再指定
                    m_StagnationPosition = transform.position;

                    // アニメーション再生
                    m_AnimationList.CrossFadeAnimation(AnimationIndexTable.STAGNATION);
                }
            }
            // 膠着状態でない場合
            else
            {
                // 経過時間をリセット
                m_ElapsedTime = 0f;

                // 膠着状態の位置を更新
                m_StagnationPosition = transform.position;
            }

            // 現在のモデルのポインタを取得
            var currentModel = CurrentMonsterModel;

            // 実在するかチェック
            if (currentModel != null)
            {
                // ターゲットに対する回転量
                Quaternion targetRotation = Quaternion.LookRotation(m_MovePoint.position - currentModel.transform.position);

                // NavMeshが有効な場合
                if (m_NavMeshAgent.isActiveAndEnabled)
                {
                    // NavMeshの速度を取得
                    Vector3 navMeshVelocity = m_NavMeshAgent.velocity;

                    // テレポートを防ぐためにY方向を0か1にする
                    navMeshVelocity.y = navMeshVelocity.sqrMagnitude > 0f ? 1f : 0f;

                    // ターゲットの位置を指定
                    m_NavMeshAgent.SetDestination(transform.position + navMeshVelocity.normalized);

                    // ターゲットの方向に首を向ける共通処理
                    SetViewRotation(currentModel.HeadRoot, targetRotation);
                }
                // NavMeshが無効な場合
                else
                {
                    // 視線ターゲットの方向に視線を動かす共通処理
                    SetViewRotation(currentModel.HeadRoot, targetRotation);

                    // 移動速度に小さな値を指定
                    Move(0.01f);
                }
            }

            // Only the arrival check leaves Move. For example, with m_StagnationDistance 0.5 and
            // m_StagnationTime 2, staying within 0.5 units of the anchor for 2 s plays the
            // stagnation animation and restarts the timer from a new anchor. Moving 0.5 units or
            // more just re-anchors and resets the timer. The spawn flight leaves m_ElapsedTime at
            // SpawnTime, so that time counts too unless SetMovePoint has reset it since.
            return (int)State.Move;
        }

        /// <summary>
        /// 戦闘中
        /// </summary>
        /// <returns>ステートId</returns>
        private int BattleState()
        {
            // クールタイムが満ちたら攻撃
            m_CoolTime += Time.deltaTime;
            // m_CoolTime and m_MonsterParam come from the base class. With coolTime 1.5, the first
            // attack comes on the first frame at or past 1.5 s.
            if (m_CoolTime >= m_MonsterParam.coolTime)
            {
                // Resetting to zero drops any overshoot, so attacks drift slightly later than
                // exact multiples of coolTime.
                m_CoolTime = 0f;
                m_Animator.SetTrigger(ANIM_ATTACK);
                // This class applies no damage itself; listeners receive atk.
                OnAttackAction?.Invoke(m_MonsterParam.atk);
            }

            // Battle is left only from outside, through StartWin or the death callback in
            // ReceivedDamage.
            return (int)State.Battle;
        }

        /// <summary>
        /// 死亡確定状態
        /// </summary>
        /// <returns>ステートId</returns>
        private int DeadState()
        {
            // 経過時間を加算
            m_ElapsedTime += Time.deltaTime;

            // 死んだ時間を越していたら
            if (m_ElapsedTime >= m_DeadTime)
            {
                // 削除
                Destroy(gameObject);
            }

            // The death callback reset the timer, so the delay counts from death; with m_DeadTime
            // 0 the object is destroyed on the first Dead update. Unity destroys it after the
            // frame, so the state simply stays Dead until then.
            return m_StateManager.CurrState;
        }

        /// <summary>
        /// 勝利演出
        /// </summary>
        /// <returns>ステートId</returns>
        private int WinState()
        {
            // This handler does nothing and keeps Win, so leaving Win needs a SetState call from
            // outside, such as the death callback.
            return m_StateManager.CurrState;
        }

        /// <summary>
        /// 視線を目標の回転に向ける
        /// </summary>
        /// <param name="viewRoot">視線の元</param>
        /// <param name="targetRotation">目標の回転</param>
        private void SetViewRotation(Transform viewRoot, Quaternion targetRotation)
        {
            // Each call turns the head 20% of the remaining angle. A head 90° off becomes 72°,
            // then 57.6°, so the turn eases in and its speed depends on frame rate.
            viewRoot.rotation = Quaternion.Slerp(viewRoot.rotation, targetRotation, VIEW_ROTATION_RATE);
        }

        /// <summary>
        /// 移動地点に向けて移動
        /// </summary>
        /// <param name="speed">移動量</param>
        private void Move(float speed)
        {
            // MoveTowards never overshoots the point. MoveState passes 0.01 per call, not scaled
            // by frame time, so at 60 frames per second this is 0.6 units per second.
            transform.position = Vector3.MoveTowards(transform.position, m_MovePoint.position, speed);
        }

        /// <summary>
        /// ダメージを受けた時
        /// </summary>
        /// <param name="atk">攻撃値</param>
        public void ReceivedDamage(float atk)
        {
            // The base class decides when to run the lambda. The lambda resets the shared timer so
            // DeadState measures m_DeadTime from this moment.
            base.ReceivedDamage(
                            atk,
                            () =>
                            {
                                // 死亡確定状態に変更
                                m_ElapsedTime = 0f;
                                // Dead is set before OnDeadAction, so listeners already see the
                                // monster in Dead.
                                m_StateManager.SetState((int)State.Dead);

                                // 死亡通知
                                OnDeadAction?.Invoke(TypeId);
                            });
        }
    }
}
