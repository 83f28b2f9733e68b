/*
 * Keeps every wall collider passed to AddCurrentWall in arrival order; duplicates are kept as
 * well.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Scenes.MainGame.GameStages {
	/// <summary>
	/// デバッグ用に現在のステージの壁を集める
	/// </summary>
	public class DebugUtilityScript : MonoBehaviour {
		readonly List<BoxCollider> m_CurrentWalls = new List<BoxCollider>();
		public void AddCurrentWall(BoxCollider wallCollider) {
			m_CurrentWalls.Add(wallCollider);
		}
	}
}
