/*
 * Shows an HP gauge that follows a target on screen through a TargetFollowerUI component added at
 * runtime. FixedUpdate drives the follower only while the CanvasGroup alpha is above 0, and it
 * needs Init to have created the follower first. SetVisible toggles only the Graphic, not the
 * CanvasGroup, so hiding the gauge this way does not pause following. SetGauge clamps the rate
 * before writing it to the image fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Games.Scenes.MainGame.Battle.UIs
{
    /// <summary>
    /// HPUIクラス
    /// </summary>
    public class HitPointUI : MonoBehaviour
    {
        /// <summary>表示状態</summary>
        private bool IsVisible => m_CanvasGroup.alpha > 0f;

        /// <summary>UIのCanvasGroup</summary>
        [SerializeField]
        private CanvasGroup m_CanvasGroup = null;
        /// <summary>描画のグラフィック</summary>
        [SerializeField]
        private Graphic m_Graphic = null;

        /// <summary>HPゲージ</summary>
        [SerializeField]
        private Image m_GaugeImage = null;

        /// <summary>ターゲット追従UI基礎</summary>
        private TargetFollowerUI m_TargetFollower = null;

        /// <summary>
        /// 更新
        /// </summary>
        private void FixedUpdate()
        {
            // 表示状態であれば
            if (IsVisible)
            {
                // ターゲットのフォローアップ
                m_TargetFollower.ManagedFixedUpdate();
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // ターゲットフォロワーの作成と初期化
            m_TargetFollower = gameObject.AddComponent<TargetFollowerUI>();
            // The follower is set up right after it is added, before any FixedUpdate can drive it.
            m_TargetFollower.Init();
            // Camera.main is read once here, so the main camera must exist when Init runs, and a
            // later camera change is not picked up.
            m_TargetFollower.SetRootCanvas(Camera.main);
            m_TargetFollower.SetDistanceRangeThreshold(0f, 30f);
            m_TargetFollower.SetOffset(new Vector2(0f, -20f));
        }

        /// <summary>
        /// ターゲットを設定
        /// </summary>
        /// <param name="target">ターゲット</param>
        public void SetTarget(Transform target)
        {
            // フォロー対象の設定
            m_TargetFollower.SetFollowTarget(target);
        }

        /// <summary>
        /// ゲージを設定
        /// </summary>
        /// <param name="gaugeRate">ゲージの割合(0~1)</param>
        public void SetGauge(float gaugeRate)
        {
            // 割合を0から1の間に
            gaugeRate = Mathf.Clamp01(gaugeRate);

            // HPゲージの割合を指定
            m_GaugeImage.fillAmount = gaugeRate;
        }

        /// <summary>
        /// 表示状態を設定
        /// </summary>
        /// <param name="isVisible">表示状態</param>
        public void SetVisible(bool isVisible)
        {
            // テクスチャの表示状態を変更
            m_Graphic.enabled = isVisible;
        }
    }
}
