/*
 * Gathers the battle screen's sub-UIs behind one CanvasGroup and exposes them to callers. Init
 * hides the whole group and then initialises the HP UI. Disp switches alpha, interaction and
 * raycast blocking together, so a hidden UI neither takes clicks nor blocks them for anything
 * underneath. UnitUI and UnitButtonGroupUI both return the same serialized object.
 */
using System;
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
        /// <summary>勝敗結果のグループ</summary>
        public GameObject WinResultLoseGroupUI => m_WinResultLoseGroupUI;
        /// <summary>ユニットボタンのグループ</summary>
        public UnitUI UnitButtonGroupUI => m_UnitUI;
        /// <summary>ユニットのパラメーターUI</summary>
        public UnitParamUI UnitParamUI => m_UnitParamUI;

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
        /// <summary>勝敗結果のグループ</summary>
        [SerializeField]
        private GameObject m_WinResultLoseGroupUI = null;
        /// <summary>ユニットのパラメーターUI</summary>
        [SerializeField]
        private UnitParamUI m_UnitParamUI = null;

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // 表示を無効に変更
            Disp(false);
            // HPUIの初期化
            m_HitPointUI.Init();
        }

        /// <summary>
        /// バトル開始演出を再生
        /// </summary>
        /// <param name="onEnd">終了時</param>
        public void PlayBattleStart(Action onEnd)
        {
            // Passes onEnd to the opening UI unchanged, and that UI's Play decides when to call
            // it. If onEnd is null, that handling is left to Play as well.
            m_OpeningUI.Play(onEnd);
        }

        /// <summary>
        /// プレイヤーの攻撃で敵のHPゲージを更新
        /// </summary>
        /// <param name="enemyHitPointRate">敵のHPの割合</param>
        public void OnAttackPlayer(float enemyHitPointRate)
        {
            // HitPointUI clamps the rate, so 1.2 shows a full gauge and -0.1 an empty one. The
            // value is the enemy's HP fraction, computed by the caller.
            m_HitPointUI.SetGauge(enemyHitPointRate);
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
