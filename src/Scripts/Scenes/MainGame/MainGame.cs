/*
 * Runs the main game loop as a StateManager of int-cast State values. Each state method reads
 * UpdateState to choose which numbered step to run and returns default. Steps that start a
 * UniRx-wrapped UI coroutine raise the shared m_IsProcessing flag, and the subscription callbacks
 * lower it or change state. The usual path is AppInit, SetupStageLevel, Init, FadeIn, Title,
 * CollectPlay, CollectFinish, Battle, Result, NextStage and back to CollectPlay. Update ticks the
 * manager and adds frame time to m_ElapsedTime, which Title, Battle and Result reset for their own
 * timing.
 */
using System;
using System.Collections.Generic;
using Common.StateManagment;
using Features.Battle;
using Games.Scenes.MainGame.Battle;
using Games.Scenes.MainGame.UIs;
using Systems.ResourceManagment;
using Systems.SoundManagement;
using Systems.UnityAnalytics;
using UniRx;
using UnityEngine;
public class MainGame : MonoBehaviour {
	[SerializeField] MainGameUI m_MainGameUI;
	[SerializeField] Player m_Player;
	[SerializeField] MixingCameraController m_MixingCameraController;
	[SerializeField] GameObject m_Stage;
	[SerializeField] GameObject[] m_StageLevelPrefabs;
	[SerializeField] GameObject m_CollectObject;
	[SerializeField] BattleManager m_BattleManager;


	enum State {
		None,
		AppInit,
		SetupStageLevel,
		Init,
		FadeIn,
		Title,
		CollectPlay,
		CollectFinish,
		Battle,
		Result,
		NextStage,
	}

	/// <summary>
	/// Keyed by the State enum cast to int, so every call casts explicitly.
	/// </summary>
	StateManager<int> m_StateManager;
	/// <summary>
	/// Advanced in Update after the manager tick; Title and UpdateBattleTimer compare it against
	/// fixed thresholds.
	/// </summary>
	float m_ElapsedTime;
	/// <summary>
	/// Busy flag shared by the animation steps and their subscription callbacks; CollectPlay reads
	/// its value from before RunUpdate.
	/// </summary>
	bool m_IsProcessing;
	bool m_IsWin;
	/// <summary>
	/// Remaining collect targets per type; it is set to null once collecting completes, which sends
	/// OnFalledStageMonster to its total-count branch.
	/// </summary>
	MonsterCounter m_CollectMonsterCounter;
	/// <summary>
	/// Sum of Amount over the non-role-2 groups, added during setup; it is the denominator of the
	/// progress ratios.
	/// </summary>
	int m_StartMonsterCount;
	/// <summary>
	/// Monsters still on the stage; it starts at m_StartMonsterCount in CollectPlay and drops by
	/// one for each fallen monster.
	/// </summary>
	int m_MonsterCount;
	bool m_IsCompletedCollect;

