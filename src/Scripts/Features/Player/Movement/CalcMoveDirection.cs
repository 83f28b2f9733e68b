/*
 * Finds a horizontal move direction from nearby walls. It casts eight compass rays from the given
 * position and keeps the flattened normals of the hits. It then casts again along each hit
 * direction and returns the negated first normal that still hits. DrawGizmo draws that direction
 * from the same raised origin.
 */
using System.Collections.Generic;
using UnityEngine;

public class CalcMoveDirection {
	const int RANDOM_COUNT_MAX = 30;
	LayerMask m_LayerMask;

	public bool TryGetRandomDirection(Vector3 position, float distance, ref Vector3 moveDir) {
		var hitDirections = new Vector3[RANDOM_COUNT_MAX];
		var hitNormals = new Vector3[RANDOM_COUNT_MAX];
		var hitCount = 0;
		// Rays start at a fixed height of 1.5 whatever the position's y, which matches the 1.5
		// offset in DrawGizmo.
		var origin = new Vector3(position.x, 1.5f, position.z);
		var directions = new Vector3[8] {
			-Vector3.forward,
			(-Vector3.forward + -Vector3.right).normalized,
			-Vector3.right,
			(-Vector3.forward + Vector3.right).normalized,
			Vector3.forward,
			(Vector3.forward + Vector3.right).normalized,
			Vector3.right,
			(Vector3.forward + -Vector3.right).normalized
		};
		for (var i = 0; i < directions.Length; i++) {
			Physics.Raycast(origin, directions[i], out var hitInfo, distance, m_LayerMask);
			if (hitInfo.collider == null) {
				continue;
			}
			var normal = hitInfo.normal;
			// Zeroing y keeps the resulting direction on the ground plane even against sloped
			// surfaces.
			normal.y = 0f;
			hitDirections[hitCount] = directions[i];
			hitNormals[hitCount] = normal.normalized;
			hitCount++;
		}
		if (hitCount != 0) {
			var list = new List<Vector3>(hitCount);
			for (var j = 0; j < hitCount; j++) {
				Physics.Raycast(origin, hitDirections[j], out var hitInfo2, distance, m_LayerMask);
				if (hitInfo2.transform != null) {
					list.Add(hitNormals[j]);
				}
			}
			if (list.Count != 0) {
				// The first kept hit in array order wins, so a wall behind (-forward) outranks one
				// ahead.
				moveDir = -list[0].normalized;
				return true;
			}
		}
		return false;
	}
	public void DrawGizmo(Vector3 position, float distance, Vector3 moveDir) {
		Gizmos.color = Color.blue;
		Gizmos.DrawRay(position + new Vector3(0f, 1.5f, 0f), moveDir * distance);
	}
}
