/*
 * Keeps two pools of monsters. Waiting monsters are built by Create, kept disabled and inactive,
 * and laid out in a grid by SpawnSort; monsters in battle are registered by AddMonster.
 * CanAddMonsterFromType takes one waiting monster of a type out of its pool and activates it.
 * AddMonster records a monster and, for an ISpawnObject, starts its spawn flight with the
 * SpawnData at the index of its type id. SmashingMonstersAll and Clear tear the pools down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// 戦闘発生クラス
    /// </summary>
    public class BattleSpawner : MonoBehaviour
    {
        /// <summary>発生データ</summary>
        [SerializeField, EnumIndex(typeof(GameDefine.MonsterType))]
        private SpawnData[] m_SpawnDatas = null;
        /// <summary>種別ごとのモンスター</summary>
        [SerializeField]
        private BattleMonsterList m_MonsterList = null;

        /// <summary>出撃を待っているモンスター</summary>
        private List<BattleMonsterPlayer> m_WaitingMonsters = new List<BattleMonsterPlayer>();
        /// <summary>戦闘中のモンスター</summary>
        private List<BattleMonsterBase> m_Monsters = new List<BattleMonsterBase>();
        /// <summary>発生数</summary>
        private int m_SpawnCount = 0;

        /// <summary>
        /// 発生
        /// </summary>
        /// <param name="spawnObject">発生するオブジェクト</param>
        public void Spawn(ISpawnObject spawnObject)
        {
            // 発生
            spawnObject.Spawn(m_SpawnDatas[spawnObject.TypeId]);
        }

        /// <summary>
        /// 全てのモンスターを削除
        /// </summary>
        public void Clear()
        {
            SmashingMonstersAll(null);
            // Waiting monsters never entered battle, so they are destroyed without the damage pass
            // above.
            m_WaitingMonsters.ForEach(monster => Destroy(monster.gameObject));
            m_WaitingMonsters.Clear();
        }

        /// <summary>
        /// 発生数を設定
        /// </summary>
        public void SetSpawnCount(int spawnCount)
        {
            m_SpawnCount = spawnCount;
        }

        /// <summary>
        /// 種別と強さから出撃待ちのモンスターを作る
        /// </summary>
        public void Create(List<(int type, float power)> monsterParams, Transform root)
        {
            // Only the first m_SpawnCount entries are built: 5 entries with a count of 3 build
            // three monsters. The default count of 0 builds none, and a negative count makes
            // GetRange throw.
            foreach (var (type, power) in monsterParams.GetRange(0, Mathf.Min(m_SpawnCount, monsterParams.Count)))
            {
                var data = MonsterDataTable.Instance.GetData(type);
                var monster = (BattleMonsterPlayer)Instantiate(m_MonsterList.GetMonster(type), root);
                // HP and attack scale by power but cooldown does not, so HP 100, ATK 10 and power
                // 1.5 give hp 150 and atk 15.
                monster.SetMonsterParam(new MonsterParam { hp = data.HP * power, atk = data.ATK * power, coolTime = data.CT });
                // 更新はバトル管理から行う
                monster.enabled = false;
                // The monster stays hidden until CanAddMonsterFromType activates it.
                monster.gameObject.SetActive(false);
                m_WaitingMonsters.Add(monster);
            }
        }

        /// <summary>
        /// 出撃待ちのモンスターを列ごとに並べる
        /// </summary>
        public void SpawnSort(int columnCount)
        {
            columnCount = Mathf.Max(1, columnCount);
            for (var i = 0; i < m_WaitingMonsters.Count; i++)
            {
                // Fills each row left to right, with each new row one step further back in -z;
                // with 3 columns, index 4 sits at (1, 0, -1). The clamp above keeps the modulo
                // from dividing by zero.
                m_WaitingMonsters[i].transform.localPosition = new Vector3(i % columnCount, 0f, -(i / columnCount));
            }
        }

        /// <summary>
        /// 戦闘中のモンスターを全て倒して完了を通知
        /// </summary>
        public void SmashingMonstersAll(Action onComplete)
        {
            m_Monsters.ForEach(monster =>
            {
                // Entries already destroyed compare equal to null through Unity's overloaded
                // equality and are skipped.
                if (monster == null) return;
                // 倒された味方モンスターは死亡として通知
                if (monster is BattleMonsterPlayer player && player.HP > 0f) player.ReceivedDamage(player.HP);
                // Player monsters still alive first take damage equal to their remaining HP, so
                // they go through their death handling before destruction.
                Destroy(monster.gameObject);
            });
            m_Monsters.Clear();
            // The callback runs synchronously after the list is emptied; Clear passes null.
            onComplete?.Invoke();
        }

        /// <summary>
        /// 戦闘にモンスターを追加(発生するものは発生させる)
        /// </summary>
        public void AddMonster(BattleMonsterBase monster)
        {
            m_Monsters.Add(monster);
            if (monster is ISpawnObject spawnObject)
            {
                Spawn(spawnObject);
            }
        }

        /// <summary>
        /// 戦闘中のモンスター
        /// </summary>
        public List<BattleMonsterBase> GetMonsters()
        {
            // Returns the live list, not a copy, so the caller's changes alter this roster.
            return m_Monsters;
        }

        /// <summary>
        /// 種別の出撃待ちのモンスターを取り出す(いなければnull)
        /// </summary>
        public BattleMonsterPlayer CanAddMonsterFromType(int typeId)
        {
            var monster = m_WaitingMonsters.Find(waiting => waiting.TypeId == typeId);
            if (monster == null)
            {
                return null;
            }

            m_WaitingMonsters.Remove(monster);
            // Only the GameObject is activated. The component stays disabled from Create, so its
            // Update must still be driven from outside.
            monster.gameObject.SetActive(true);
            return monster;
        }

        /// <summary>
        /// 種別ごとの出撃待ちの数
        /// </summary>
        public Dictionary<int, int> GetCountOfMonsterType()
        {
            var counts = new Dictionary<int, int>();
            foreach (var monster in m_WaitingMonsters)
            {
                // Types with no waiting monster are absent from the result rather than mapped to
                // 0.
                counts[monster.TypeId] = counts.TryGetValue(monster.TypeId, out var count) ? count + 1 : 1;
            }
            return counts;
        }
    }
}
