/*
 * Keeps a tally of monsters per integer type id in a dictionary. Only Increment respects the cap;
 * AddCount and SetCount write the table directly. GetTotalCount sums every entry on each call.
 * MainGame uses it as a countdown of the monsters left to collect per type.
 */
using System;
using System.Collections.Generic;

public class MonsterCounter {
	Dictionary<int, int> m_CountTable = new Dictionary<int, int>();
	int m_MaxValue = int.MaxValue;
	/// <summary>モンスターが穴に落ちた時(種別, 経験値)</summary>
	public Action<int, float> OnFalledMonster { get; }
	public MonsterCounter() {
	}
	public MonsterCounter(int maxValue, Action<int, float> onFalledMonster) {
		m_MaxValue = maxValue;
		OnFalledMonster = onFalledMonster;
	}
	/// <summary>最大数を超えない範囲で種別の数を1増やす</summary>
	public void Increment(int typeId) {
		// With a cap of 3 and a total already at 3, the call is dropped; the parameterless
		// constructor leaves the cap at int.MaxValue.
		if (GetTotalCount() < m_MaxValue) {
			AddCount(typeId, 1);
		}
	}
	public Dictionary<int, int> GetAllMonster() {
		return m_CountTable;
	}
	public void AddCount(int typeId, int value) {
		if (m_CountTable.ContainsKey(typeId)) {
			m_CountTable[typeId] += value;
		} else {
			m_CountTable[typeId] = value;
		}
	}
	public void SetCount(int typeId, int value) {
		m_CountTable[typeId] = value;
	}
	public bool TryGetCount(int typeId, out int count) {
		return m_CountTable.TryGetValue(typeId, out count);
	}
	public bool TryGetTypeIds(out int[] typeIds) {
		typeIds = new int[m_CountTable.Keys.Count];
		m_CountTable.Keys.CopyTo(typeIds, 0);
		// An empty table yields an empty array and false.
		return typeIds.Length > 0;
	}
	public int GetTotalCount() {
		var total = 0;
		foreach (var count in m_CountTable.Values) {
			total += count;
		}
		return total;
	}
}
