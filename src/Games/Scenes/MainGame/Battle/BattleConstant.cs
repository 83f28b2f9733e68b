namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// バトルの定数
    /// </summary>
    public static class BattleConstant
    {
        /// <summary>バトルに参加できるモンスターの最大数</summary>
        public const int BATTLE_MAX_JOIN = 10;
        /// <summary>プレイヤーのレイヤー</summary>
        public const int PLAYER_LAYER_INDEX = 8;
    }
}
