/*
 * Registers StageMonster components found anywhere under this object, including inactive children,
 * and starts or stops their behaviour as a group. Init must run before StartBehaviour, because it
 * creates the monster counter with a capacity of 40. StartBehaviour then wires that counter into
 * each monster's fall callback and counts the monster by its type id. Only monsters whose
 * CanBehaviour is true at that moment are hooked up and counted.
 */
#region Namespaces.

using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// ステージ上のオブジェクトを管理する.
/// </summary>
public class StageObjectManager : SingletonMonoBehaviour<StageObjectManager>
{
	List<MovementArea>	m_MovementAreaList = new List<MovementArea>();
	
	List<StageMonster>	m_StageMonsterList = new List<StageMonster>();
	
	List<IStageObject>	m_StageObjectList = new List<IStageObject>();

	public MonsterCounter EntityMonsterCounter { get; private set; }

	public void Init(System.Action<int, float> onFalledAction)
	{
		const int entityMonsterCounterDefaultMaxValue = 40;
		EntityMonsterCounter = new MonsterCounter(entityMonsterCounterDefaultMaxValue, onFalledMonster: onFalledAction);
		
		//ステージオブジェクト取得
		var allChildren = GetComponentsInChildren<Transform>(true);

		// The array also holds this object's own Transform, so a StageMonster on the manager
		// itself is registered too.
		for(int i = 0; i < allChildren.Length; i++)
		{
			var trans = allChildren[i];
			AddStageObject(trans);
		}
	}

	public void StartBehaviour()
	{
		for(int i = 0; i < m_StageMonsterList.Count; i++)
		{
			var stageMonster = m_StageMonsterList[i];
			
			if(stageMonster.CanBehaviour)
			{
				stageMonster.OnFalledAction = EntityMonsterCounter.OnFalledMonster;
				stageMonster.StartBehaviour();
				
				var typeId = stageMonster.TypeId;
				
				AddEntityMonsterCount(typeId);
			}
		}
	}

	public void StopBehaviour()
	{
		for(int i = 0; i < m_StageMonsterList.Count; i++)
		{
			var stageMonster = m_StageMonsterList[i];
			stageMonster.StopBehaviour();
		}
	}

	public void AddMovementArea(MovementArea movementArea)
	{
		m_MovementAreaList.Add(movementArea);
		// Registering an area also enables it.
		movementArea.enabled = true;
	}

	public void AddStageMonster(StageMonster stageMonster)
	{
		m_StageMonsterList.Add(stageMonster);
	}

	void AddStageObject(Component component)
	{
		StageMonster stageMonster;
		
		if(component.TryGetComponent(out stageMonster))
		{
			AddStageMonster(stageMonster);
		}
	}

	void AddEntityMonsterCount(int typeId)
	{
		EntityMonsterCounter.Increment(typeId);
	}
}
