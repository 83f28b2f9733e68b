/*
 * Scales its transform uniformly from a source factor to a target factor over a duration, lerping
 * by elapsed time over duration each frame. SetTarget restarts the timer, and a zero duration
 * jumps straight to the target.
 */
#region Namespaces.

using UnityEngine;

#endregion

namespace Libraries.Transforms.Scaler
{
	/// <summary>
	/// 時間をかけて元の大きさから目標の大きさに拡大縮小する
	/// </summary>
	public class Scaler : MonoBehaviour
	{
		float m_Source = 1.0f;

		float m_Target = 1.0f;

		float m_Duration;

		float m_ElapsedTime;

		Transform m_TransformCache;

		public Transform TransformCache => m_TransformCache != null ? m_TransformCache : m_TransformCache = transform;

		void Update()
		{
			m_ElapsedTime += Time.deltaTime;
			// E.g. source 1, target 2 and duration 0.5: after 0.25 s the scale is 1.5, and from
			// 0.5 s on it stays at 2.
			var rate = m_Duration > 0.0f ? Mathf.Clamp01(m_ElapsedTime / m_Duration) : 1.0f;
			TransformCache.localScale = Vector3.one * Mathf.Lerp(m_Source, m_Target, rate);
		}

		public void SetSource(float source)
		{
			m_Source = source;
		}

		public void SetTarget(float target)
		{
			m_Target = target;
			m_ElapsedTime = 0.0f;
		}

		public void SetDuration(float duration)
		{
			m_Duration = duration;
		}
	}
}
