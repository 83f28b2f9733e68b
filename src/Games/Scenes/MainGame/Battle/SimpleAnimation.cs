/*
 * Plays Animator states by name and remembers the last name played, so a repeated Play with the
 * same name is skipped unless isRestart is true. GetAnimationNames returns the serialized name
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// 名前でアニメーションを再生する
    /// </summary>
    public class SimpleAnimation : MonoBehaviour
    {
        [SerializeField]
        private Animator m_Animator = null;
        [SerializeField]
        private string[] m_AnimationNames = null;

        /// <summary>
        /// Null until the first Play, so the first call always plays. Only Play sets it, so state
        /// changes made on the Animator by other code are not seen here.
        /// </summary>
        private string m_CurrentName = null;

        /// <summary>
        /// アニメーション名一覧
        /// </summary>
        public List<string> GetAnimationNames()
        {
            // A new list on each call, so changes to it do not reach the serialized array.
            return new List<string>(this.m_AnimationNames);
        }

        /// <summary>
        /// 再生(再生中の同じアニメーションはisRestartの時だけ最初から)
        /// </summary>
        public void Play(string animationName, bool isRestart)
        {
            if (!isRestart && this.m_CurrentName == animationName)
            {
                return;
            }

            this.m_CurrentName = animationName;
            this.m_Animator.Play(animationName);
        }
    }
}
