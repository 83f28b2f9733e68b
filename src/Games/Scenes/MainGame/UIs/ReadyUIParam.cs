/*
 * Editor-made asset holding the ready screen's fade length, in seconds of accumulated frame time.
 */
using UnityEngine;

namespace Games.Scenes.MainGame.UIs
{
    [CreateAssetMenu(fileName = "ReadyUIParam", menuName = "ScriptableObjects/ReadyUIParam")]
    public class ReadyUIParam : ScriptableObject
    {
        [Header("フェード時間")]
        [SerializeField]     private float m_FadeDuration;
        public float FadeDuration => m_FadeDuration;
    }

}
