/*
 * Asset-backed array of battle monsters, with GetMonster returning the entry at a given index.
 */
using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// バトルモンスターリスト
    /// </summary>
    [CreateAssetMenu(
        fileName = "BattleMonsterList",
        menuName = "ScriptableObjects/MainGame/Battle/BattleMonsterList")]
    public class BattleMonsterList : ScriptableObject
    {
        [SerializeField]
        private BattleMonsterBase[] m_BattleMonsters = null;

        /// <summary>
        /// モンスター取得
        /// </summary>
        public BattleMonsterBase GetMonster(int idx)
        {
            // An index outside the array throws IndexOutOfRangeException.
            return this.m_BattleMonsters[idx];
        }
    }
}