	void Start() {
		m_MainGameUI.Init();
		// The constructor receives CollectPlay, but the SetState call at the end of Start makes
		// AppInit the first state that runs.
		m_StateManager = new StateManager<int>((int)State.CollectPlay);
		m_StateManager.AddChangeStateTrigger((int)State.Title, (int)State.CollectPlay);
		m_StateManager.AddChangeStateTrigger((int)State.Title, (int)State.CollectFinish);
		m_StateManager.AddChangeStateTrigger((int)State.CollectFinish, (int)State.Battle);
		m_StateManager.AddChangeStateTrigger((int)State.Battle, (int)State.Result);
		m_StateManager.AddChangeStateTrigger((int)State.Result, (int)State.NextStage);
		m_StateManager.AddChangeStateTrigger((int)State.Result, (int)State.FadeIn);
		m_StateManager.AddChangeStateTrigger((int)State.Title, (int)State.FadeIn);
		m_StateManager.AddChangeStateTrigger((int)State.NextStage, (int)State.Battle);
		m_StateManager.AddChangeStateTrigger((int)State.SetupStageLevel, (int)State.Init);
		m_StateManager.AddChangeStateTrigger((int)State.FadeIn, (int)State.Title);
		m_StateManager.AddChangeStateTrigger((int)State.CollectPlay, (int)State.CollectFinish);
		m_StateManager.AddState((int)State.AppInit, AppInitState);
		m_StateManager.AddState((int)State.SetupStageLevel, SetupStageLevelState);
		m_StateManager.AddState((int)State.Init, InitState);
		m_StateManager.AddState((int)State.FadeIn, FadeInState);
		m_StateManager.AddState((int)State.Title, TitleState);
		m_StateManager.AddState((int)State.CollectPlay, CollectPlayState);
		m_StateManager.AddState((int)State.CollectFinish, CollectFinishState);
		m_StateManager.AddState((int)State.Battle, BattleState);
		m_StateManager.AddState((int)State.Result, ResultState);
		m_StateManager.AddState((int)State.NextStage, NextStageState);
		// This assignment runs before the first SetState, so the callback is in place before Setup
		// in SetupStageLevel.
		m_BattleManager.OnSetupAction = OnSetupBattleManager;
		m_StateManager.SetState((int)State.AppInit);
	}
	void Update() {
		m_StateManager.Update();
		m_ElapsedTime += Time.deltaTime;
	}
	int AppInitState() {
		var state = m_StateManager.UpdateState;
		switch (state) {
			case 0: {
				m_MainGameUI.ChangeActiveMainGameNode(false);
				break;
			}
			case 1: {
				if (m_MainGameUI.IsTweeningMainGameNodeFoldButton()) {
					break;
				}
				m_MainGameUI.ChangeActiveMainGameNode(false);
				break;
			}
			case 2: {
				m_StateManager.SetState((int)State.SetupStageLevel);
				break;
			}
		}
		return default;
	}
	int SetupStageLevelState() {
		var state = m_StateManager.UpdateState;
		switch (state) {
			case 0: {
				// The stage prefab cycles through the first three entries: stage level 7 gives
				// index 7 % 3 = 1.
				var go = ObjectPoolingSystem.Instance.GetPrefab(m_StageLevelPrefabs[PlayerProgressData.Instance.StageLevel % 3]);
				go.transform.parent = m_Stage.transform;
				AnalyticsManager.Instance.StartStage(PlayerProgressData.Instance.StageLevel);
				ObjectPoolingSystem.Instance.Create(m_CollectObject, m_Stage.transform);
				// MovementArea.Init must run before the battle stage is created so that the walls
				// and floor exist.
				FindObjectOfType<MovementArea>().Init();
				break;
			}
			case 1: {
				m_Player.Init();
				break;
			}
			case 2: {
				m_BattleManager.Setup();
				break;
			}
			case 3: {
				m_BattleManager.CreateStage(m_Stage.transform);
				var monsterInfoArray = m_BattleManager.StageDescriptionTable.GetGroupArray();
				for (var i = 0; i < monsterInfoArray.Length; i++) {
					var monsterInfo = monsterInfoArray[i];
					var monsterDescription = m_BattleManager.MonsterDescriptionTable.GetDescription(monsterInfo.TypeId);
					// Role 2 groups only decide the player's spawn point; every other role adds
					// its Amount to the start count.
					switch (monsterDescription.role) {
						case 2: {
							var playerPos = m_Player.Master.transform.position;
							// Squared distances are enough to compare, so no square root is taken.
							if (!m_BattleManager.MonsterGroupTable.CreateMonsterGroupArray(monsterInfo.TypeId, out var monsterGroup)) {
								break;
							}
							var distanceArray = new float[monsterGroup.Count];
							for (var j = 0; j < monsterGroup.Count; j++) {
								distanceArray[j] = Vector3.SqrMagnitude(playerPos - monsterGroup[j].transform.position);
							}
							var minIndex = 0;
							var minDistance = distanceArray[0];
							for (var j = 1; j < distanceArray.Length; j++) {
								// Ties move the choice to the later index: distances 4, 1, 1 pick
								// index 2.
								if (distanceArray[j] > minDistance) {
									continue;
								}
								minIndex = j;
								minDistance = distanceArray[j];
							}
							// The fall trigger is disabled before teleporting so the move itself
							// cannot set it off.
							m_Player.FallenArea.SetEnableCollider(false);
							m_Player.SetTransform(monsterGroup[minIndex].transform.position);
							break;
						}
						default: {
							m_StartMonsterCount += monsterInfo.Amount;
							break;
						}
					}
				}
				break;
			}
			case 4: {
				// While the player is quarter-circuiting and either falling or standing still, the
				// fall trigger is re-enabled instead of moving on to Init.
				if (m_Player.IsQuarterCircuiting && (m_Player.IsFreefall || !m_Player.IsMoving)) {
					m_Player.FallenArea.SetEnableCollider(true);
				} else {
					m_StateManager.SetState((int)State.Init);
				}
				break;
			}
		}
		return default;
	}
	int InitState() {
		var state = m_StateManager.UpdateState;
		switch (state) {
			case 0: {
				m_Player.ChangeActiveMainCamera(false);

				m_MixingCameraController.Init(m_Player.MainCameraTrans, m_Player.SubCameraTrans);
				m_MixingCameraController.LateUpdateTransform();
				m_MixingCameraController.ReferToPlayerDirection();
				m_IsProcessing = true;
				break;
			}
			case 1: {
				var targetPos = m_Player.Master.transform.position;
				var mixingCameraTrans = m_MixingCameraController.MixingCameraTrans;
				// With the player at the origin, the camera goes to (-10, 7.5, -10) and looks
				// along (10, 0, 10), a level view with no pitch.
				var position = targetPos - Vector3.one * 10f;
				position.y = 7.5f;
				mixingCameraTrans.position = position;
				var forward = targetPos - position;
				forward.y = 0f;
				mixingCameraTrans.forward = forward;
				break;
			}
			case 2: {
				var targetPos = m_Player.Master.transform.position;
				var mixingCameraTrans = m_MixingCameraController.MixingCameraTrans;
				var cameraPos = targetPos - Vector3.one * 10f;
				cameraPos.y = 7.5f;
				// Each call closes 10 percent of the remaining gap in both position and heading,
				// so the camera eases toward the framing of step 1 as the player moves.
				mixingCameraTrans.position = Vector3.Lerp(mixingCameraTrans.position, cameraPos, 0.1f);
				var forward = targetPos - mixingCameraTrans.position;
				forward.y = 0f;
				var direction = forward.normalized;
				mixingCameraTrans.forward = Vector3.Lerp(mixingCameraTrans.forward, direction, 0.1f);
				break;
			}
			case 3: {
				m_IsProcessing = false;
				break;
			}
			case 4: {
				m_StateManager.SetState((int)State.FadeIn);
				break;
			}
		}
		return default;
	}
	int FadeInState() {
		var state = m_StateManager.UpdateState;
		switch (state) {
			case 0: {
				var stageLevel = PlayerProgressData.Instance.StageLevel;
				// m_IsProcessing is cleared when the level-start animation completes; step 1 plays
				// the music only if that has already happened.
				Observable.FromCoroutine((CancellationToken ct) => m_MainGameUI.OnTransitionStartLevelAnimation(stageLevel)).Subscribe(delegate (Unit _) {
					m_IsProcessing = false;
				});
				m_IsProcessing = true;
				break;
			}
			case 1: {
				if (!m_IsProcessing) {
					m_IsProcessing = true;
					SoundManager.Play("pre_bgm_03", Vector3.zero, SoundManager.GetBgmType());
				}
				break;
			}
			case 2: {
				m_IsProcessing = false;
				break;
			}
			case 3: {
				m_StateManager.SetState((int)State.Title);
				break;
			}
		}
		return default;
	}
	int TitleState() {
		var state = m_StateManager.UpdateState;
		switch (state) {
			case 0: {
				m_MainGameUI.ChangeActiveStageLevelNode(true, PlayerProgressData.Instance.StageLevel);
				// The first callback plays a sound for each emitted value; the completion callback
				// shows the main node and starts CollectPlay.
				Observable.FromCoroutine((CancellationToken ct) => m_MainGameUI.OnPopoverStageLevelAnimation(ct)).Subscribe(delegate {
					SoundManager.Play("se_thumbup", Vector3.zero);
				}, delegate {
					m_MainGameUI.ChangeActiveMainGameNode(true);
					m_StateManager.SetState((int)State.CollectPlay);
				});
				m_ElapsedTime = 0f;
				break;
			}
			case 1: {
				// The popover is cancelled once 2.625 seconds have passed since step 0 reset the
				// timer.
				if (m_ElapsedTime >= 2.625f) {
					m_MainGameUI.InvokePopoverStageLevelAnimationCancel();
				}
				break;
			}
		}
		return default;
	}
	int CollectPlayState() {
		var state = m_StateManager.UpdateState;
		switch (state) {
			case 0: {
				// Without a stage description, the player's selected monster becomes the only
				// collect target.
				if (m_BattleManager.StageDescriptionTable.TryGetDescription(m_BattleManager.StageIndex, out var description)) {
					m_CollectMonsterCounter = new MonsterCounter();
					var collectList = description.CollectList;
					foreach (var typeId in collectList) {
						// Each target type starts at the total amount of its groups in the stage
						// description.
						m_CollectMonsterCounter.AddCount(typeId, m_BattleManager.StageDescriptionTable.GetGroupAmount(typeId));
					}
				} else {
					m_CollectMonsterCounter = new MonsterCounter();
					m_CollectMonsterCounter.AddCount(PlayerProgressData.Instance.SelectMonster, m_BattleManager.StageDescriptionTable.GetGroupAmount(PlayerProgressData.Instance.SelectMonster));
				}
				m_MonsterCount = m_StartMonsterCount;
				m_IsProcessing = false;
				break;
			}
			case 1: {
				// The flag is read before RunUpdate, so the completion check uses its value from
				// before this frame's battle update.
				var isProcessing = m_IsProcessing;
				var enumerator = m_BattleManager.RunUpdate();
				// The battle update enumerator is run to its end within this single frame.
				while (enumerator.MoveNext()) {
				}
				if (!isProcessing) {
					var remainCount = m_MonsterCount;
					if (m_CollectMonsterCounter.TryGetTypeIds(out var typeIds)) {
						for (var j = 0; j < typeIds.Length; j++) {
							m_CollectMonsterCounter.TryGetCount(typeIds[j], out var typeCount);
							// Counts left of 10 monsters and collect counts of 3 and 2 leave 5;
							// collecting ends once the result is 0 or less.
							remainCount -= typeCount;
						}
					} else {
						remainCount -= m_CollectMonsterCounter.GetTotalCount();
					}
					if (remainCount <= 0 && !m_IsCompletedCollect) {
						// m_IsCompletedCollect makes this transition happen once.
						m_IsCompletedCollect = true;
						m_CollectMonsterCounter = null;
						m_StateManager.SetState((int)State.CollectFinish);
					}
				}
				break;
			}
		}
		return default;
	}

