using UnityEngine.UI;

namespace Games.Scenes.MainGame.Battle.UIs
{
    /// <summary>
    /// オープニングUIクラス
    /// </summary>
    public class OpeningUI : SimpleAnimationUI
    {
        /// <summary>
        /// 表示を設定
        /// </summary>
        /// <param name="isDisp">表示状態</param>
        public void Disp(bool isDisp)
        {
            // 表示状態を変更
            gameObject.SetActive(isDisp);
            // 表示を更新
            UpdateUI();
        }
    }
}
