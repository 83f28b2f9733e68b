/*
 * Holds the one ButtonController currently pressed; controllers set it on pointer down and clear
 * it when their press ends, if it still points at them.
 */
using Common;
using UnityEngine;

namespace Games.Buttons
{
    public class ButtonManager : SingletonMonoBehaviour<ButtonManager>
    {
        /// <summary>アクティブ状態のボタン。</summary>
        public ButtonController ActiveButton
        {
            get { return this.m_ActiveButton; }
            set { this.m_ActiveButton = value; }
        }

        [DebugView]
        [SerializeField]
        private ButtonController m_ActiveButton;
    }
}
