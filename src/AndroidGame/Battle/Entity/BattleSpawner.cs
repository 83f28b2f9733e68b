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

        /// <summary>
        /// 発生
        /// </summary>
        /// <param name="spawnObject">発生するオブジェクト</param>
        public void Spawn(ISpawnObject spawnObject)
        {
            // 発生
            spawnObject.Spawn(m_SpawnDatas[spawnObject.TypeId]);
        }
    }
}
