/*
 * Places this object between a main and a sub camera by blending position and rotation with
 * m_MixRate. Init must run first, since LateUpdateTransform and ReferToPlayerDirection read both
 * stored transforms.
 */
using UnityEngine;

/// <summary>
/// メインとサブのカメラの間にカメラを置く
/// </summary>
public class MixingCameraController : MonoBehaviour {
	[SerializeField, Range(0f, 1f)] float m_MixRate = 0.5f;

	Transform m_MainCameraTrans;
	Transform m_SubCameraTrans;

	public Transform MixingCameraTrans => transform;

	public void Init(Transform mainCameraTrans, Transform subCameraTrans) {
		m_MainCameraTrans = mainCameraTrans;
		m_SubCameraTrans = subCameraTrans;
	}

	public void LateUpdateTransform() {
		// A rate of 0 sits on the main camera, 1 on the sub, 0.5 halfway between them.
		transform.position = Vector3.Lerp(m_MainCameraTrans.position, m_SubCameraTrans.position, m_MixRate);
		transform.rotation = Quaternion.Slerp(m_MainCameraTrans.rotation, m_SubCameraTrans.rotation, m_MixRate);
	}

	/// <summary>メインカメラ(プレイヤー)の向きに合わせる</summary>
	public void ReferToPlayerDirection() {
		transform.forward = m_MainCameraTrans.forward;
	}
}
