/*
 * Reuses instances of each prefab from one shared pool keyed by the prefab asset. GetPrefab hands
 * out an inactive instance or creates one, and Create also parents it; an instance goes back to
 * the pool simply by being deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Systems.ResourceManagment {
	/// <summary>
	/// プレハブのインスタンスを使い回す
	/// </summary>
	public class ObjectPoolingSystem {
		public static ObjectPoolingSystem Instance { get; } = new ObjectPoolingSystem();

		Dictionary<GameObject, List<GameObject>> m_Pool = new Dictionary<GameObject, List<GameObject>>();

		/// <summary>使われていないインスタンスを返す(無ければ作る)</summary>
		public GameObject GetPrefab(GameObject prefab) {
			if (!m_Pool.TryGetValue(prefab, out var instances)) {
				m_Pool[prefab] = instances = new List<GameObject>();
			}
			// Drops entries whose objects were destroyed elsewhere, so Find only checks live
			// objects.
			instances.RemoveAll(instance => instance == null);
			var go = instances.Find(instance => !instance.activeSelf);
			if (go == null) {
				go = Object.Instantiate(prefab);
				instances.Add(go);
			}
			go.SetActive(true);
			return go;
		}

		public GameObject Create(GameObject prefab, Transform parent) {
			var go = GetPrefab(prefab);
			go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>使い回さないインスタンスを作る</summary>
		public GameObject CreateOnlyGameObject(GameObject prefab) {
			// Kept out of the pool, so GetPrefab never hands it out again.
			return Object.Instantiate(prefab);
		}
	}
}
