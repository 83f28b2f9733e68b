using UnityEngine;

namespace Games.Scenes.MainGame.Battle.UIs
{
    /// <summary>
    /// 戦闘UIクラス
    /// </summary>
    public class BattleUI : MonoBehaviour
    {
        /// <summary>HPUI</summary>
        public HitPointUI HitPointUI => m_HitPointUI;
        /// <summary>ユニットUI</summary>
        public UnitUI UnitUI => m_UnitUI;
        /// <summary>オープニングUI</summary>
        public OpeningUI OpeningUI => m_OpeningUI;

        /// <summary>UIのCanvasGroup</summary>
        [SerializeField]
        private CanvasGroup m_CanvasGroup = null;
        /// <summary>HPUI</summary>
        [SerializeField]
        private HitPointUI m_HitPointUI = null;
        /// <summary>ユニットUI</summary>
        [SerializeField]
        private UnitUI m_UnitUI = null;
        /// <summary>オープニングUI</summary>
        [SerializeField]
        private OpeningUI m_OpeningUI = null;

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // 表示を無効に変更
            Disp(false);
        }

        /// <summary>
        /// UI表示
        /// </summary>
        public void Disp(bool isDisp)
        {
            // UIの表示有効状態を変更
            m_CanvasGroup.alpha = isDisp ? 1f : 0f;
            // UIのインタラクト有効状態を変更
            m_CanvasGroup.interactable = isDisp;
            // UIのレイキャスト有効状態を変更
            m_CanvasGroup.blocksRaycasts = isDisp;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void ManagedUpdate()
        {
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
        }
    }
}
