/*
 * Models a hole whose Size is compared with each monster's fall level. A sphere trigger with a
 * diameter of Size detects bodies, and any body whose rigidbody carries an IHoleContactor is
 * reported to subscribers and told when it enters or leaves. One of the Init overloads must run
 * first. It caches the renderer's material and sets IsInitialized, which FixedUpdate checks.
 * SetStatus then toggles a shader float on that cached material.
 */
using System;
using UnityEngine;

public class Hole : MonoBehaviour
{
	/// <summary>
	/// 穴の設定
	/// </summary>
	public class Data
	{
		public float Size;
	}

	public bool IsInitialized { get; private set; }

	/// <summary>穴の大きさ(モンスターの落下レベルと比べる)</summary>
	public float Size { get; private set; }

	public SphereCollider SphereCollider => m_HoleCollider as SphereCollider;

	public MeshCollider MeshCollider => m_GeneratedMeshCollider;

	public Action<IHoleContactor> OnEnterContactorAction { get; set; }

	public Action<IHoleContactor> OnExitContactorAction { get; set; }

	/// <summary>
	/// Keeps the given ground collider, then runs the shared setup.
	/// </summary>
	public void Init(Collider groundCollider)
	{
		m_GroundCollider = groundCollider;
		Init();
	}

	public void Init()
	{
		// Renderer.material yields this renderer's own material instance, so the shader flag set
		// below affects only this hole.
		m_HoleMaterial = m_HoleRenderer.material;
		SetCanFallMaterial(false);
		IsInitialized = true;
	}

	public void Init(Data data)
	{
		// The size is applied before setup, so the collider radius is already set when
		// IsInitialized turns true.
		SetSize(data.Size);
		Init();
	}

	public void SetSize(float size)
	{
		Size = size;
		// Size is treated as a diameter: a size of 3 gives a radius of 1.5.
		SphereCollider.radius = size / 2f;
	}

	public void SetStatus(Status status)
	{
		SetCanFallMaterial(status == Status.CanFall);
	}

	public void SetCanFallMaterial(bool canFall)
	{
		// Needs m_HoleMaterial, so call it only after Init. The shader gets 1 when falling is
		// possible and 0 otherwise.
		m_HoleMaterial.SetFloat(PROPERTY_CAN_FALL, canFall ? 1f : 0f);
	}

	private void FixedUpdate()
	{
		if (!IsInitialized)
		{
			return;
		}
		MakeHole2D();
		Make3DMeshCollider();
	}

	private void OnTriggerEnter(Collider other)
	{
		var contactor = GetContactor(other);
		if (contactor == null)
		{
			return;
		}
		// Subscribers hear of the contact before the contactor itself does.
		OnEnterContactorAction?.Invoke(contactor);
		contactor.OnHittedHole(true);
	}

	private void OnTriggerExit(Collider other)
	{
		var contactor = GetContactor(other);
		if (contactor == null)
		{
			return;
		}
		OnExitContactorAction?.Invoke(contactor);
		contactor.OnHittedHole(false);
	}

	private static IHoleContactor GetContactor(Collider other)
	{
		// Only colliders with an attached rigidbody count. The interface is looked up on the
		// rigidbody's object, so child colliders resolve to their owner.
		return other.attachedRigidbody != null ? other.attachedRigidbody.GetComponent<IHoleContactor>() : null;
	}

	private void MakeHole2D()
	{
	}

	private void Make3DMeshCollider()
	{
	}

	private static readonly int PROPERTY_CAN_FALL = Shader.PropertyToID("_CanFall");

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
