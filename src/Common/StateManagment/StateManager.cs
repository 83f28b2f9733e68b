/*
 * Runs a keyed state machine in which each registered state is a function, called from Update,
 * that returns the next key, or default(TKey) to stay put. A transition, whether returned or
 * requested through SetState or ForceNextState inside a state function, records the previous key,
 * resets the per-state update count and raises a change flag. Update runs the new state's function
 * in the same call only while immediate execution is on or the exact (previous, current) pair was
 * registered with AddChangeStateTrigger; otherwise it first runs on the next Update.
 */
using System;
using System.Collections.Generic;

namespace Common.StateManagment
{
    /// <summary>
    /// ステート管理を行うクラス
    /// </summary>
    public class StateManager<TKey> where TKey : IComparable<TKey>
    {
        // 現在のステート
        protected TKey m_CurrState;

        // 前回のステート
        protected TKey m_PrevState;

        // ステートの更新関数
        protected Func<TKey> m_StateFunc;

        // ステートと更新メソッドを紐づける
        protected Dictionary<TKey, Func<TKey>> m_StateFuncs;

        // 即時にステートを実行を行うかどうか
        protected bool m_IsImmediateExecution;

        // 現在のステートでの更新回数
        protected int m_UpdateState;

        // 更新中にステートが変更されたかどうか
        protected bool m_IsChangedState;

        // 同じ更新で次のステートを実行する変更(変更前, 変更後)
        protected List<(TKey from, TKey to)> m_ChangeStateTriggers = new List<(TKey from, TKey to)>();

        /// <summary>
        /// With an enum key, default(TKey) is the member whose value is 0, so the machine starts in
        /// that state.
        /// </summary>
        public StateManager() : this(default(TKey)) { }

        public StateManager(TKey startState)
        {
            this.m_StateFuncs = new Dictionary<TKey, Func<TKey>>();
            this.m_CurrState = startState;
            this.m_PrevState = startState;
        }

        public TKey CurrState
        {
            get
            {
                return this.m_CurrState;
            }
            // Assigning directly skips ForceNextState, so PrevState, the update count and the
            // change flag stay as they were.
            set
            {
                this.m_CurrState = value;
            }
        }

        public TKey PrevState
        {
            get
            {
                return this.m_PrevState;
            }
        }

        /// <summary>
        /// 現在のステートでの更新回数(初回は0)
        /// </summary>
        public int UpdateState
        {
            get
            {
                return this.m_UpdateState;
            }
        }

        /// <summary>
        /// ステート変更後の初回の更新かどうか
        /// </summary>
        public bool IsFirstUpdate
        {
            get
            {
                return this.m_UpdateState == 0;
            }
        }

        public virtual bool IsChangedState
        {
            get
            {
                // Stays true after a transition to a different key until the next transition,
                // because only ForceNextState rewrites PrevState. PrevState must be non-null for
                // reference-type keys, since Equals is called on it.
                return !this.m_PrevState.Equals(this.m_CurrState);
            }
        }

        /// <summary>
        /// ステートの更新をします。
        /// </summary>
        public void Update()
        {
            do
            {
                this.m_IsChangedState = false;
                // An unregistered current state ends the update without running anything;
                // TryGetValue also leaves m_StateFunc null in that case.
                if (!this.m_StateFuncs.TryGetValue(this.m_CurrState, out this.m_StateFunc))
                {
                    return;
                }

                var nextState = this.m_StateFunc();
                // If the function itself changed state, the count was already reset to 0 for the
                // new state and is left there.
                if (!this.m_IsChangedState)
                {
                    ++this.m_UpdateState;
                }

                // default(TKey) means no change, so a return value cannot move to the default key;
                // SetState must be called for that. Example with an enum None=0, Idle, Move: when
                // Idle returns Move, PrevState becomes Idle, CurrState becomes Move and the count
                // becomes 0.
                if (!EqualityComparer<TKey>.Default.Equals(nextState, default(TKey)))
                {
                    // If (Idle, Move) is a registered trigger, or immediate execution is on, the
                    // loop runs Move's function in this same call. A pass that leaves the state
                    // unchanged ends the loop.
                    this.SetState(nextState);
                }
            }
            while (this.m_IsChangedState && this.IsExecutionNextState());
        }

        /// <summary>
        /// ステートを変更します。(現在のステートと同じ場合は何もしません)
        /// </summary>
        public void SetState(TKey key)
        {
            if (key.Equals(this.m_CurrState))
            {
                return;
            }

            this.ForceNextState(key);
        }

        /// <summary>
        /// ステートを強制的に変更します。(現在のステートと同じ場合は最初からやり直します)
        /// </summary>
        public void ForceNextState(TKey key)
        {
            // Unlike SetState, this accepts an equal key. PrevState then equals CurrState, so
            // IsChangedState reads false, while the count restarts at 0 and the change flag still
            // lets Update continue when allowed.
            this.m_PrevState = this.m_CurrState;
            this.m_CurrState = key;
            this.m_UpdateState = 0;
            this.m_IsChangedState = true;
        }

        /// <summary>
        /// 同じ更新で次のステートを実行するステート変更を登録します。
        /// </summary>
        public void AddChangeStateTrigger(TKey from, TKey to)
        {
            this.m_ChangeStateTriggers.Add((from, to));
        }

        /// <summary>
        /// ステートを追加します。
        /// </summary>
        public void AddState(TKey key, Func<TKey> stateFunc)
        {
            // Registering an existing key replaces its function.
            this.m_StateFuncs[key] = stateFunc;
        }

        /// <summary>
        /// 登録されているステートを削除します。
        /// </summary>
        public void RemoveState(TKey key)
        {
            this.m_StateFuncs.Remove(key);
        }

        /// <summary>
        /// ステートが存在するかどうかを確認します。
        /// </summary>
        public bool ExistState(TKey key)
        {
            return this.m_StateFuncs.ContainsKey(key);
        }

        /// <summary>
        /// 登録されているすべてのステートを削除します。
        /// </summary>
        public void ClearStates()
        {
            this.m_StateFuncs.Clear();
        }

        /// <summary>
        /// 次のステートを即時実行するかどうかを設定します。
        /// </summary>
        public void SetImmediateExecution(bool isImmediateExecution)
        {
            this.m_IsImmediateExecution = isImmediateExecution;
        }

        /// <summary>
        /// 次のステートを実行できるかどうか。
        /// </summary>
        private bool IsExecutionNextState()
        {
            // Checked right after a transition against the freshly recorded pair, for example
            // (Idle, Move). Membership is tested by tuple equality, so duplicate registrations add
            // nothing.
            return this.m_IsImmediateExecution || this.m_ChangeStateTriggers.Contains((this.m_PrevState, this.m_CurrState));
        }
    }
}
