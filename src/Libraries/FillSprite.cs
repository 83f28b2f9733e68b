/*
 * Sets a UI Image's fill amount clamped to 0–1, so 1.3 fills it fully and -0.2 empties it.
 */
#region Namespaces.

using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
/// 画像を割合で塗りつぶすゲージ
/// </summary>
public class FillSprite : MonoBehaviour
{
	[SerializeField]
	Image m_Image;

	public void SetFillAmount(float fillAmount)
	{
		m_Image.fillAmount = Mathf.Clamp01(fillAmount);
	}
}
