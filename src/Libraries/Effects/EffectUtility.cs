/*
 * Creates an effect prefab at a position, starts its ParticleSystem and destroys the instance
 * after the main module's duration. The delay is scheduled through an Invoke overload on owner,
 * and the prefab root must carry a ParticleSystem.
 */
#region Namespaces.

using UnityEngine;

#endregion

namespace Libraries.Effects
{
	public static class EffectUtility
	{
		/// <summary>
		/// エフェクトを位置に生成して再生し、再生が終わったら削除する
		/// </summary>
		public static void Play(MonoBehaviour owner, GameObject effectPrefab, Vector3 position)
		{
			var effect = Object.Instantiate(effectPrefab);
			effect.transform.position = position;
			var particleSystem = effect.GetComponent<ParticleSystem>();
			particleSystem.Play();
			// The delay uses only main.duration, so any particles still alive at that moment go
			// with the destroyed object.
			owner.Invoke(() => Object.Destroy(effect), particleSystem.main.duration);
		}
	}
}
