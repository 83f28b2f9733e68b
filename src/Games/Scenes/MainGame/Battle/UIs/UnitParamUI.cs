/*
 * Fills the unit parameter panel. It shows alive over start count and the dead count, sums the
 * power of the collected monsters, and for each collected type passes that type's count to UnitUI.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Games.Scenes.MainGame.Battle.UIs
{
    /// <summary>
    /// ユニットのパラメーターUIクラス
    /// </summary>
    public class UnitParamUI : MonoBehaviour
    {
        /// <summary>ユニットUI</summary>
        [SerializeField]
        private UnitUI m_UnitUI = null;
        /// <summary>生存数のテキスト</summary>
        [SerializeField]
        private TMP_Text m_AliveText = null;
        /// <summary>死亡数のテキスト</summary>
        [SerializeField]
        private TMP_Text m_DeadText = null;
        /// <summary>集めたモンスターの強さの合計のテキスト</summary>
        [SerializeField]
        private TMP_Text m_PowerText = null;

        /// <summary>
        /// 初期化(表示とユニットボタンの数を更新)
        /// </summary>
        public void Init(int aliveCount, int deadCount, int startCount, Dictionary<int, int> countOfType, Dictionary<int, int> collectMonsters, float[] powers)
        {
            m_AliveText.text = $"{aliveCount}/{startCount}";
            m_DeadText.text = deadCount.ToString();

            // The total is count times that type's power, summed over types; e.g. collectMonsters
            // {0:3, 2:1} with powers [1.5, 2, 4] gives 3*1.5 + 1*4 = 8.5.
            var totalPower = 0f;
            foreach (var collectMonster in collectMonsters)
            {
                // Each key of collectMonsters indexes powers directly, so every key must lie
                // within that array.
                totalPower += collectMonster.Value * powers[collectMonster.Key];
                // Only types present in collectMonsters are updated, and a type with no entry in
                // countOfType is shown as 0.
                m_UnitUI.SetUnitCount(collectMonster.Key, countOfType.TryGetValue(collectMonster.Key, out var count) ? count : 0);
            }
            m_PowerText.text = totalPower.ToString();
        }
    }
}
