/*
 * Loads assets by Resources path through one shared instance; a missing asset gives null.
 */
using UnityEngine;

/// <summary>
/// パスでアセットを読み込む
/// </summary>
public class AssetsPackage {
	public static AssetsPackage Instance { get; } = new AssetsPackage();

	public T LoadAsset<T>(string path) where T : Object {
		return Resources.Load<T>(path);
	}
}
