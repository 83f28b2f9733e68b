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
        protected System.Func<TKey> m_StateFunc;

        // ステートと更新メソッドを紐づける
        protected Dictionary<TKey, Func<TKey>> m_StateFuncs;

        // 即時にステートを実行を行うかどうか
        protected bool m_IsImmediateExecution;

        public TKey CurrState
        {
            get
            {
                return this.m_CurrState;
            }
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

        public virtual bool IsChangedState
        {
            get
            {
                return !this.m_PrevState.Equals(this.m_CurrState);
            }
        }

        /// <summary>
        /// ステートの更新をします。
        /// </summary>
        public void Update() { }

        /// <summary>
        /// ステートを追加します。
        /// </summary>
        public void AddState(TKey key, System.Func<TKey> stateFunc) { }

        /// <summary>
        /// 登録されているステートを削除します。
        /// </summary>
        public void RemoveState(TKey key) { }

        /// <summary>
        /// ステートが存在するかどうかを確認します。
        /// </summary>
        public bool ExistState(TKey key)
        {
            return true;
        }

        /// <summary>
        /// 登録されているすべてのステートを削除します。
        /// </summary>
        public void ClearStates() { }

        /// <summary>
        /// 次のステートを即時実行するかどうかを設定します。
        /// </summary>
        public void SetImmediateExecution(bool isImmediateExecution) { }

        /// <summary>
        /// 次のステートを実行できるかどうか。
        /// </summary>
        private bool IsExecutionNextState()
        {
            return true;
        }
    }
}
