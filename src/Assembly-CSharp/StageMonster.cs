using System;
using UnityEngine;

public class StageMonster : MonoBehaviour, IStageObject, IReceivedHitFallenArea, IHoleContactor
{
	public float MoveSpeed
	{
		get
		{
			return 0f;
		}
	}

	public bool IsInitialized { get; private set; }

	public bool IsAlive { get; private set; }

	public bool IsDead
	{
		get
		{
			return false;
		}
	}

	public bool IsMove { get; private set; }

	public bool IsFallMode { get; private set; }

	public int TypeId
	{
		get
		{
			return 0;
		}
	}

	public bool CanBehaviour
	{
		get
		{
			return false;
		}
	}

	public int FallinHoleLevel { get; private set; }

	public Action<int, float> OnFalledAction { get; set; }

	public Action<StageMonster> OnHittedAreaWallAction { get; set; }

	private void Awake()
	{
	}

	private void FixedUpdate()
	{
	}

	private void Update()
	{
	}

	private void OnCollisionEnter(Collision other)
	{
	}

	private void UpdateMoveDirection()
	{
	}

	public void Init()
	{
	}

	public void StartBehaviour()
	{
	}

	public void StopBehaviour()
	{
	}

	public void SetFallMode(bool isFall)
	{
	}

	public bool OnHittedFallenArea(FallenArea fallenArea)
	{
		return default(bool);
	}

	public void OnHittedHole(bool isEnter)
	{
	}

	private static readonly int ANIM_WALK = Animator.StringToHash("WALK");

	private static readonly int ANIM_IDLE = Animator.StringToHash("IDLE");

	[SerializeField]
	private int m_TypeId;

	[SerializeField]
	private Rigidbody m_Rigidbody;

	[SerializeField]
	private CapsuleCollider m_Collider;

	[SerializeField]
	[Layer]
	private int m_WallLayerIdx;

	[SerializeField]
	private LayerMask m_WallLayerMask;

	[SerializeField]
	private Animator m_Animator;

	[SerializeField]
	private float m_HidenTime;

	private CalcMoveDirection m_CalcMoveDirection;

	private Vector3 m_MoveDirection;

	private float m_MoveSpeed;

	private float m_EXP;

	private Renderer m_Renderer;

	private bool m_IsRolled;

	private float m_ElapsedTime;
}
