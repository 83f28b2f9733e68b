#region Namespaces.

using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// プレイヤー
/// </summary>
public class Player : MonoBehaviour
{
	[SerializeField]
	PlayerParam m_PlayerParam;
	
	[SerializeField]
	PlayerMover m_PlayerMover;

	[SerializeField]
	Hole m_Hole;
	
	[SerializeField]
	Libraries.Transforms.Scaler.Scaler m_PlayerScaler;
	
	[SerializeField]
	FillSprite m_GaugeFillSprite;
	
	[SerializeField]
	Transform m_TimerPivot;
	
	[SerializeField]
	Transform m_PointPivot;
	
	[SerializeField]
	ParticleSystem m_LevelUpEffect;

	[SerializeField]
	FallenArea m_FallenArea;

	[SerializeField]
	Camera m_MainCamera;

	[SerializeField]
	Transform m_SubCameraTrans;

	[SerializeField]
	GameObject m_GiftWeapon;

	[SerializeField]
	float m_RandomForce = 5.0f;

	GameObject m_Weapon;

	int m_Level;

	public int Level => m_Level;
	public float EXP { get; private set; }
	public bool IsInitialized { get; private set; }

	PlayerDataTable.Data m_CurrLevelData;
	PlayerDataTable.Data m_NextLevelData;
	List<IHoleContactor> m_HoleContactorList;

	public Transform TimerPivot => m_TimerPivot;
	public Transform PointPivot => m_PointPivot;

	public System.Action<int> OnChangedLevelAction { get; set; }

	/// <summary>プレイヤーの本体(移動するRigidbody)</summary>
	public GameObject Master => m_PlayerMover.gameObject;
	public FallenArea FallenArea => m_FallenArea;
	public Transform MainCameraTrans => m_MainCamera.transform;
	public Transform SubCameraTrans => m_SubCameraTrans;
	public GameObject GiftWeapon => m_GiftWeapon;
	/// <summary>続けて穴に落とした数</summary>
	public int AttackCombo { get; private set; }
	public bool IsQuarterCircuiting { get; private set; }
	public bool IsFreefall => MasterRigidbody.velocity.y < 0.0f;
	public bool IsMoving => Vector3.Scale(MasterRigidbody.velocity, new Vector3(1.0f, 0.0f, 1.0f)).magnitude > 0.0f;

	Rigidbody MasterRigidbody => Master.GetComponent<Rigidbody>();

	void FixedUpdate()
	{
		if(IsInitialized)
		{
			UpdateHole();
		}
	}

	public void SetTransform(Vector3 position)
	{
		Master.transform.position = position;
	}

	public void ChangeActiveMainCamera(bool isActive)
	{
		m_MainCamera.enabled = isActive;
	}

	public void OnStartedBattle()
	{
		AttackCombo = 0;
		StartMove();
	}

	//名前のメッセージをプレイヤーに送る
	public void InvokeEvent(string eventName)
	{
		SendMessage(eventName);
	}

	public void AddForceRandomDirection()
	{
		var direction = Random.onUnitSphere;
		direction.y = 0.0f;
		MasterRigidbody.AddForce(direction.normalized * m_RandomForce, ForceMode.Impulse);
	}

	//穴に落としたのでコンボを続ける
	public void Invalidate()
	{
		AttackCombo++;
	}

	public void InvalidateAttack()
	{
		AttackCombo = 0;
	}

	public void ChangeWeapon(int typeId, GameObject weapon)
	{
		RemoveWeapon();
		m_Weapon = Instantiate(weapon, transform);
		m_Weapon.name = "Weapon_" + typeId;
	}

	public void RemoveWeapon()
	{
		if(m_Weapon != null)
		{
			Destroy(m_Weapon);
		}
		m_Weapon = null;
	}

