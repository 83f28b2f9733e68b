/*
 * Places a UI element over a world target. ManagedFixedUpdate projects the target through the
 * assigned camera into viewport space, and when the depth is within range, SetPosition maps that
 * point onto the canvas plus an offset. Init must run first to cache the RectTransform and find a
 * parent canvas. ManagedFixedUpdate is not a Unity message, so it runs only when something calls
 * it.
 */
#region Namespaces.

using UnityEngine;

#endregion

/// <summary>
/// ワールド上のターゲットの位置にUIを追従させる.
/// </summary>
public class TargetFollowerUI : MonoBehaviour
{
	Canvas			m_Canvas;

	Camera			m_Camera;

	Transform		m_Target;

	RectTransform	m_RectTrans;

	/// <summary>
	/// The default minimum of 0 skips targets behind the camera, whose viewport z is negative.
	/// </summary>
	float			m_DistanceMin;

	float			m_DistanceMax = float.MaxValue;

	Vector2			m_Offset;

	public TargetFollowerUI()
	{
	}

	public TargetFollowerUI(Canvas canvas)
	{
		m_Canvas = canvas;
	}

	public void Init()
	{
		m_RectTrans = GetComponent<RectTransform>();
		if(m_Canvas == null) m_Canvas = GetComponentInParent<Canvas>();
	}

	public void SetRootCanvas(Camera camera)
	{
		m_Camera = camera;
	}

	public void SetDistanceRangeThreshold(float distanceMin, float distanceMax)
	{
		m_DistanceMin = distanceMin;
		m_DistanceMax = distanceMax;
	}

	public void SetOffset(Vector2 offset)
	{
		m_Offset = offset;
	}

	public void SetFollowTarget(Transform target)
	{
		m_Target = target;
	}

	public Transform GetTarget()
	{
		return m_Target;
	}

	//ビューポート座標からUIの位置を決める
	public void SetPosition(Vector3 viewportPoint)
	{
		if(m_RectTrans == null) return;

		// The result is an offset from the anchor, so with a centred anchor viewport (0.5, 0.5)
		// lands on the canvas centre; e.g. x 0.75 on an 800-wide canvas gives 200. Without a
		// canvas the size is 1.
		var size = m_Canvas != null ? ((RectTransform)m_Canvas.transform).sizeDelta : Vector2.one;
		m_RectTrans.anchoredPosition = new Vector2((viewportPoint.x - 0.5f) * size.x, (viewportPoint.y - 0.5f) * size.y) + m_Offset;
	}

	//カメラからの距離が範囲内のときだけターゲットに追従する
	public void ManagedFixedUpdate()
	{
		if(m_Target == null || m_Camera == null) return;

		var viewportPoint = m_Camera.WorldToViewportPoint(m_Target.position);

		// z is the depth along the camera's forward axis. When it is out of range the element
		// keeps its last position; it is not hidden.
		if(viewportPoint.z < m_DistanceMin || m_DistanceMax < viewportPoint.z) return;

		SetPosition(viewportPoint);
	}
}
