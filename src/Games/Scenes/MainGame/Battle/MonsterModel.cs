using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// モンスターのモデル
    /// </summary>
    public class MonsterModel : MonoBehaviour
    {
        /// <summary>頭のルート</summary>
        [SerializeField]
        private Transform m_HeadRoot = null;

        /// <summary>頭のルート</summary>
        public Transform HeadRoot => m_HeadRoot;
    }
}
