/*
 * Holds serializable monster data and finds one entry by type id with Array.Find, which returns
 * the first match in array order, or null when no entry matches.
 */
using System;
using UnityEngine;

namespace Features.Battle {
	/// <summary>
	/// モンスターの説明
	/// </summary>
	[Serializable]
	public class MonsterDescription {
		public int TypeId;
		public string Name;
		/// <summary>役割(2: プレイヤーの出現位置になる)</summary>
		public int role;
		public Sprite Icon;
	}

	/// <summary>
	/// モンスターの説明の一覧
	/// </summary>
	[Serializable]
	public class MonsterDescriptionTable {
		public MonsterDescription[] Descriptions;

		public MonsterDescription GetDescription(int typeId) {
			return Array.Find(Descriptions, description => description.TypeId == typeId);
		}
	}
}
