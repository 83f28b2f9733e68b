namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// 発生するオブジェクト
    /// </summary>
    public interface ISpawnObject
    {
        /// <summary>種別</summary>
        int TypeId { get; }

        /// <summary>
        /// 発生
        /// </summary>
        /// <param name="spawnData">発生データ</param>
        void Spawn(SpawnData spawnData);
    }
}
