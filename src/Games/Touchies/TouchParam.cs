/*
 * Editor-made asset holding TouchController's gesture thresholds: a flick time limit in seconds
 * and minimum travel distances for flick and swipe.
 */
using UnityEngine;

namespace Games.Touchies
{
    [CreateAssetMenu(fileName = "TouchParam", menuName = "ScriptableObjects/TouchParam")]
    public class TouchParam : ScriptableObject
    {
        [Header("フリックとして認めるタッチ時間")]
        [SerializeField]
        private float   m_FlickMaxTime;

        /// <summary>
        /// Both ranges are compared by vector length only, so (30, 40) acts as 50 pixels.
        /// </summary>
        [Header("フリックに最低限必要なスライド距離")]
        [SerializeField]
        private Vector2 m_FlickMinRange;

        [Header("スワイプに最低限必要なスライド距離")]
        [SerializeField]
        private Vector2 m_SwipeMinRange;


        public float FlickMaxTime =>    m_FlickMaxTime;
        public Vector2 FlickMinRange => m_FlickMinRange;
        public Vector2 SwipeMinRange => m_SwipeMinRange;
    }
}
