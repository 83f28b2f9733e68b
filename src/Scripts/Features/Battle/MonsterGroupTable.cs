/*
 * Groups stage monsters by TypeId once, in the constructor, and answers lookups and counts from
 * those fixed lists. IsDead is read again at every count, so counts follow monsters that change
 * state, but monsters created later are never added.
 */
using System.Collections.Generic;
using System.Linq;

namespace Features.Battle {
	/// <summary>
	/// ステージ上のモンスターの種別ごとのグループ
	/// </summary>
	public class MonsterGroupTable {
		Dictionary<int, List<StageMonster>> m_Groups = new Dictionary<int, List<StageMonster>>();

		public MonsterGroupTable(IEnumerable<StageMonster> monsters) {
			foreach (var group in monsters.GroupBy(monster => monster.TypeId)) {
				m_Groups[group.Key] = group.ToList();
			}
		}

		public bool CreateMonsterGroupArray(int typeId, out List<StageMonster> monsterGroup) {
			return m_Groups.TryGetValue(typeId, out monsterGroup);
		}

		/// <summary>穴に落ちていないモンスターの数</summary>
		public int GetTotalCount() {
			return m_Groups.Values.Sum(group => group.Count(monster => !monster.IsDead));
		}

		/// <summary>全ての種別と、その種別があるかどうか</summary>
		public bool TryGetTypeIds(int typeId, out int[] typeIds) {
			// The array of every known type is filled whatever the return value, so callers get it
			// even when the asked type is missing.
			typeIds = m_Groups.Keys.ToArray();
			return m_Groups.ContainsKey(typeId);
		}

		public bool TryGetCount(int typeId, out int count) {
			count = m_Groups.TryGetValue(typeId, out var group) ? group.Count(monster => !monster.IsDead) : 0;
			// A known type returns true even when all its monsters are dead and count is 0; an
			// unknown type gives false with count 0.
			return group != null;
		}
	}
}
