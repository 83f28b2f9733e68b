/*
 * Plays Animator states by integer index. A serialized array maps each index to a state name, and
 * CrossFadeAnimation hashes that name and cross-fades to it over m_CrossFadeTime.
 * AnimationIndexTable names indexes into that array, such as STAGNATION for 0.
 */
using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// アニメーションのインデックス
    /// </summary>
    public static class AnimationIndexTable
    {
        /// <summary>膠着</summary>
        public const int STAGNATION = 0;
    }

    /// <summary>
    /// インデックスで再生するアニメーションのリスト
    /// </summary>
    public class AnimationList : MonoBehaviour
    {
        /// <summary>アニメーター</summary>
        [SerializeField]
        private Animator m_Animator = null;
        /// <summary>インデックスごとのステート名</summary>
        [SerializeField]
        private string[] m_StateNames = null;
        /// <summary>クロスフェードの時間</summary>
        [SerializeField]
        private float m_CrossFadeTime = 0.1f;

        /// <summary>
        /// アニメーションをクロスフェードで再生
        /// </summary>
        /// <param name="index">インデックス</param>
        public void CrossFadeAnimation(int index)
        {
            // The index must lie inside m_StateNames, or the array access throws
            // IndexOutOfRangeException. The state name is hashed again on each call.
            m_Animator.CrossFade(Animator.StringToHash(m_StateNames[index]), m_CrossFadeTime);
        }
    }
}
