/*
 * Panel of unit buttons that forwards a click, as an int, to OnClickedUnitButtonAction and blocks
 * further touches until they are re-enabled. Init registers the same handler on every button. A
 * click turns off raycast blocking on the canvas group before calling back, and EnableTouch(true),
 * SetVisible(true) or OnActiveButtonTypes turn it back on.
 */
using System;
using System.Collections.Generic;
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
        /// クリック時のアクションを設定して初期化を行います。
        /// </summary>
        /// <param name="onClickedUnitButtonAction">ユニットボタンがクリックされた際のアクション。</param>
        public void Init(Action<int> onClickedUnitButtonAction)
        {
            this.OnClickedUnitButtonAction = onClickedUnitButtonAction;
            this.Init();
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public void Init()
        {
            for (int idx = 0; idx < this.m_UnitButtons.Length; idx++)
            {
                var unitButton = this.m_UnitButtons[idx];

                // リスナー登録
                unitButton.Init(this.OnClickedUnitButton);
            }
        }

        /// <summary>
        /// タッチを有効にします。
        /// </summary>
        /// <param name="isEnable">有効にするかどうか。</param>
        public void EnableTouch(bool isEnable)
        {
            // With blocksRaycasts false, pointer events pass through the whole group, so none of
            // its buttons can be pressed.
            this.m_CanvasGroup.blocksRaycasts = isEnable;
        }

        /// <summary>
        /// 可視化状態に設定します。
        /// </summary>
        /// <param name="isVisible">可視化状態にするかどうか。</param>
        public void SetVisible(bool isVisible)
        {
            this.gameObject.SetActive(isVisible);

            // Hiding leaves the touch setting as it is; showing always re-enables touch.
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

                // Only the first button with a matching TypeId is updated; an id with no match
                // changes nothing.
                if (unitButton.TypeId != typeId)
                {
                    continue;
                }

                unitButton.SetUnitCount(count);

                break;
            }
        }

        /// <summary>
        /// 戦闘中のモンスターが更新された後、ボタンのタッチを有効に戻します。
        /// </summary>
        /// <param name="monsters">戦闘中のモンスター。</param>
        public void OnActiveButtonTypes(List<BattleMonsterBase> monsters)
        {
            this.EnableTouch(true);
        }

        /// <summary>
        /// 敵ユニットのボタンがクリックされた際の処理を行います。
        /// </summary>
        /// <param name="monsterIdx">モンスター インデックス番号。</param>
        private void OnClickedUnitButton(int monsterIdx)
        {
            // Touch is blocked before the callback, so repeated clicks are ignored until touch is
            // enabled again.
            this.EnableTouch(false);

            this.OnClickedUnitButtonAction?.Invoke(monsterIdx);
        }
    }
}