	public void Init()
	{
#if UNITY_ANDROID && !UNITY_EDITOR
		if(!(SingletonMonoBehaviour<SceneManager>.Instance.CurrSceneData as MainGameSceneData).JoyStickEnabled)
		{
			var skyMap = FindObjectOfType<Libraries.Utilities.SkyMap.SkyMap>();
			
			if(skyMap != null)
			{
				var positionController = skyMap.GetComponent<Libraries.Utilities.SkyMap.PositionController>();

				if(positionController != null)
				{
					positionController.AddMover(GetComponent<IMover>());
				}
			}
		}
#endif
		m_HoleContactorList = new List<IHoleContactor>();
		
		EXP = 0.0f;
		
		m_Level = 1;
		m_CurrLevelData = PlayerDataTable.Instance.GetData(Level);
		UpdateGauge();
		
		m_PlayerMover.SetMoveSpeed(m_PlayerParam.MoveSpeed + m_CurrLevelData.MoveSpeed);
		m_PlayerScaler.SetSource(m_PlayerScaler.TransformCache.localScale.x);
		m_PlayerScaler.SetTarget(m_CurrLevelData.Scale);
		m_PlayerScaler.SetDuration(m_PlayerParam.HoleScaleTime);
		
		m_PlayerMover.SetEnableMove(false);
		
		m_Hole.SetSize(m_CurrLevelData.HoleSize);

		{
			var holeData = new Hole.Data()
			{
				Size = m_CurrLevelData.HoleSize	
			};
			m_Hole.Init(holeData);
		}
		
		IsInitialized = true;
	}

	public void StartMove()
	{
		m_PlayerMover.SetEnableMove(true);
	}

	public void StopMove()
	{
		m_PlayerMover.SetEnableMove(false);
	}

	public void SetEXP(float value)
	{
		EXP = Mathf.Clamp(value, 0.0f, m_CurrLevelData.NeedEXP);
		UpdateLevel();
		UpdateGauge();
	}

	public void AddEXP(float value)
	{
		SetEXP(EXP + value);
	}

	public void UpdateLevel()
	{
		if(EXP >= m_CurrLevelData.NeedEXP && PlayerDataTable.Instance.GetData(Level + 1) != null)
		{
			m_Level += 1;
		
			var currLevelData = PlayerDataTable.Instance.GetData(Level);
			
			if(currLevelData != null)
			{
				m_CurrLevelData = currLevelData;
			}
            else
            {
	            m_CurrLevelData = new PlayerDataTable.Data()
	            {
		            Level = 0,
		            NeedEXP = float.MaxValue,
		            Scale = m_CurrLevelData.Scale,
		            MoveSpeed = m_CurrLevelData.MoveSpeed,
		            HoleSize = m_CurrLevelData.HoleSize,
	            };
            }
			
			Systems.SoundManagement.SoundManager.Play("se_level_up_0", transform.position);
			
			Libraries.Effects.EffectUtility.Play(this, m_LevelUpEffect.gameObject, transform.position);
			
			var nextLevelData = PlayerDataTable.Instance.GetData(Level + 1);

			if(nextLevelData != null)
			{
				m_NextLevelData = nextLevelData;
				
				SetEXP(EXP - m_CurrLevelData.NeedEXP);
			}
			else
			{
				EXP = m_CurrLevelData.NeedEXP;
			}

			m_PlayerMover.SetMoveSpeed(m_PlayerParam.MoveSpeed + m_CurrLevelData.MoveSpeed);
			m_PlayerScaler.SetSource(m_PlayerScaler.TransformCache.localScale.x);
			m_PlayerScaler.SetTarget(m_CurrLevelData.Scale);

			m_Hole.SetSize(m_CurrLevelData.HoleSize);
						
			var holeData = new Hole.Data()
			{
				Size = PlayerDataTable.Instance.GetData(Level).HoleSize
			};
			m_Hole.Init(holeData);
			
			OnChangedLevelAction?.Invoke(Level);
		}
	}

	public void UpdateGauge()
	{
		if(IsInitialized)
		{
			m_GaugeFillSprite.SetFillAmount(EXP / m_CurrLevelData.NeedEXP);
		}
	}