	int CollectFinishState() {
		var state = m_StateManager.UpdateState;
		switch (state) {
			case 0: {
				// The Battle state starts from the subscription callback when the finish-text
				// coroutine emits.
				Observable.FromCoroutine((CancellationToken ct) => m_MainGameUI.OnCollectFinishTextAnimationIfCollect(ct)).Subscribe(delegate {
					m_StateManager.SetState((int)State.Battle);
				});
				m_IsProcessing = true;
				break;
			}
			case 1: {
				SoundManager.PlayOnce("se_countdown", Vector3.zero, SoundManager.GetSeType());
				break;
			}
			case 2: {
				m_IsProcessing = false;
				break;
			}
		}
		return default;
	}
	int BattleState() {
		var state = m_StateManager.UpdateState;
		switch (state) {
			case 0: {
				// The fertilizer gain is 1 plus one for each of ids 0 to 4 where ConsumeCount
				// returns true, so it ranges from 1 to 6.
				var n = 1;
				for (var i = 0; i < 5; i++) {
					if (LimitedValueProvider.Instance.ConsumeCount(i)) {
						n++;
					}
				}
				PlayerProgressData.Instance.FertilizerLevel += n;
				m_MainGameUI.ChangeActiveBattleTimerNode(true);
				// The battle timer gets 8 and the updated fertilizer level.
				m_MainGameUI.InvokeEvent(m_MainGameUI.CreateMainGameTimerState(8f, PlayerProgressData.Instance.FertilizerLevel));
				m_Player.OnStartedBattle();
				m_Player.InvokeEvent("OnLevelUpPlayer");
				// Clearing first leaves OnFalledStageMonster as the only battle event handler.
				m_BattleManager.ClearEvent();
				m_BattleManager.AddEvent("OnFalledStageMonster", OnFalledStageMonster);
				m_MainGameUI.AddCallBack("OnFinishedTimer", OnFinishedTimer);
				var monsterDescriptionList = new List<MonsterDescription>();
				var stageDescriptionList = new List<Tuple<int, int, UnityEngine.Object>>();
				var monsterInfoArray = m_BattleManager.StageDescriptionTable.GetGroupArray();
				foreach (var monsterInfo in monsterInfoArray) {
					var monsterDescription = m_BattleManager.MonsterDescriptionTable.GetDescription(monsterInfo.TypeId);
					monsterDescriptionList.Add(monsterDescription);
					// Each entry holds the group's InfoId, Amount and icon, in the same order as
					// monsterDescriptionList.
					stageDescriptionList.Add(new Tuple<int, int, UnityEngine.Object>(monsterInfo.InfoId, monsterInfo.Amount, monsterDescription.Icon));
				}
				m_MainGameUI.ChangeActiveMainGameResultNode(false);
				m_MainGameUI.AddCallBack("OnTweeningMainGameNode", OnChangedLevelPlayer);
				m_MainGameUI.InitMainGameResultNode(monsterDescriptionList, stageDescriptionList);
				m_BattleManager.Init(StageObjectManager.Instance.EntityMonsterCounter, m_MainGameUI.BattleUI);
				// FinishBattle is passed as the end callback, so the battle manager and
				// UpdateBattleTimer both lead to Result.
				m_BattleManager.StartBehaviour(FinishBattle);
				m_ElapsedTime = 0f;
				break;
			}
			case 1: {
				UpdateBattleTimer();
				break;
			}
			case 2: {
				var enumerator = m_BattleManager.RunUpdate();
				while (enumerator.MoveNext()) {
				}
				break;
			}
			case 3: {
				m_IsProcessing = false;
				break;
			}
		}
		return default;
	}
	int ResultState() {
		var state = m_StateManager.UpdateState;
		switch (state) {
			case 0: {
				m_ElapsedTime = 0f;
				m_MainGameUI.ChangeActiveBattleTimerNode(false);
				m_Player.AddForceRandomDirection();
				m_Player.RemoveWeapon();
				// The level-up event fires after the level-up animation, and clearing
				// m_IsProcessing lets step 2 open the result window.
				Observable.FromCoroutine((CancellationToken ct) => m_MainGameUI.OnShowLevelUpAnimation(ct)).Subscribe(delegate {
					m_Player.InvokeEvent("OnLevelUpPlayer");
					m_IsProcessing = false;
				});
				m_IsProcessing = true;
				break;
			}
			case 1: {
				break;
			}
			case 2: {
				if (!m_IsProcessing) {
					m_IsProcessing = true;
					Observable.FromCoroutine((CancellationToken ct) => m_MainGameUI.OnShowResultWindowAnimation(ct)).Subscribe(delegate {
						m_IsProcessing = false;
					});
				}
				break;
			}
			case 3: {
				if (!m_IsProcessing) {
					// NextStage starts only after the result window animation has cleared
					// m_IsProcessing.
					m_StateManager.SetState((int)State.NextStage);
				}
				break;
			}
		}
		return default;
	}

