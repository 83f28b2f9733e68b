// Stand-in for the DUCK tween library's Sequence: intervals and callbacks played in order on the
// scene's frame loop; a callback may append more steps while the sequence plays.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DUCK
{
    public class Sequence
    {
        readonly List<object> m_Steps = new List<object>();

        public Sequence AppendInterval(float interval) { m_Steps.Add(interval); return this; }
        public Sequence AppendCallback(Action callback) { m_Steps.Add(callback); return this; }
        public void Play() => Host.StartCoroutine(Run());

        IEnumerator Run()
        {
            for (var i = 0; i < m_Steps.Count; i++)
            {
                if (m_Steps[i] is Action callback) callback();
                else yield return new WaitForSeconds((float)m_Steps[i]);
            }
        }
    }
}
