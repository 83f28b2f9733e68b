using System;
using UnityEngine;

public class Hole : MonoBehaviour
{
	public bool IsInitialized { get; private set; }

	public Action<IHoleContactor> OnEnterContactorAction { get; set; }

	public Action<IHoleContactor> OnExitContactorAction { get; set; }

	public void Init(Collider groundCollider)
	{
	}

	public void Init()
	{
	}

	public void SetCanFallMaterial(bool canFall)
	{
	}

	private void FixedUpdate()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
	}

	private void OnTriggerExit(Collider other)
	{
	}

	private void MakeHole2D()
	{
	}

	private void Make3DMeshCollider()
	{
	}

	private static readonly int PROPATY_CAN_FALL = Shader.PropertyToID("_CanFall");

	[SerializeField]
	private PolygonCollider2D m_Hole2DCollider;

	[SerializeField]
	private PolygonCollider2D m_Ground2DCollider;

	[SerializeField]
	private MeshCollider m_GeneratedMeshCollider;

	[SerializeField]
	private Collider m_GroundCollider;

	[SerializeField]
	[Layer]
	private int m_FallObjectsLayerIdx;

	[SerializeField]
	private Collider m_HoleCollider;

	[SerializeField]
	private MeshRenderer m_HoleRenderer;

	private Mesh m_GeneratedMesh;

	private Material m_HoleMaterial;
}
