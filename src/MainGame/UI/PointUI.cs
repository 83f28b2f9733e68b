/*
 * Keeps a fixed pool of score popups under m_Root, which Init creates once, inactive, and plays
 * one popup per Play call. Each physics step the panel follows a target through viewport
 * coordinates, or stays at its anchor when no target is set.
 */
#region Namespaces.

using UnityEngine;

#endregion

/// <summary>
/// スコア演出を管理する.
/// </summary>
public class PointUI : MonoBehaviour
{
	[SerializeField]
	PointElemUI	m_PointElemUIPrefab;

	[SerializeField]
	[Min(1)]
	int	m_ElemCountMax;

	[SerializeField]
	Canvas	m_Canvas;

	[SerializeField]
	Transform	m_Root;

	int		m_ElemCount;

	PointElemUI[]	m_CreatePointElemUIs;

	TargetFollowerUI	m_TargetFollower;

	RectTransform	m_MyRectTrans;

	private void FixedUpdate()
	{
		if(m_TargetFollower != null)
		{
			m_TargetFollower.SetPosition(
				Camera.main.WorldToViewportPoint(m_TargetFollower.GetTarget().position)
			);
		}
		else
		{
			// m_MyRectTrans is assigned in Init, so Init must run before this path is reached.
			m_MyRectTrans.anchoredPosition = Vector3.zero;
		}
	}

	public void Init()
	{
		m_CreatePointElemUIs = new PointElemUI[m_ElemCountMax];
		
		for(int i = 0; i < m_ElemCountMax; i++)
		{
			var pointElemUI = GameObject.Instantiate(m_PointElemUIPrefab, m_Root);
			pointElemUI.transform.localPosition = Vector3.zero;
			pointElemUI.gameObject.SetActive(false);
			m_CreatePointElemUIs[i] = pointElemUI;
		}

		m_MyRectTrans = GetComponent<RectTransform>();
	}

	public void SetTarget(Transform target)
	{
		// Each call replaces the previous follower with a new one.
		m_TargetFollower = new TargetFollowerUI(m_Canvas);

		m_TargetFollower.SetFollowTarget(target);
	}

	public void Play(float exp)
	{
		// Holding the count below the maximum keeps the fallback index inside the array. For
		// example, with a maximum of 3 and all three playing, slot 2 is reused.
		if(m_ElemCount == m_ElemCountMax)
		{
			m_ElemCount -= 1;
		}
		
		// 再生していない要素を優先して使う
		var pointElemUI = System.Array.Find(m_CreatePointElemUIs, elem => !elem.gameObject.activeSelf) ?? m_CreatePointElemUIs[m_ElemCount];
		m_ElemCount++;
		
		pointElemUI.transform.SetAsLastSibling();
		pointElemUI.transform.localPosition = Vector3.zero;
		pointElemUI.transform.localScale = Vector3.one;
		pointElemUI.SetText(exp);
		pointElemUI.Play(() =>
		{
			// Completion undoes the increment that Play made.
			m_ElemCount -= 1;
		});
	}
}
