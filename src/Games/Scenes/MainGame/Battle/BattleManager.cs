/*
 * Runs one battle. Init builds the player roster from the collected counts, capped at
 * BATTLE_MAX_JOIN, and registers the state handlers. Setup and CreateStage then load the
 * description tables and prepare the stage, and StartBehaviour starts the states that Update
 * drives. The states run FadeOut, Setup, FadeIn, Opening and Play, then either WinBegin and Win or
 * LoseBegin and Lose. Most moves between states happen in timed sequence callbacks or monster
 * events. The boss dying leads to the win branch, and enough player deaths lead to the lose
 * branch. The caller gets the result through the Action<bool> given to StartBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.StateManagment;
using Features.Battle;
using Cinemachine;
using DUCK;
using Games.Scenes.MainGame.Battle.UIs;
using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// バトル管理
    /// </summary>
    public class BattleManager : MonoBehaviour
    {
        /// <summary>
        /// ステート
        /// </summary>
        private enum State
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,
            /// <summary>
            /// フェードアウト
            /// </summary>
            FadeOut,
            /// <summary>
            /// セットアップ
            /// </summary>
            Setup,
            /// <summary>
            /// フェードイン
            /// </summary>
            FadeIn,
            /// <summary>
            /// 開始演出
            /// </summary>
            Opening,
            /// <summary>
            /// プレイ中
            /// </summary>
            Play,
            /// <summary>
            /// 勝利開始
            /// </summary>
            WinBegin,
            /// <summary>
            /// 勝利
            /// </summary>
            Win,
            /// <summary>
            /// 敗北開始
            /// </summary>
            LoseBegin,
            /// <summary>
            /// 敗北
            /// </summary>
            Lose,
        }

        /// <summary>
        /// セットアップアクション(初期化時にモンスターの配置を行う)
        /// </summary>
        public Action OnSetupAction { get; set; } = null;

        /// <summary>
        /// ステージの説明
        /// </summary>
        public StageDescriptionTable StageDescriptionTable { get; private set; } = null;

        /// <summary>
        /// モンスターの説明
        /// </summary>
        public MonsterDescriptionTable MonsterDescriptionTable { get; private set; } = null;

        /// <summary>
        /// ステージ上のモンスターの種別ごとのグループ
        /// </summary>
        public MonsterGroupTable MonsterGroupTable { get; private set; } = null;

        /// <summary>
        /// 現在のステージ
        /// </summary>
        public int StageIndex => this.StageDescriptionTable.StageIndex;

        [SerializeField]
        private BattleMonsterList m_PlayerMonsterList;
        [SerializeField]
        private BattleSpawner m_MonsterSpawner;
        /// <summary>
        /// Parent for the spawned player monsters and the boss. Its position is reset to the origin
        /// partway through both the win and the lose sequence.
        /// </summary>
        [SerializeField]
        private Transform m_MonsterRoot;
        [SerializeField]
        private BattleMonsterEnemy m_BattleMonsterEnemy;
        /// <summary>
        /// Shared target: the boss gets it as its contact point, and each player monster added by a
        /// button gets it as its move point.
        /// </summary>
        [SerializeField]
        private Transform m_ContactPoint;
        [SerializeField]
        private NavMeshSurfaceCreator m_NavMeshSurfaceCreator;
        [SerializeField]
        private CinemachineVirtualCamera m_BattleVCAM;
        [SerializeField]
        private CinemachineVirtualCamera m_LoseVCAM;
        /// <summary>
        /// Every clip it lists is played at the end of both the win and the lose sequence.
        /// </summary>
        [SerializeField]
        private SimpleAnimation m_LoseAnimation;

        /// <summary>
        /// Created in Init. Update only touches it once StartBehaviour has set m_IsBattle, so Init
        /// must run before StartBehaviour.
        /// </summary>
        private StateManager<int> m_StateManager = null;
        private BattleUI m_BattleUI = null;

        private bool m_IsBattle = false;
        private MonsterCounter m_CollectMonsterCounter = null;
        /// <summary>
        /// Total collected count before the join cap. IsAllDeadMonsterPlayer applies the cap
        /// itself, while UnitParamUI receives this raw value.
        /// </summary>
        private int m_StartMonsterCount = 0;
        /// <summary>
        /// Raised by OnDeadPlayer once for each fallen player monster.
        /// </summary>
        private int m_DeadMonsterCount = 0;

        /// <summary>
        /// Receives true from the win sequence, and false when the boss finishes its win attack
        /// after the lose sequence.
        /// </summary>
        private Action<bool> OnResultAction = null;
        /// <summary>
        /// Multicast handlers stored per event name and built by AddEvent. Only the
        /// "OnFalledStageMonster" key is read, by OnFalledStageMonster.
        /// </summary>
        private Dictionary<string, Action<int, float>> m_Events = new Dictionary<string, Action<int, float>>();

        /// <summary>
        /// 毎フレーム更新
        /// </summary>
        private void Update()
        {
            // Nothing runs before StartBehaviour, which also keeps the state manager from being
            // used before Init has created it.
            if (!this.m_IsBattle)
            {
                return;
            }

            this.m_StateManager.Update();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(MonsterCounter monsterCounter, BattleUI battleUI)
        {
            this.m_BattleUI = battleUI;
            this.m_MonsterSpawner.Clear();
            this.m_CollectMonsterCounter = monsterCounter;
            this.m_StartMonsterCount = this.m_CollectMonsterCounter.GetTotalCount();

            // Only up to BATTLE_MAX_JOIN monsters take part. For example, 12 collected with a cap
            // of 10 gives 10 spawn slots. 0 collected gives none, which makes
            // IsAllDeadMonsterPlayer true from the start.
            int entryCount = Mathf.Min(
                this.m_StartMonsterCount, BattleConstant.BATTLE_MAX_JOIN);

            this.m_MonsterSpawner.SetSpawnCount(entryCount);

            List<(int type, float power)> spawnMonsterParams =
                new List<(int, float)>(entryCount);

            // Walks the types in the order GetAllMonster yields them and adds one (type, power)
            // entry per counted monster. For example, counts 3 and 8 with a cap of 10 give three
            // entries of the first type and seven of the second. The inner break only leaves the
            // per-type loop, so the outer check is needed to stop the type loop too.
            int collectCount = 0;
            var allMonsters = this.m_CollectMonsterCounter.GetAllMonster();
            foreach (var collectMonster in allMonsters)
            {
                for (var count = 0; count < allMonsters[collectMonster.Key]; ++count)
                {
                    spawnMonsterParams.Add(
                        (collectMonster.Key, GameDataManager.Instance.GameData.MonsterPowerParams[collectMonster.Key]));

                    if (++collectCount >= BattleConstant.BATTLE_MAX_JOIN)
                    {
                        break;
                    }
                }

                if (collectCount >= BattleConstant.BATTLE_MAX_JOIN)
                {
                    break;
                }
            }

            // States are registered only after the roster exists. The manager starts in None,
            // which has no handler, until StartBehaviour selects FadeOut.
            this.m_MonsterSpawner.Create(spawnMonsterParams, this.m_MonsterRoot);
            this.m_StateManager = new StateManager<int>((int)State.None);
            this.m_StateManager.AddState((int)State.FadeOut, this.FadeOutState);
            this.m_StateManager.AddState((int)State.Setup, this.SetupState);
            this.m_StateManager.AddState((int)State.FadeIn, this.StartupFadeInState);
            this.m_StateManager.AddState((int)State.Opening, this.OpeningState);
            this.m_StateManager.AddState((int)State.Play, this.PlayState);
            this.m_StateManager.AddState((int)State.WinBegin, this.WinBeginState);
            this.m_StateManager.AddState((int)State.Win, this.WinState);
            this.m_StateManager.AddState((int)State.LoseBegin, this.LoseBeginState);
            this.m_StateManager.AddState((int)State.Lose, this.LoseState);
        }

        /// <summary>
        /// セットアップ(説明の読み込み)
        /// </summary>
        public void Setup()
        {
            // Both tables come from JSON text assets loaded from Resources, so CreateStage and
            // StageIndex depend on this running first.
            this.StageDescriptionTable = JsonUtility.FromJson<StageDescriptionTable>(Resources.Load<TextAsset>("StageDescriptionTable").text);
            this.MonsterDescriptionTable = JsonUtility.FromJson<MonsterDescriptionTable>(Resources.Load<TextAsset>("MonsterDescriptionTable").text);
            // SetupState invokes the same setup delegate again when the battle reaches that state.
            this.OnSetupAction?.Invoke();
        }

        /// <summary>
        /// ステージの壁とモンスターを動かし、モンスターを種別ごとにまとめる
        /// </summary>
        public void CreateStage(Transform stageRoot)
        {
            // Wraps the player's stage level onto the available descriptions. For example, level 7
            // with 5 descriptions picks index 2. An empty Descriptions array makes the integer
            // modulo throw.
            this.StageDescriptionTable.StageIndex = PlayerProgressData.Instance.StageLevel % this.StageDescriptionTable.Descriptions.Length;
            var stageObjectManager = stageRoot.GetComponentInChildren<StageObjectManager>();
            // Falls reported by the stage object manager go to OnFalledStageMonster, and from
            // there to the handlers registered with AddEvent.
            stageObjectManager.Init(this.OnFalledStageMonster);
            stageObjectManager.StartBehaviour();
            stageRoot.GetComponentInChildren<MovementArea>().StartBehaviour();
            // Groups every StageMonster under the stage root. RunUpdate relies on this table, so
            // CreateStage must come before it.
            this.MonsterGroupTable = new MonsterGroupTable(stageRoot.GetComponentsInChildren<StageMonster>());
        }

        /// <summary>
        /// ステージの更新(穴に落ちたモンスターをグループから外す)
        /// </summary>
        public IEnumerator RunUpdate()
        {
            // Type ids are fetched from the table under the key 0. For each type, the returned
            // group drops monsters whose IsDead is set. Yielding null after each type spreads the
            // work over one frame per type when this runs as a coroutine.
            this.MonsterGroupTable.TryGetTypeIds(0, out var typeIds);
            foreach (var typeId in typeIds)
            {
                this.MonsterGroupTable.CreateMonsterGroupArray(typeId, out var monsterGroup);
                monsterGroup.RemoveAll(monster => monster.IsDead);
                yield return null;
            }
        }

        /// <summary>
        /// イベントを全て削除
        /// </summary>
        public void ClearEvent()
        {
            this.m_Events.Clear();
        }

        /// <summary>
        /// イベントを追加
        /// </summary>
        public void AddEvent(string eventName, Action<int, float> action)
        {
            // A missing key leaves events null, and null plus a delegate is just that delegate.
            // Repeated calls therefore chain handlers under one name instead of replacing them.
            this.m_Events.TryGetValue(eventName, out var events);
            this.m_Events[eventName] = events + action;
        }

        /// <summary>
        /// 処理開始
        /// </summary>
        public void StartBehaviour(Action<bool> onResultAction)
        {
            this.OnResultAction = onResultAction;
            // The state is chosen before m_IsBattle is set, so the first Update that passes the
            // guard already runs FadeOut.
            this.m_StateManager.SetState((int)State.FadeOut);
            this.m_IsBattle = true;
        }

        /// <summary>
        /// プレイヤーモンスターが全滅したか
        /// </summary>
        private bool IsAllDeadMonsterPlayer()
        {
            // Uses the same cap as Init's spawn count. With 12 collected and a cap of 10, the
            // battle is lost after 10 deaths.
            return this.m_DeadMonsterCount >= Mathf.Min(this.m_StartMonsterCount, BattleConstant.BATTLE_MAX_JOIN);
        }

        /// <summary>
        /// 勝ち演出を開始
        /// </summary>
        private void StartWinDirection()
        {
            this.m_StateManager.SetState((int)State.WinBegin);
        }

        /// <summary>
        /// 負け演出を開始
        /// </summary>
        private void StartLoseDirection()
        {
            this.m_StateManager.SetState((int)State.LoseBegin);
        }

        /// <summary>
        /// フェードアウトステート
        /// </summary>
        private int FadeOutState()
        {
            // 演出のシーケンスは最初の更新でだけ作る
            if (!this.m_StateManager.IsFirstUpdate)
            {
                return 0;
            }

            // Fades out over half a second. Behind the fade it shows the battle UI, switches to
            // the battle camera, wires the unit buttons to OnClickedUnitButton and refreshes the
            // counts, then fades back in. Half a second after that, the state moves to Setup.
            float time = 0.5f;
            FadeSystem.FadeOutOfImage(time);
            Sequence seq = new Sequence();
            seq.AppendInterval(time);
            seq.AppendCallback(() =>
            {
                this.m_BattleUI.gameObject.SetActive(true);
                this.m_BattleUI.Disp(true);
                this.m_LoseVCAM.gameObject.SetActive(false);
                this.m_BattleVCAM.gameObject.SetActive(true);
                this.m_BattleUI.WinResultLoseGroupUI.gameObject.SetActive(false);
                this.m_BattleUI.UnitButtonGroupUI.gameObject.SetActive(true);
                this.m_BattleUI.UnitButtonGroupUI.Init(this.OnClickedUnitButton);
                ApplyUnitUI();
                FadeSystem.FadeInToImage(time);
                // The second wait and callback are appended to the same sequence from inside its
                // first callback.
                seq.AppendInterval(time);
                seq.AppendCallback(() =>
                {
                    this.m_StateManager.SetState((int)State.Setup);
                });
            });
            seq.Play();
            return 0;
        }

        /// <summary>
        /// セットアップステート
        /// </summary>
        private int SetupState()
        {
            // Runs once per visit because it moves straight to FadeIn at the end. Setup already
            // invoked OnSetupAction, so its handlers run a second time here.
            this.OnSetupAction?.Invoke();

            // Button availability is based on the monsters the spawner holds at this point.
            this.m_BattleUI.UnitButtonGroupUI.OnActiveButtonTypes(this.m_MonsterSpawner.GetMonsters());

            // Once the nav mesh surfaces exist, the spawner orders its monsters using the count of
            // the list passed to the callback.
            this.m_NavMeshSurfaceCreator.CreateNavMeshSurface(
                (list) =>
                {
                    this.m_MonsterSpawner.SpawnSort(list.Count);
                });

            ApplyUnitUI();

            // The state changes before the fade-in starts, so the next update already runs
            // StartupFadeInState.
            this.m_StateManager.SetState((int)State.FadeIn);
            FadeSystem.FadeInToImage(0.5f);
            return 0;
        }

        /// <summary>
        /// 起動演出のフェードイン
        /// </summary>
        private int StartupFadeInState()
        {
            this.m_BattleVCAM.gameObject.SetActive(true);
            this.m_LoseVCAM.gameObject.SetActive(false);
            // The callback builds the boss from the current stage's HP, ATK and cool time, and
            // hooks its attack, death and win events. It then adds the boss to the spawner so
            // GetEnemy and the loops over GetMonsters find it. The state idles in Opening until
            // the battle start animation's callback selects Play.
            this.m_MonsterSpawner.SmashingMonstersAll(() =>
            {
                var enemy = Instantiate(m_BattleMonsterEnemy, this.m_MonsterRoot);
                var stageData = StageDataTable.Instance.GetData(PlayerProgressData.Instance.StageLevel);
                enemy.SetMonsterParam(new MonsterParam { hp = stageData.BossHP, atk = stageData.BossATK, coolTime = stageData.BossCT });
                // Init reads the param set on the line before, so these two calls must stay in
                // this order.
                enemy.Init();
                enemy.SetContactPoint(this.m_ContactPoint);

                enemy.OnAttackAction += OnAttackEnemy;
                enemy.OnDeadAction += OnDeadEnemy;
                enemy.OnWinAction += OnWinEnemy;

                this.m_MonsterSpawner.AddMonster(enemy);

                this.m_StateManager.SetState((int)State.Opening);

                this.m_BattleUI.PlayBattleStart(() =>
                {
                    this.m_StateManager.SetState((int)State.Play);
                });
            });
            return 0;
        }

        /// <summary>
        /// 開始演出に移行
        /// </summary>
        private int OpeningState()
        {
            return 0;
        }

        /// <summary>
        /// プレイ中
        /// </summary>
        private int PlayState()
        {
            // The lose check comes first on each update. While players remain, each non-null
            // player monster is updated here by hand, while the boss steps itself through its own
            // Update.
            if (this.IsAllDeadMonsterPlayer())
            {
                this.StartLoseDirection();
            }
            else
            {
                foreach (var monster in this.m_MonsterSpawner.GetMonsters())
                {
                    if (monster == null)
                    {
                        continue;
                    }

                    if (monster is BattleMonsterEnemy)
                    {
                        continue;
                    }

                    (monster as BattleMonsterPlayer).Update();
                }
            }

            return 0;
        }

        /// <summary>
        /// 勝利演出の開始
        /// </summary>
        private int WinBeginState()
        {
            // 演出のシーケンスは最初の更新でだけ作る
            if (!this.m_StateManager.IsFirstUpdate)
            {
                return 0;
            }

            // Reached through OnDeadEnemy once the boss's Dead state ends. The cameras and result
            // group turn off at once. After the first half second the unit buttons hide and the
            // monster root returns to the origin. At the end the clips play, the result group
            // shows, the state becomes Win and the caller receives true.
            float time = 0.5f;
            FadeSystem.FadeOutOfImage(time);

            this.m_BattleVCAM.gameObject.SetActive(false);
            this.m_LoseVCAM.gameObject.SetActive(false);
            this.m_BattleUI.WinResultLoseGroupUI.gameObject.SetActive(false);

            Sequence seq = new Sequence();
            seq.AppendInterval(time);
            seq.AppendCallback(() =>
            {
                this.m_BattleUI.UnitButtonGroupUI.gameObject.SetActive(false);
                FadeSystem.FadeInToImage(time);
                this.m_MonsterRoot.position = Vector3.zero;

                seq.AppendInterval(time);
                seq.AppendCallback(() =>
                {
                    this.m_LoseAnimation.GetAnimationNames().ForEach(name =>
                    {
                        this.m_LoseAnimation.Play(name, false);
                    });
                    this.m_BattleUI.WinResultLoseGroupUI.gameObject.SetActive(true);
                    this.m_StateManager.SetState((int)State.Win);
                    this.OnResultAction?.Invoke(true);
                });
            });
            seq.Play();

            return 0;
        }

        /// <summary>
        /// 勝利時の演出
        /// </summary>
        private int WinState()
        {
            // Runs on each update while in Win and calls StartWin on the first player monster
            // found. The break limits it to one monster per update.
            foreach (var monster in this.m_MonsterSpawner.GetMonsters())
            {
                if (monster is BattleMonsterPlayer player)
                {
                    player.StartWin();
                    break;
                }
            }

            return 0;
        }

        /// <summary>
        /// 負け演出の開始
        /// </summary>
        private int LoseBeginState()
        {
            // 演出のシーケンスは最初の更新でだけ作る
            if (!this.m_StateManager.IsFirstUpdate)
            {
                return 0;
            }

            // Follows the win sequence but switches to the lose camera. At its end the boss's
            // StartWin begins its walk. The false result reaches the caller later, through the
            // boss's OnWinAction and OnWinEnemy.
            float time = 0.5f;
            FadeSystem.FadeOutOfImage(time);
            Sequence seq = new Sequence();
            seq.AppendInterval(time);
            seq.AppendCallback(() =>
            {
                this.m_BattleVCAM.gameObject.SetActive(false);
                this.m_LoseVCAM.gameObject.SetActive(true);
                this.m_BattleUI.UnitButtonGroupUI.gameObject.SetActive(false);
                this.m_MonsterRoot.position = Vector3.zero;

                seq.AppendInterval(time);
                seq.AppendCallback(() =>
                {
                    this.m_StateManager.SetState((int)State.Lose);
                    this.m_LoseAnimation.GetAnimationNames().ForEach(name =>
                    {
                        this.m_LoseAnimation.Play(name, false);
                    });
                    this.m_BattleUI.WinResultLoseGroupUI.gameObject.SetActive(true);

                    foreach (var monster in this.m_MonsterSpawner.GetMonsters())
                    {
                        if (monster is BattleMonsterEnemy enemy)
                        {
                            enemy.StartWin();
                            break;
                        }
                    }
                });
            });
            seq.Play();
            return 0;
        }

        /// <summary>
        /// 負け時の演出
        /// </summary>
        private int LoseState()
        {
            return 0;
        }

        /// <summary>
        /// ユニットのUI
        /// </summary>
        private void ApplyUnitUI()
        {
            // Player monsters with HP at or below zero count as dead, and all other non-null
            // players as alive. The boss is skipped.
            int aliveMonsterCount = 0, deadMonsterCount = 0;
            foreach (var monster in this.m_MonsterSpawner.GetMonsters())
            {
                if (monster == null || monster is BattleMonsterEnemy)
                {
                    continue;
                }

                if (monster.HP <= 0f)
                {
                    ++deadMonsterCount;
                    continue;
                }

                ++aliveMonsterCount;
            }

            // For example, 4 alive and 2 dead out of 12 collected are passed along with the
            // per-type spawn counts, the collected counts and the power table.
            this.m_BattleUI.UnitParamUI.Init(
                aliveMonsterCount,
                deadMonsterCount,
                this.m_StartMonsterCount,
                this.m_MonsterSpawner.GetCountOfMonsterType(),
                this.m_CollectMonsterCounter.GetAllMonster(),
                GameDataManager.Instance.GameData.MonsterPowerParams);
        }

        /// <summary>
        /// ユニットボタンが押された
        /// </summary>
        private void OnClickedUnitButton(int typeId)
        {
            // A null return means the spawner has no monster of this type to add, so the click
            // does nothing.
            var monster = this.m_MonsterSpawner.CanAddMonsterFromType(typeId);
            if (monster == null)
                return;

            monster.Init();
            monster.SetMovePoint(this.m_ContactPoint);
            // OnDeadAction is assigned rather than added, so the lambda below replaces any earlier
            // handler and carries the clicked typeId to OnDeadPlayer. The attack handler, by
            // contrast, is added with +=.
            monster.OnStartBattleAction = OnStartBattlePlayer;
            monster.OnAttackAction += OnAttackPlayer;
            monster.OnDeadAction = _ =>
            {
                this.OnDeadPlayer(typeId);
            };
            // After adding, the counts and the button states are refreshed from the spawner's new
            // contents.
            this.m_MonsterSpawner.AddMonster(monster);
            this.ApplyUnitUI();
            this.m_BattleUI.UnitButtonGroupUI.OnActiveButtonTypes(this.m_MonsterSpawner.GetMonsters());
        }

        /// <summary>
        /// プレイヤー開始
        /// </summary>
        private void OnStartBattlePlayer()
        {

        }

        /// <summary>
        /// プレイヤーの攻撃
        /// </summary>
        private void OnAttackPlayer(float atk)
        {
            var enemy = this.GetEnemy();
            enemy.ReceivedDamage(atk);
            // The bar value is the fraction of HP left, so 40 of 100 gives 0.4. HP can drop below
            // zero, which makes the fraction negative.
            this.m_BattleUI.OnAttackPlayer(enemy.HP / enemy.MaxHP);
        }

        /// <summary>
        /// 敵の攻撃(生きている先頭の味方モンスターが受ける)
        /// </summary>
        private void OnAttackEnemy(float atk)
        {
            // Damage goes to the first living player monster in spawner order. With none alive,
            // the null-conditional call skips the damage.
            var monster = this.m_MonsterSpawner.GetMonsters().Find(m => m is BattleMonsterPlayer && m != null && m.HP > 0f);
            (monster as BattleMonsterPlayer)?.ReceivedDamage(atk);
        }

        /// <summary>
        /// 戦闘中の敵
        /// </summary>
        private BattleMonsterEnemy GetEnemy()
        {
            // Returns the first BattleMonsterEnemy in the spawner's list, or null if there is
            // none.
            return this.m_MonsterSpawner.GetMonsters().Find(m => m is BattleMonsterEnemy) as BattleMonsterEnemy;
        }

        /// <summary>
        /// ステージのモンスターが穴に落ちた
        /// </summary>
        private void OnFalledStageMonster(int typeId, float exp)
        {
            // Only handlers registered under this exact key through AddEvent are called. With
            // none, the fall is ignored.
            if (this.m_Events.TryGetValue("OnFalledStageMonster", out var action))
            {
                action?.Invoke(typeId, exp);
            }
        }

        /// <summary>
        /// 敵が死亡
        /// </summary>
        private void OnDeadEnemy()
        {
            // Switching to WinBegin starts the win sequence on the next update.
            this.StartWinDirection();
        }

        /// <summary>
        /// 敵が勝利
        /// </summary>
        private void OnWinEnemy()
        {
            // Called when the boss's win attack ends after the lose sequence, and delivers the
            // false result.
            this.OnResultAction?.Invoke(false);
        }
        
        /// <summary>
        /// 味方モンスターが倒れた
        /// </summary>
        private void OnDeadPlayer(int typeId)
        {
            // Each death counts toward the cap that IsAllDeadMonsterPlayer checks, which PlayState
            // tests on every update.
            ++this.m_DeadMonsterCount;

            this.ApplyUnitUI();
        }
    }
}
