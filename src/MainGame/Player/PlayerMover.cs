/*
 * Turns keyboard axes or joystick input into a force on a Rigidbody in the horizontal plane.
 * Update samples the input each frame into m_MoveDir. FixedUpdate then applies it, scaled by the
 * move speed and the asset's force multiplier, only while movement is enabled and horizontal speed
 * is below the cap.
 */
#region Namespaces.

using UnityEngine;

#endregion

/// <summary>
/// プレイヤーの移動を管理する
/// </summary>
public class PlayerMover : MonoBehaviour
{
	[SerializeField]
	PlayerParam m_PlayerParam;
	
	[SerializeField]
	Rigidbody m_Rigidbody;

	Vector3 m_MoveDir;

	bool m_IsEnabledMove;

	float m_MoveSpeed;
	
	void Update()
	{
		// Vertical maps to Vector3.back, so positive vertical input pushes toward negative z.
		var moveDir = Input.GetAxis("Horizontal") * Vector3.right + Input.GetAxis("Vertical") * Vector3.back;
	
		if (JoyStickController.Instance != null)
		{
			var joyStickDir = JoyStickController.Instance.GetDirValue();
			// Whenever a joystick controller exists, its value replaces the keyboard reading.
			moveDir = new Vector3(joyStickDir.x, 0.0f, joyStickDir.y);
		}

		var scalar = moveDir.magnitude;
		
		//モバイルならば
		var isMobile =     Application.platform == RuntimePlatform.Android 
				           || Application.platform == RuntimePlatform.IPhonePlayer
		                   || Application.platform == RuntimePlatform.Switch;
		if(isMobile)
	
		{
			scalar = Mathf.Clamp(scalar, 0.0f, m_PlayerParam.InputRangeMax);
		}

		// Normalizing keeps only the direction and scalar sets the length, so zero input gives
		// zero. On desktop, both axes at 1 stay at about 1.414.
		m_MoveDir = moveDir.normalized * scalar;
	}

	void FixedUpdate()
	{
		if(!m_IsEnabledMove) return;

		var force = m_MoveDir * m_MoveSpeed * m_PlayerParam.MoveForceMultiplier;
		var velocity = m_Rigidbody.velocity;

		// 最高速度に達していない場合のみ加速する
		if(Vector3.Scale(velocity, new Vector3(1.0f, 0.0f, 1.0f)).magnitude < m_PlayerParam.MaxSpeed)
		{
			m_Rigidbody.AddForce(force);
		}
	}

	public void SetEnableMove(bool isEnabled)
	{
		m_IsEnabledMove = isEnabled;
	}

	public void SetMoveSpeed(float moveSpeed)
	{
		m_MoveSpeed = moveSpeed;
	}
}
