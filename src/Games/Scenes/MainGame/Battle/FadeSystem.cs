/*
 * Fades a full-screen Image's alpha toward 1 (covered) or 0 (visible) over a given time. The
 * static entry points go through the singleton Instance, so nothing happens when no instance
 * exists. StartFade records the current alpha, the target and the duration, and Update lerps
 * between them each frame until the elapsed time reaches the duration.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// 画面のフェード
    /// </summary>
    public class FadeSystem : SingletonMonoBehaviour<FadeSystem>
    {
        [SerializeField]
        private Image m_FadeImage = null;

        /// <summary>
        /// This fade state is shared by StartFade and Update. A new fade resets it and starts from
        /// whatever alpha is showing, so a fade can be reversed partway through.
        /// </summary>
        private float m_FromAlpha = 0f;
        private float m_ToAlpha = 0f;
        private float m_Duration = 0f;
        private float m_ElapsedTime = 0f;

        /// <summary>
        /// 画像で画面を覆う
        /// </summary>
        public static void FadeOutOfImage(float time)
        {
            Instance?.StartFade(1f, time);
        }

        /// <summary>
        /// 画像を消して画面を見せる
        /// </summary>
        public static void FadeInToImage(float time)
        {
            Instance?.StartFade(0f, time);
        }

        private void StartFade(float toAlpha, float time)
        {
            this.m_FromAlpha = this.m_FadeImage.color.a;
            this.m_ToAlpha = toAlpha;
            this.m_Duration = time;
            this.m_ElapsedTime = 0f;
            // A zero or negative time applies the target at once. Update then does nothing,
            // because an elapsed time of 0 already reaches the duration.
            if (time <= 0f)
            {
                this.m_FadeImage.SetAlpha(toAlpha);
            }
        }

        private void Update()
        {
            if (this.m_ElapsedTime >= this.m_Duration)
            {
                return;
            }

            // Time is added before the lerp, so the first frame already moves. Mathf.Lerp clamps
            // t, so an overshoot such as 1.05 still lands exactly on the target.
            this.m_ElapsedTime += Time.deltaTime;
            this.m_FadeImage.SetAlpha(Mathf.Lerp(this.m_FromAlpha, this.m_ToAlpha, this.m_ElapsedTime / this.m_Duration));
        }
    }
}