	int NextStageState() {
		var state = m_StateManager.UpdateState;
		switch (state) {
			case 0: {
				m_MainGameUI.ChangeActiveMainGameResultNode(false);
				break;
			}
			case 1:
			case 2: {
				break;
			}
			case 3: {
				// This returns to collecting; the stage is not set up again here.
				m_StateManager.SetState((int)State.CollectPlay);
				break;
			}
		}
		return default;
	}

	void OnSetupBattleManager() {
		var userName = Game.Application.UserName;
		if (!string.IsNullOrEmpty(userName)) {
			m_MainGameUI.ChangeMainGameUser(userName);
		}
		m_MainGameUI.ChangeMainGameStageLevel(PlayerProgressData.Instance.StageLevel);
		m_MainGameUI.ChangeMainGameUserGender();
		m_MainGameUI.ChangeMainGameMoney(PlayerProgressData.Instance.Money);
		m_MainGameUI.ChangeMainGameMonster(PlayerProgressData.Instance.SelectMonster);
	}
	void OnFalledStageMonster(int typeId, float exp) {
		// Money is exp rounded up, at least 1: exp 0.2 gives 1 and exp 2.1 gives 3.
		var money = Mathf.Clamp(Mathf.CeilToInt(exp), 1, int.MaxValue);
		var count = -1;
		if (m_CollectMonsterCounter != null && m_CollectMonsterCounter.TryGetCount(typeId, out var remainCount)) {
			// A collect target with 1 left gives count 0 and is stored as 0; a target already at 0
			// gives -1 and stays at 0.
			count = --remainCount;
			if (remainCount <= 0) {
				m_CollectMonsterCounter.SetCount(typeId, 0);
			} else {
				m_CollectMonsterCounter.SetCount(typeId, remainCount);
			}
		}
		m_MonsterCount--;
		m_MainGameUI.ChangeActiveCollectNode(false);
		m_MainGameUI.ChangeActiveTotalNode(false);
		m_MainGameUI.InvokeEvent(m_MainGameUI.CreateMainGameCombo(m_Player.AttackCombo, 3f));
		m_MainGameUI.InvokeEvent(m_MainGameUI.CreateMainGameScore(money));
		PlayerProgressData.Instance.AddMoney(money);
		m_Player.Invalidate();
		// Collect progress is shown only while collecting and for a target type that had at least
		// one left; otherwise the stage-wide remaining ratio is shown.
		if (m_CollectMonsterCounter != null && 0 <= count) {
			m_MainGameUI.ChangeActiveCollectNode(true);
			// The ratio divides the remaining collect total by the start count, for example 3 / 12
			// = 0.25.
			m_MainGameUI.ChangeCollectNodeValue((float)m_CollectMonsterCounter.GetTotalCount() / m_StartMonsterCount);
		} else {
			m_MainGameUI.ChangeActiveTotalNode(true);
			m_MainGameUI.ChangeTotalNodeValue((float)m_MonsterCount / m_StartMonsterCount);
		}
		Resources.UnloadUnusedAssets();
	}
	void OnChangedLevelPlayer(int level) {
		// Only a rise above the stored level grants weapon changes and analytics events; an equal
		// or lower level removes the weapon.
		if (PlayerProgressData.Instance.PlayerLevel < level) {
			var giftWeapon = m_Player.GiftWeapon;
			if (PlayerProgressData.Instance.GetEquipWeapon() != null) {
				m_Player.ChangeWeapon(PlayerProgressData.Instance.SelectMonster, giftWeapon);
			}
			m_Player.InvokeEvent("OnLevelUpPlayer");
			switch (level) {
				case 2: {
					m_MainGameUI.ChangeActiveMainGameWeapon(true);
					AnalyticsManager.Instance.OpenCustomBoard();
					break;
				}
				case 3: {
					AnalyticsManager.Instance.OpenShop();
					break;
				}
				case 5: {
					AnalyticsManager.Instance.OpenShop();
					break;
				}
			}
		} else {
			m_Player.RemoveWeapon();
		}
		// The level is stored and the effect spawned in both branches.
		PlayerProgressData.Instance.PlayerLevel = level;
		var effectPrefab = AssetsPackage.Instance.LoadAsset<GameObject>("Levels/prefab/level_up_effect");
		ObjectPoolingSystem.Instance.CreateOnlyGameObject(effectPrefab).AddComponent<PlayerPoolableParticle>();
	}
	void OnFinishedTimer() {
		m_Player.InvalidateAttack();
		m_MainGameUI.ChangeActiveBattleTimerNode(false);
		m_StateManager.SetState((int)State.Result);
		m_Player.StopMove();
	}
	float GetLevelRate(int level) {
		// Levels 1 to 5 map to fixed rates; any other level gives 0.
		return level switch {
			1 => 0.875f,
			2 => 1.75f,
			3 => 3.5917f,
			4 => 4.7f,
			5 => 4.7f,
			_ => 0f,
		};
	}
	private void UpdateBattleTimer() {
		var hasNext = false;
		// A false result from the timer state ends the battle as a loss.
		var result = m_MainGameUI.ExecuteMainGameTimerState(ref hasNext);
		if (!result) {
			FinishBattle(false);
			return;
		}
		// Results are not judged during the first 3 seconds after Battle step 0.
		if (m_ElapsedTime < 3f) {
			return;
		}
		// This counts the monsters left: a start of 10, 6 remaining and a group total of 4 give 6
		// - (10 - 4) = 0, a win.
		var count = m_MonsterCount - (m_StartMonsterCount - m_BattleManager.MonsterGroupTable.GetTotalCount());
		// When the group table has a count for the selected monster, that count replaces the
		// stage-wide figure.
		if (m_BattleManager.MonsterGroupTable.TryGetTypeIds(PlayerProgressData.Instance.SelectMonster, out _)) {
			if (m_BattleManager.MonsterGroupTable.TryGetCount(PlayerProgressData.Instance.SelectMonster, out var selectCount)) {
				count = selectCount;
			}
		}
		if (0 < count) {
			FinishBattle(false);
			return;
		}
		FinishBattle(true);
	}
	private void FinishBattle(bool isWin) {
		if (isWin) {
			m_IsWin = true;
			SoundManager.PlayOnce("se_winning", Vector3.zero, SoundManager.GetSeType());
			SoundManager.Play("bgm_clear", Vector3.zero, SoundManager.GetBgmType());
			AnalyticsManager.Instance.FinishStage(PlayerProgressData.Instance.StageLevel);
			// Only a win advances the stage level; both outcomes go on to Result.
			PlayerProgressData.Instance.StageLevel++;
		}
		m_StateManager.SetState((int)State.Result);
	}
}
