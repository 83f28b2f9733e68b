/*
 * Shows an experience amount as the text of an animated score popup.
 */
#region Namespaces.

using TMPro;
using UnityEngine;

#endregion

/// <summary>
/// スコアプレハブを再生する。
/// </summary>
public class PointElemUI : SimpleAnimationUI
{
	[SerializeField]
	TMP_Text m_Text;

	public void SetText(float exp)
	{
		m_Text.text = exp.ToString();
	}
}
