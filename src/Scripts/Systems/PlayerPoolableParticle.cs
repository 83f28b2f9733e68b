/*
 * Deactivates its object once the particle system stops, so the pool can hand it out again.
 */
using UnityEngine;

/// <summary>
/// 再生が終わったら非表示に戻るパーティクル
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class PlayerPoolableParticle : MonoBehaviour {
	void OnParticleSystemStopped() {
		gameObject.SetActive(false);
	}
}
