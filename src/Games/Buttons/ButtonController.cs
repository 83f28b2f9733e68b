/*
 * Tracks a UI press on this object, reports press start, press end and click to callback fields,
 * and records the pressed button in ButtonManager. Unity's pointer events drive OnPointerDown,
 * OnPointerExit and OnPointerClick. ManagedUpdate, which must be called from outside each frame,
 * and OnDisable end a press that the pointer events miss. Every path ends a press through
 * OnPointerExitInternal, which acts only while m_TouchCount is above zero, so the exit callback
 * fires once per press.
 */
using Common;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Games.Buttons
{
    public class ButtonController : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerClickHandler
    {
        /// <summary>ボタンがアクティブかどうか。</summary>
        public bool IsButtonEnable
        {
            // All three must hold: the inspector flag, the runtime flag, and the component being
            // active and enabled.
            get { return this.m_EnableInterface && this.m_EnableButton && this.isActiveAndEnabled; }
        }

        /// <summary>ボタンの透明度。</summary>
        public float Alpha
        {
            set
            {
                // Passing true includes inactive child images, so hidden parts keep the same alpha
                // when they are shown.
                foreach (var image in this.GetComponentsInChildren<Image>(true))
                {
                    image.SetAlpha(value);
                }
            }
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
        private void Awake()
        {
            this.m_ButtonManager = ButtonManager.Instance;
        }

        /// <summary>
        /// 毎フレームの更新。タッチが離されたら押下を終了します。
        /// </summary>
        public void ManagedUpdate()
        {
            // Ends the press once neither the left mouse button nor any touch is held, which
            // catches releases that no pointer-exit event reports.
            if (this.m_TouchCount > 0 && !Input.GetMouseButton(0) && Input.touchCount == 0)
            {
                this.OnPointerExitInternal();
            }
        }

        /// <summary>
        /// クリック時の処理を追加します。
        /// </summary>
        public void AddClickListner(Action onClick)
        {
            this.OnPointerClickAction += onClick;
        }

        /// <summary>
        /// クリック時の処理を全て削除します。
        /// </summary>
        public void RemoveClickListner()
        {
            // Clears every listener, including ones assigned directly to the public field.
            this.OnPointerClickAction = null;
        }

        /// <summary>
        /// Unity -> 無効になった時に呼ばれる関数
        /// </summary>
        private void OnDisable()
        {
            // Ends any ongoing press so the manager does not keep pointing at a disabled button.
            this.OnPointerExitInternal();
        }

        /// <summary>
        /// 押下した開始時に呼ばれます。
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!this.IsButtonEnable)
            {
                return;
            }

            ++this.m_TouchCount;
            this.m_ButtonManager.ActiveButton = this;
            this.OnPointerDownAction?.Invoke();
        }

        /// <summary>
        /// 押下した終了時に呼ばれます。
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerExit(PointerEventData eventData)
        {
            // A button disabled mid-press ignores this event; ManagedUpdate or OnDisable still end
            // that press.
            if (!this.IsButtonEnable)
            {
                return;
            }

            this.OnPointerExitInternal();
        }

        /// <summary>
        /// クリックした際に呼ばれます。
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!this.IsButtonEnable)
            {
                return;
            }

            this.OnPointerClickAction?.Invoke();
        }

        /// <summary>
        /// 押下した終了時に呼ばれます。
        /// </summary>
        private void OnPointerExitInternal()
        {
            if (this.m_TouchCount == 0)
            {
                return;
            }

            // Resets to 0 however many pointer-down events were counted.
            this.m_TouchCount = 0;
            // Clears the manager only if no other button has become active since this press began.
            if (this.m_ButtonManager.ActiveButton == this)
            {
                this.m_ButtonManager.ActiveButton = null;
            }
            this.OnPointerExitAction?.Invoke();
        }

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
