/*
 * Counts down stock per index on one shared instance; an index without an entry, or at zero or
 * below, cannot be consumed and stays unchanged.
 */
using System.Collections.Generic;

/// <summary>
/// 数に限りのある値を消費する
/// </summary>
public class LimitedValueProvider {
	public static LimitedValueProvider Instance { get; } = new LimitedValueProvider();

	Dictionary<int, int> m_Counts = new Dictionary<int, int>();

	/// <summary>残っていれば一つ消費してtrue</summary>
	public bool ConsumeCount(int index) {
		if (!m_Counts.TryGetValue(index, out var count) || count <= 0) {
			return false;
		}
		m_Counts[index] = count - 1;
		return true;
	}
}
