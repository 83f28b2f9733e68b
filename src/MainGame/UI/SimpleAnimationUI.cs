/*
 * Play shows the object and scales it along the curve as time passes. Once the elapsed time
 * reaches the curve's EndTime(), Update hides the object and calls the stored callback once.
 */
#region Namespaces.

using System;
using UnityEngine;

#endregion

/// <summary>
/// カーブに沿って拡大縮小するだけのUI演出.
/// 再生が終わると非表示に戻る.
/// </summary>
public class SimpleAnimationUI : MonoBehaviour
{
	[SerializeField]
	AnimationCurve	m_ScaleCurve = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 1.0f);

	float	m_ElapsedTime;

	Action	m_OnEndAction;

	void Update()
	{
		m_ElapsedTime += Time.deltaTime;
		UpdateUI();

		if(m_ElapsedTime < m_ScaleCurve.EndTime()) return;

		gameObject.SetActive(false);
		// The callback is cleared before it is invoked, so a Play called from inside the callback
		// keeps its new callback.
		var onEndAction = m_OnEndAction;
		m_OnEndAction = null;
		onEndAction?.Invoke();
	}

	public void Play(Action onEndAction)
	{
		m_OnEndAction = onEndAction;
		m_ElapsedTime = 0.0f;
		gameObject.SetActive(true);
		UpdateUI();
	}

	protected void UpdateUI()
	{
		transform.localScale = Vector3.one * m_ScaleCurve.Evaluate(m_ElapsedTime);
	}
}
