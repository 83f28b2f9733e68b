/*
 * Trigger that moves TargetTrans to HitPos when it touches an object tagged movement_area, then
 * disables its own collider. It stays off until SetEnableCollider(true) is called.
 */
using UnityEngine;

public class FallenArea : MonoBehaviour {
	[SerializeField] Collider m_Collider;
	public Transform TargetTrans { get; private set; }
	public Vector3 HitPos { get; private set; }
	private void Reset() {
		if (TryGetComponent<Collider>(out var component)) {
			m_Collider = component;
			return;
		}
		component = gameObject.AddComponent<BoxCollider>();
		m_Collider = component;
	}
	private void OnTriggerEnter(Collider other) {
		if (!other.gameObject.CompareTag("movement_area")) {
			return;
		}
		TargetTrans.position = HitPos;
		SetEnableCollider(false);
	}
	public void SetEnableCollider(bool isEnable) {
		m_Collider.enabled = isEnable;
	}
}
