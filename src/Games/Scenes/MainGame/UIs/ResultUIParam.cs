/*
 * Editor-made asset with ResultUI's timings in seconds: the fade length, and the total elapsed
 * time, counted from the fade's start, after which the next button appears.
 */
using UnityEngine;

namespace Games.Scenes.MainGame.UIs
{
    [CreateAssetMenu(fileName = "ResultUIParam", menuName = "ScriptableObjects/ResultUIParam")]
    public class ResultUIParam : ScriptableObject
    {
        [Header("フェード時間")]
        [SerializeField]     private float m_FadeDuration;
        [Header("ボタン表示待機時間")]
        [SerializeField]     private float m_WaitButtonDisplayDuration;
        public float FadeDuration => m_FadeDuration;
        public float WaitButtonDisplayDuration => m_WaitButtonDisplayDuration;
    }

}
