/*
 * Shows the win or lose result screen. SetResult picks the sprites, StartUI forces FadeIn, and the
 * owner calls ManagedUpdate each frame until IsEnd. FadeIn turns the parts on and fades the canvas
 * group from 1 to 0 over FadeDuration, then hands over to WaitButtonClickState. That state keeps
 * the next button hidden until WaitButtonDisplayDuration has passed, then shows it and sets IsEnd.
 * A recorded click sends the state machine back to None. Init must run before StartUI so the state
 * machine exists.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using Common.StateManagment;
using Games.Buttons;

namespace Games.Scenes.MainGame.UIs
{
    public class ResultUI : MonoBehaviour
    {
        public enum State
        {
            None,
            FadeIn,
            WaitButtonClickState
        }

        [SerializeField]    private Camera                                              m_UIEffectCamera;
        [SerializeField]    private ResultUIParam                                       m_ResultUIParam;

        [SerializeField]    private CanvasGroup                                         m_CanvasGroup;
        [SerializeField]    private Image                                               m_Image;
        /// <summary>
        /// Index 0 is the win image and index 1 the lose image, so at least two entries are needed.
        /// </summary>
        [SerializeField]    private Sprite[]                                            m_ResultSprites;
        [SerializeField]    private ButtonController                                    m_Button;
        [SerializeField]    private Image                                               m_ButtonTextImage;
        /// <summary>
        /// Index 0 is shown before the button appears and index 1 once it does, so two entries are
        /// needed.
        /// </summary>
        [SerializeField]    private Sprite[]                                            m_ButtonTextSprites;
        
        [SerializeField]    private Transform                                           m_ParticlePoint;

        private StateManager<int>                                                       m_StateManager;
        public bool                                                                     IsEnd { get; private set; }

        /// <summary>
        /// Shared by both states and not reset between them, so the button delay counts from the
        /// start of the fade.
        /// </summary>
        private float                                                                   m_ElapsedTime;
        private bool                                                                    m_IsDisplayedButton;
        private bool                                                                    m_IsClickedButton;

        private bool                                                                    m_IsWin = false;
        
        public void Init()
        {
            InitStateManager();
        }



        public void StartUI()
        {
            
            m_StateManager.ForceNextState((int)State.FadeIn);
        }


        public void ManagedUpdate()
        {
            m_StateManager.Update();
            m_Button.ManagedUpdate();
        }

        public void Release()
        {
            
        }

        public void SetResult(bool isWin)
        {
            m_ButtonTextImage.sprite = m_ButtonTextSprites[0];
            m_Image.sprite = m_ResultSprites[isWin ? 0 : 1];
            m_IsWin = isWin;
        }
        
        private void InitStateManager()
        {
            m_StateManager = new StateManager<int>((int)State.None);
            m_StateManager.AddState((int)State.FadeIn,   () => FadeInState());
            m_StateManager.AddState((int)State.WaitButtonClickState,   () => WaitButtonClickState());
        }
        
        private int FadeInState()
        {
            if(m_StateManager.IsFirstUpdate)
            {
                // Chained assignment: all four parts are enabled, then the button and the canvas
                // start fully opaque.
                m_Image                         .enabled    = 
                m_Button                        .enabled    = 
                m_ButtonTextImage               .enabled    = 
                m_CanvasGroup                   .enabled    = true;
                m_Button                        .Alpha      = 
                m_CanvasGroup                   .alpha      = 1.0f;
                m_IsDisplayedButton             =
                m_IsClickedButton               =
                IsEnd                           = false;
                m_ElapsedTime                   = 0.0f;
            }

            if(m_ElapsedTime < m_ResultUIParam.FadeDuration)
            {
                m_ElapsedTime += Time.deltaTime;
                m_CanvasGroup.alpha = 1.0f - (m_ElapsedTime / m_ResultUIParam.FadeDuration);
            }
            else
            {
                // The elapsed time carried into the next state is at least FadeDuration.
                return (int)State.WaitButtonClickState;
            }

            return (int)State.None;
        }

        private int WaitButtonClickState()
        {
            if(m_StateManager.IsFirstUpdate)
            {
                m_Button.AddClickListner(OnClickNextButton);
            }
            
            if(m_IsClickedButton == false)
            {
                if(m_IsDisplayedButton == false)
                {
                    m_ElapsedTime += Time.deltaTime;
                    Color textColor = m_ButtonTextImage.color;
                    // With FadeDuration 1.0 and WaitButtonDisplayDuration 2.0, the button appears
                    // about one second after the fade ends; a delay at or below the fade length
                    // shows it on the first wait frame.
                    if(m_ResultUIParam.WaitButtonDisplayDuration <= m_ElapsedTime)
                    {
                        const int CHANGE_INDEX = 1;
                        m_ButtonTextImage.sprite = m_ButtonTextSprites[CHANGE_INDEX];
                        m_Button.Alpha = textColor.a = 1.0f;
                        m_ButtonTextImage.color = textColor;
                        

                        m_IsDisplayedButton = true;
                        // IsEnd is set when the button appears, not when it is clicked, so the
                        // caller's wait ends here.
                        IsEnd = true;
                    }
                    else
                    {
                        // The button stays invisible every frame until the delay passes.
                        m_Button.Alpha = textColor.a = 0.0f;
                        m_ButtonTextImage.color = textColor;
                    }
                }
            }
            else
            {
                // Once a click is recorded, this state hands back None.
                return (int)State.None;
            }

            return (int)State.WaitButtonClickState;
        }

        
        
        private Vector3 GetWorldPosition(Vector3 uiPosition)
        {
            Vector3 worldPosition;

            // Projects a screen point onto the plane of the particle point's parent, as seen by
            // the UI effect camera. The parent must be a RectTransform or the cast throws, and if
            // the ray misses the plane the result stays zero.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(
                (RectTransform)m_ParticlePoint.parent,
                uiPosition,
                m_UIEffectCamera,
                out worldPosition
            );

            return worldPosition;

        }

        private void OnClickNextButton()
        {
            m_IsClickedButton = true;
        }

        
    }
}
