/*
 * Shows the remaining seconds rounded up, so 2.1 shows 3 and 0 shows 0.
 */
#region Namespaces.

using TMPro;
using UnityEngine;

#endregion

/// <summary>
/// 残り時間を表示する
/// </summary>
public class TimerUI : MonoBehaviour
{
	[SerializeField]
	TMP_Text m_Text;

	public void SetTime(float seconds)
	{
		m_Text.text = Mathf.CeilToInt(seconds).ToString();
	}
}
