/*
 * Fades a ready screen from fully opaque to transparent over the duration set in ReadyUIParam,
 * using a two-state StateManager. Init must run before StartUI, which forces the FadeIn state. The
 * owner then calls ManagedUpdate each frame and polls IsEnd. Clicking the start button resets the
 * timer and forces FadeIn again.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using Common.StateManagment;
using Games.Buttons;

namespace Games.Scenes.MainGame.UIs
{
    public class ReadyUI : MonoBehaviour
    {
        public enum State
        {
            None,
            FadeIn
        }

        [SerializeField]    private ReadyUIParam                m_ReadyUIParam;

        [SerializeField]    private CanvasGroup                 m_CanvasGroup;
        [SerializeField]    private ButtonController            m_StartButton;
        
        private StateManager<int>                               m_StateManager;
        public bool                                             IsEnd { get; private set; }

        private float                                           m_ElapsedTime;

        public void Init()
        {
            InitStateManager();
        }

        public void StartUI()
        {
            m_StateManager.ForceNextState((int)State.FadeIn);
        }

        public void Release()
        {
            
        }

        public void ManagedUpdate()
        {
            m_StateManager.Update();
            m_StartButton.ManagedUpdate();
        }
        
        private void InitStateManager()
        {
            m_StateManager = new StateManager<int>((int)State.None);
            m_StateManager.AddState((int)State.FadeIn,   () => FadeInState());
        }

        private int FadeInState()
        {
            // On the first frame of the fade, this hooks the start button and resets the alpha,
            // the end flag and the timer.
            if(m_StateManager.IsFirstUpdate)
            {
                m_StartButton.AddClickListner(OnClickedStartButton);
                m_CanvasGroup.alpha = 1.0f;
                IsEnd = false;
                m_ElapsedTime = 0.0f;
            }

            if(m_ElapsedTime < m_ReadyUIParam.FadeDuration)
            {
                m_ElapsedTime += Time.deltaTime;
                // The fade is linear: with a 0.5 s duration, 0.25 s elapsed gives alpha 0.5. A
                // zero duration skips this branch and sets IsEnd on the first update.
                m_CanvasGroup.alpha = 1.0f - (m_ElapsedTime / m_ReadyUIParam.FadeDuration);
            }
            else
            {
                IsEnd = true;
            }

            return (int)State.None;
        }

        private void OnClickedStartButton()
        {
            // The listener is removed before FadeIn is forced again, since the first-update branch
            // of FadeIn adds it back.
            m_StartButton.RemoveClickListner();
            m_ElapsedTime = 0.0f;
            IsEnd = false;
            m_StateManager.ForceNextState((int)State.FadeIn);
        }
    }

}
