using Common;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace Games.Buttons
{
    public class ButtonController : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerClickHandler
    {
        /// <summary>ボタンがアクティブかどうか。</summary>
        public bool IsButtonEnable
        {
            get { return false; }
        }

        /// <summary>ボタンを有効にするかどうか。</summary>
        public bool EnableButton
        {
            get { return this.m_EnableButton; }
            set { this.m_EnableButton = value; }
        }

        /// <summary>
        /// Unity -> 始めて呼ばれる関数
        /// </summary>
        private void Awake() { }

        /// <summary>
        /// Unity -> 無効になった時に呼ばれる関数
        /// </summary>
        private void OnDisable()
        {
            this.OnPointerExitInternal();
        }

        /// <summary>
        /// 押下した開始時に呼ばれます。
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData) { }

        /// <summary>
        /// 押下した終了時に呼ばれます。
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerExit(PointerEventData eventData) { }

        /// <summary>
        /// クリックした際に呼ばれます。
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData) { }

        /// <summary>
        /// 押下した終了時に呼ばれます。
        /// </summary>
        private void OnPointerExitInternal() { }

        [SerializeField]
        private bool m_EnableInterface = true;

        [SerializeField]
        private bool m_EnableButton = true;

        public Action OnPointerDownAction;
        public Action OnPointerExitAction;
        public Action OnPointerClickAction;

        [DebugView]
        [SerializeField]
        private int m_TouchCount = 0;

        private ButtonManager m_ButtonManager;
    }
}
