/*
 * Drives one monster. Awake loads speed, experience and fall level from the data table by type id.
 * StartBehaviour begins walking; Update picks directions and FixedUpdate turns them into rigidbody
 * velocity. When the hole reports entry and the shared hole's size reaches the fall level, the
 * monster enters fall mode and sinks straight down with its collider disabled. After m_HidenTime
 * seconds it is deactivated and reports its type id and experience through OnFalledAction. Wall
 * collisions reverse its direction and notify OnHittedAreaWallAction.
 */
using System;
using UnityEngine;

public class StageMonster : MonoBehaviour, IStageObject, IReceivedHitFallenArea, IHoleContactor
{
	public float MoveSpeed
	{
		get
		{
			return m_MoveSpeed;
		}
	}

	public bool IsInitialized { get; private set; }

	public bool IsAlive { get; private set; }

	public bool IsDead
	{
		get
		{
			// Stays false before Init, so an uninitialized monster is never counted as dead.
			return IsInitialized && !IsAlive;
		}
	}

	public bool IsMove { get; private set; }

	public bool IsFallMode { get; private set; }

	public int TypeId
	{
		get
		{
			return m_TypeId;
		}
	}

	public bool CanBehaviour
	{
		get
		{
			return IsInitialized && IsAlive;
		}
	}

	public bool IsDown
	{
		get
		{
			return IsFallMode;
		}
	}

	public Transform HolePivot
	{
		get
		{
			return transform;
		}
	}

	//穴の大きさが落下レベルに届いていれば落ちられる
	public Status Status
	{
		get
		{
			// Reads the shared hole on every call, so the answer changes as the hole grows. For
			// example, size 2 against level 3 gives CanNotFall, while size 3 against level 3 gives
			// CanFall.
			return GameController.Instance.EntityHoleSharedInstance.Size >= FallinHoleLevel ? Status.CanFall : Status.CanNotFall;
		}
	}

	public int FallinHoleLevel { get; private set; }

	public Action<int, float> OnFalledAction { get; set; }

	public Action<StageMonster> OnHittedAreaWallAction { get; set; }

	private void Awake()
	{
		m_CalcMoveDirection = new CalcMoveDirection();
		Init();
	}

	private void FixedUpdate()
	{
		if (IsFallMode)
		{
			// While falling, horizontal motion is dropped and the move speed is reused as the
			// sinking speed.
			m_Rigidbody.velocity = Vector3.down * m_MoveSpeed;
			return;
		}
		if (IsMove)
		{
			// Keeps the current vertical velocity so gravity still acts while walking.
			m_Rigidbody.velocity = m_MoveDirection * m_MoveSpeed + Vector3.up * m_Rigidbody.velocity.y;
		}
	}

	private void Update()
	{
		if (IsFallMode)
		{
			//穴に落ちてから消えるまで
			m_ElapsedTime += Time.deltaTime;
			if (m_ElapsedTime >= m_HidenTime)
			{
				IsAlive = false;
				IsMove = false;
				gameObject.SetActive(false);
				OnFalledAction?.Invoke(TypeId, m_EXP);
			}
			return;
		}
		if (IsMove)
		{
			UpdateMoveDirection();
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.layer != m_WallLayerIdx)
		{
			return;
		}
		//壁に当たったら向きを反対にする
		m_MoveDirection = -m_MoveDirection;
		m_IsRolled = true;
		OnHittedAreaWallAction?.Invoke(this);
	}

	private void UpdateMoveDirection()
	{
		var moveDirection = m_MoveDirection;
		// Searches using the capsule's diameter. If no direction is found, the old one stays, and
		// a zero direction is replaced by a random flat one.
		if (m_CalcMoveDirection.TryGetRandomDirection(transform.position, m_Collider.radius * 2f, ref moveDirection))
		{
			m_MoveDirection = moveDirection;
		}
		else if (m_MoveDirection == Vector3.zero)
		{
			var direction = UnityEngine.Random.onUnitSphere;
			// Flattening the random point keeps movement on the ground plane.
			direction.y = 0f;
			m_MoveDirection = direction.normalized;
		}
		if (m_IsRolled)
		{
			m_IsRolled = false;
			// The model is turned only after StartBehaviour or a wall bounce, not on every frame.
			transform.forward = m_MoveDirection;
		}
	}

	public void Init()
	{
		var data = MonsterDataTable.Instance.GetData(m_TypeId);
		m_MoveSpeed = data.MoveSpeed;
		m_EXP = data.EXP;
		FallinHoleLevel = data.FallinHoleLevel;
		IsAlive = true;
		IsInitialized = true;
	}

	public void StartBehaviour()
	{
		IsMove = true;
		m_IsRolled = true;
		m_Animator.SetTrigger(ANIM_WALK);
	}

	public void StopBehaviour()
	{
		IsMove = false;
		m_Rigidbody.velocity = Vector3.zero;
		m_Animator.SetTrigger(ANIM_IDLE);
	}

	public void SetFallMode(bool isFall)
	{
		IsFallMode = isFall;
		// With its collider off, the falling monster stops colliding and can sink through the
		// ground.
		m_Collider.enabled = !isFall;
		m_ElapsedTime = 0f;
	}

	public bool OnHittedFallenArea(FallenArea fallenArea)
	{
		return IsFallMode;
	}

	public void OnHittedHole(bool isEnter)
	{
		// Exit events are ignored, and a monster that is already falling does not restart its
		// timer.
		if (isEnter && !IsFallMode && Status == Status.CanFall)
		{
			SetFallMode(true);
		}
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
