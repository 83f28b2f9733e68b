/*
 * Sends named custom events through the Unity Analytics API from one shared instance. Stage events
 * carry the level under the key stage_level; the open events send an empty data dictionary.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace Systems.UnityAnalytics {
	/// <summary>
	/// 分析サービスにゲームのイベントを送る
	/// </summary>
	public class AnalyticsManager {
		public static AnalyticsManager Instance { get; } = new AnalyticsManager();

		public void StartStage(int stageLevel) {
			Analytics.CustomEvent("start_stage", new Dictionary<string, object> { { "stage_level", stageLevel } });
		}

		public void FinishStage(int stageLevel) {
			Analytics.CustomEvent("finish_stage", new Dictionary<string, object> { { "stage_level", stageLevel } });
		}

		public void OpenCustomBoard() {
			Analytics.CustomEvent("open_custom_board", new Dictionary<string, object>());
		}

		public void OpenShop() {
			Analytics.CustomEvent("open_shop", new Dictionary<string, object>());
		}
	}
}