	void UpdateHole()
	{
		//地面のオブジェクトがプレイヤーに重なっていたら、穴に付随しているコライダー判定がなくなるので、手動で判定を行う
		var colliders = new Collider[20];
		
		int resultCount = Physics.OverlapSphereNonAlloc(
			transform.localPosition,
			m_Hole.SphereCollider.radius * transform.localScale.x,
			colliders
		);

		// 判定に使用したコライダーを削る
		System.Array.Resize(ref colliders, resultCount);

		// 穴の最深にいたIHoleContactor
		IHoleContactor deepestHoleContactor = null;
		var isExistDown = false;
			
		foreach(var hitObj in colliders)
		{
			//穴に付随している判定は弾く
			if(GameController.Instance.EntityHoleSharedInstance.MeshCollider == hitObj) continue;
			
			var contactor = hitObj.GetComponent<Collider>().attachedRigidbody.GetComponent<IHoleContactor>();

			if(contactor != null)
			{
				if(deepestHoleContactor == null)
				{
					deepestHoleContactor = contactor;
					isExistDown = contactor.IsDown;
					continue;
				}
					
				//最深にいる落下可能なデータと比較
				if(contactor.IsDown)
				{
					isExistDown = true;
					
					if(contactor.HolePivot.position.y < deepestHoleContactor.HolePivot.position.y)
					{
						deepestHoleContactor = contactor;
					}
				}
				else
				{
					if(!isExistDown)
					{
						if(contactor.HolePivot.position.y < deepestHoleContactor.HolePivot.position.y)
						{
							deepestHoleContactor = contactor;
						}
					}
				}
			}
		}
		
		foreach(var hitObj in colliders)
		{
			//穴に付随している判定は弾く
			if(GameController.Instance.EntityHoleSharedInstance.MeshCollider == hitObj) continue;
			
			var contactor = hitObj.GetComponent<Collider>().attachedRigidbody.GetComponent<IHoleContactor>();

			if(contactor != null)
			{
				if(!m_HoleContactorList.Contains(contactor))
				{
					OnEnterContactorHole(contactor);

					//最深にいるIHoleContactor(もっとも穴を通過している)
					if(contactor == deepestHoleContactor)
					{
						Status status = contactor.Status;
						
						//最深のIHoleContactorがDownが不可の場合
						if(!contactor.IsDown)
						{
							//下がるものが他にもいるか
							foreach(var holeContactor in m_HoleContactorList)
							{
								if(holeContactor.IsDown)
								{
									//穴の下がるタイプのコンタクト先が指す最深点と、落ちるか不可能なコンタクト先が指す最深点が等しかったら、フラグを立てたものにする
									if(contactor.HolePivot.position == holeContactor.HolePivot.position)
									{
										status = holeContactor.Status;
									}
									else
									{
										if(contactor.HolePivot.position.y < holeContactor.HolePivot.position.y)
										{
											status = holeContactor.Status;
										}
									}
								}
							}
						}
						
						m_Hole.SetStatus(status);
					}
				}
			}
		}
		
		for(int i = m_HoleContactorList.Count - 1; i >= 0; i--)
		{
			var hitObjExist = false;
				
			foreach(var hitObj in colliders)
			{
				//穴に付随している判定は弾く
				if(GameController.Instance.EntityHoleSharedInstance.MeshCollider == hitObj) continue;
				
				var contactor = hitObj.GetComponent<Collider>().attachedRigidbody.GetComponent<IHoleContactor>();

				if(contactor != null)
				{
					// 取得したデータが一つでも存在するコンタクト先と一致したらフラグをオンにして終了
					if(contactor == m_HoleContactorList[i])  
					{
						hitObjExist = true;
						break;   
					}
				}
			}
				
			// 判定したコンタクト先が含まれていない場合はリストから削除
			if(!hitObjExist)
			{
				OnExitContactorHole(m_HoleContactorList[i]);
			}
		}
	}

	void OnEnterContactorHole(IHoleContactor contactor)
	{
		m_HoleContactorList.Add(contactor);
	}

	void OnExitContactorHole(IHoleContactor contactor)
	{
		m_HoleContactorList.Remove(contactor);
	}
}
