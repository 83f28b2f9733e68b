/*
 * Serializable stage data, plus queries about the stage chosen by
 * StageDescriptionTable.StageIndex. GetGroupArray resolves that stage through TryGetDescription,
 * and GetGroupAmount builds on it.
 */
using System;
using System.Linq;

namespace Features.Battle {
	/// <summary>
	/// ステージに置くモンスターのグループ
	/// </summary>
	[Serializable]
	public class MonsterGroupInfo {
		public int InfoId;
		public int TypeId;
		public int Amount;
	}

	/// <summary>
	/// ステージの説明
	/// </summary>
	[Serializable]
	public class StageDescription {
		public int StageIndex;
		/// <summary>集めるモンスターの種別</summary>
		public int[] CollectList;
		public MonsterGroupInfo[] Groups;
	}

	/// <summary>
	/// ステージの説明の一覧
	/// </summary>
	[Serializable]
	public class StageDescriptionTable {
		/// <summary>現在のステージ</summary>
		public int StageIndex;
		public StageDescription[] Descriptions;

		/// <summary>現在のステージのグループ</summary>
		public MonsterGroupInfo[] GetGroupArray() {
			// An unknown stage gives an empty array rather than null, so callers can loop over the
			// result without checking.
			return TryGetDescription(StageIndex, out var description) ? description.Groups : new MonsterGroupInfo[0];
		}

		public bool TryGetDescription(int stageIndex, out StageDescription description) {
			description = Array.Find(Descriptions, d => d.StageIndex == stageIndex);
			return description != null;
		}

		/// <summary>現在のステージに置く種別の数</summary>
		public int GetGroupAmount(int typeId) {
			// Adds every group of the type: groups (type 3, amount 2) and (type 3, amount 5) give
			// 7; an unknown type or stage gives 0.
			return GetGroupArray().Where(info => info.TypeId == typeId).Sum(info => info.Amount);
		}
	}
}
