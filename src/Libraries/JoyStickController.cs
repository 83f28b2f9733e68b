/*
 * Each frame turns a mouse or touch drag into a joystick vector. The press point is the origin,
 * and while the button is held the vector points along the drag with length drag distance over
 * m_Radius, capped at 1 (radius 100: a 50-pixel drag gives 0.5). Otherwise the vector is zero.
 */
#region Namespaces.

using UnityEngine;

#endregion

/// <summary>
/// タッチした位置からのドラッグを入力方向にするジョイスティック
/// </summary>
public class JoyStickController : SingletonMonoBehaviour<JoyStickController>
{
	[SerializeField]
	float m_Radius = 100.0f;

	Vector2 m_StartPosition;

	Vector2 m_DirValue;

	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_StartPosition = Input.mousePosition;
		}

		var drag = (Vector2)Input.mousePosition - m_StartPosition;
		m_DirValue = Input.GetMouseButton(0) ? drag.normalized * Mathf.Min(drag.magnitude / m_Radius, 1.0f) : Vector2.zero;
	}

	public Vector2 GetDirValue()
	{
		return m_DirValue;
	}
}
