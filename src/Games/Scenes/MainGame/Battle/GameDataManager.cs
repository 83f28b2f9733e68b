/*
 * A lazily created singleton. On first access it loads the Resources text asset GameData and
 * parses it with JsonUtility into Data, which holds one power value per monster type.
 */
using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// ゲームデータ管理
    /// </summary>
    public class GameDataManager
    {
        /// <summary>
        /// ゲームデータ
        /// </summary>
        [System.Serializable]
        public class Data
        {
            /// <summary>モンスター種別ごとの強さ</summary>
            public float[] MonsterPowerParams;
        }

        private static GameDataManager s_Instance = null;

        /// <summary>
        /// Created on first read. The GameData initializer runs in that construction, so the JSON
        /// is loaded then and only once.
        /// </summary>
        public static GameDataManager Instance => s_Instance ??= new GameDataManager();

        /// <summary>ゲームデータ</summary>
        public Data GameData { get; } = JsonUtility.FromJson<Data>(Resources.Load<TextAsset>("GameData").text);
    }
}
