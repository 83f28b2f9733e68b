/*
 * Represents a long-press-capable button for one unit type that shows how many units remain.
 * SetUnitCount stores the count, makes the button interactable only when the count is positive,
 * and writes the number into the text. A click reports TypeId through the callback given to Init.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Games.Scenes.MainGame.Battle.UIs
{
    /// <summary>
    /// ユニットボタンクラス
    /// </summary>
    public class UnitButton : LongPressButton
    {
        /// <summary>種別</summary>
        public int TypeId => m_TypeId;
        /// <summary>ユニット数</summary>
        public int UnitCount { get; private set; } = 0;

        /// <summary>画像</summary>
        private Image Image => m_Button.targetGraphic as Image;
        /// <summary>ボタン</summary>
        [SerializeField]
        private Button m_Button = null;
        /// <summary>種別</summary>
        [SerializeField]
        private int m_TypeId = 0;

        /// <summary>テキスト</summary>
        [SerializeField]
        private TMP_Text m_Text = null;

        /// <summary>クリックイベント</summary>
        private System.Action<int> OnClickedAction = null;

        /// <summary>
        /// アタッチ時
        /// </summary>
        protected override void Awake()
        {
            // base.Awake runs first so the base class's setup is kept. The click listener is added
            // once here, and any click before Init hits a null callback that the ?. call skips.
            base.Awake();

            // ボタン押下時のイベントを登録
            m_Button.onClick.AddListener(ButtonPressEvent);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="onClickedAction">クリックイベント</param>
        public void Init(System.Action<int> onClickedAction)
        {
            // コールバックの設定
            OnClickedAction = onClickedAction;
        }

        /// <summary>
        /// ユニット数の設定
        /// </summary>
        /// <param name="count">ユニット数</param>
        public void SetUnitCount(int count)
        {
            // ユニット数を更新
            UnitCount = count;

            // インタラクト有効を変更
            SetInteractable(UnitCount > 0);

            // 表示更新
            UpdateUI();
        }

        /// <summary>
        /// インタラクト有効状態の設定
        /// </summary>
        /// <param name="isOn">インタラクトの有効状態</param>
        private void SetInteractable(bool isOn)
        {
            // ボタンのインタラクトに変更
            m_Button.interactable = isOn;
        }

        /// <summary>
        /// 表示更新
        /// </summary>
        private void UpdateUI()
        {
            // ユニット数のテキストを指定
            m_Text.text = UnitCount.ToString();
        }

        /// <summary>
        /// ボタン押下時
        /// </summary>
        private void ButtonPressEvent()
        {
            // ユニット数が0ならば通知しない
            if (UnitCount < 1)
            {
                // This repeats the interactable rule from SetUnitCount, so a click that arrives
                // while the count is 0 or negative is dropped. A count of -1 still shows "-1" in
                // the text.
                return;
            }

            // クリック通知
            OnClickedAction?.Invoke(TypeId);
        }
    }
}
