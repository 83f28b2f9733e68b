/*
 * Builds the play area's physics at runtime. Init adds a Rigidbody on the Wall layer, a thin floor
 * collider and one box collider per wall slot on the matching child. It places them around an area
 * of m_AreaSize and registers each wall with a DebugUtilityScript if a root object has one. The
 * walls start as triggers; StartBehaviour makes them solid and StopBehaviour turns them back into
 * triggers.
 */
using System.Linq;
using Games.Scenes.MainGame.GameStages;
using UnityEngine;

public class MovementArea : MonoBehaviour, IStageObject {
	[SerializeField] Vector3 m_AreaSize;
	[SerializeField] float m_WallHeight;
	[SerializeField] float m_WallThickness;
	[SerializeField] GameObject m_WallRoot;
	[SerializeField] BoxCollider[] m_WallColliders;
	public bool CanBehaviour { get; }
	private void Awake() {
	}
	public void Init() {
		gameObject.AddComponent<Rigidbody>().gameObject.layer = LayerMask.NameToLayer("Wall");
		BoxCollider bottomCollider = new GameObject("BottomCollider").AddComponent<BoxCollider>();
		bottomCollider.transform.parent = transform;
		bottomCollider.gameObject.layer = LayerMask.NameToLayer("Wall");
		// The area's y component is used as the depth along z, both here and in the wall sizes.
		bottomCollider.size = new Vector3(m_AreaSize.x, 0.25f, m_AreaSize.y);
		bottomCollider.center = transform.position + new Vector3(0f, -0.0625f);
		var sideWallSize = new Vector3(m_WallThickness, m_WallHeight, m_AreaSize.y);
		var frontWallSize = new Vector3(m_AreaSize.x, m_WallHeight, m_WallThickness);
		// Child i receives wall collider i, so the object needs at least as many children as wall
		// slots; only indices 0 to 3 get a position and size.
		for (var i = 0; i < m_WallColliders.Length; i++) {
			var child = transform.GetChild(i);
			var wallCollider = child.gameObject.AddComponent<BoxCollider>();
			// The scene's root objects are searched again for every wall.
			var query = child.gameObject.scene.GetRootGameObjects().Where(root => root.TryGetComponent<DebugUtilityScript>(out _));
			if (query.Count() > 0) {
				var debugUtilityScript = query.First().GetComponent<DebugUtilityScript>();
				debugUtilityScript.AddCurrentWall(wallCollider);
			}
			wallCollider.isTrigger = true;
			switch (i) {
				case 0: {
					// With an area x of 10 and a thickness of 1, the center x is -5.5, so the
					// wall's inner face sits at -5, on the area edge.
					wallCollider.center = new Vector3(-m_AreaSize.x / 2f - m_WallThickness / 2f, m_WallHeight / 2f);
					wallCollider.size = sideWallSize;
					m_WallColliders[0] = wallCollider;
					break;
				}
				case 1: {
					wallCollider.center = new Vector3(m_AreaSize.x / 2f + m_WallThickness / 2f, m_WallHeight / 2f);
					wallCollider.size = sideWallSize;
					m_WallColliders[1] = wallCollider;
					break;
				}
				case 2: {
					wallCollider.center = new Vector3(0f, m_WallHeight / 2f, -m_AreaSize.y / 2f - m_WallThickness / 2f);
					wallCollider.size = frontWallSize;
					m_WallColliders[2] = wallCollider;
					break;
				}
				case 3: {
					// Slots 2 and 3 close the back and front along z, using the area's y value as
					// the z extent.
					wallCollider.center = new Vector3(0f, m_WallHeight / 2f, m_AreaSize.y / 2f + m_WallThickness / 2f);
					wallCollider.size = frontWallSize;
					m_WallColliders[3] = wallCollider;
					break;
				}
			}
		}
	}
	public void StartBehaviour() {
		foreach (var wallCollider in m_WallColliders) {
			wallCollider.isTrigger = false;
		}
	}
	public void StopBehaviour() {
		foreach (var wallCollider in m_WallColliders) {
			wallCollider.isTrigger = true;
		}
	}
}
