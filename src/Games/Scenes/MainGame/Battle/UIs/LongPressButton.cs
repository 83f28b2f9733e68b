using UnityEngine;

namespace Games.Scenes.MainGame.Battle.UIs
{
    /// <summary>
    /// 長押しできるボタンの基礎クラス
    /// </summary>
    public class LongPressButton : MonoBehaviour
    {
        /// <summary>
        /// アタッチ時
        /// </summary>
        protected virtual void Awake()
        {
        }
    }
}
