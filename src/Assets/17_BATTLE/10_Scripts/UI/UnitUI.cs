using System;
using UnityEngine;

namespace Games.Scenes.MainGame.Battle.UIs
{
    public class UnitUI : MonoBehaviour
    {
        /// <summary>ユニット選択のボタンがクリックされた際のコールバックアクション。</summary>
        public Action<int> OnClickedUnitButtonAction { get; set; }

        /// <summary>ユニットボタン情報。</summary>
        [SerializeField]
        private UnitButton[] m_UnitButtons;

        /// <summary>キャンバスグループ。</summary>
        [SerializeField]
        private CanvasGroup m_CanvasGroup;

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public void Init()
        {
            for (int idx = 0; idx < this.m_UnitButtons.Length; idx++)
            {
                var unitButton = this.m_UnitButtons[idx];

                // リスナー登録
                unitButton.OnClickedUnitButtonAction = this.OnClickedUnitButton;
            }
        }

        /// <summary>
        /// タッチを有効にします。
        /// </summary>
        /// <param name="isEnable">有効にするかどうか。</param>
        public void EnableTouch(bool isEnable)
        {
            this.m_CanvasGroup.blocksRaycasts = isEnable;
        }

        /// <summary>
        /// 可視化状態に設定します。
        /// </summary>
        /// <param name="isVisible">可視化状態にするかどうか。</param>
        public void SetVisible(bool isVisible)
        {
            this.gameObject.SetActive(isVisible);

            if (isVisible)
            {
                this.EnableTouch(true);
            }
        }

        /// <summary>
        /// ユニットの数を設定します。
        /// </summary>
        /// <param name="typeId">ユニット種別の ID。</param>
        /// <param name="count">設定するユニット数。</param>
        public void SetUnitCount(int typeId, int count)
        {
            for (int idx = 0; idx < this.m_UnitButtons.Length; idx++)
            {
                var unitButton = this.m_UnitButtons[idx];

                if (unitButton.TypeId != typeId)
                {
                    continue;
                }

                unitButton.UnitCount = count;

                break;
            }
        }

        /// <summary>
        /// 敵ユニットのボタンがクリックされた際の処理を行います。
        /// </summary>
        /// <param name="monsterIdx">モンスター インデックス番号。</param>
        private void OnClickedUnitButton(int monsterIdx)
        {
            this.EnableTouch(false);

            this.OnClickedUnitButtonAction?.Invoke(monsterIdx);
        }
    }
}
