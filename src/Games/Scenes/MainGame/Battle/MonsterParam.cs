namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// モンスターのパラメーター
    /// </summary>
    [System.Serializable]
    public struct MonsterParam
    {
        /// <summary>HP</summary>
        public float hp;
        /// <summary>攻撃力</summary>
        public float atk;
        /// <summary>攻撃のクールタイム</summary>
        public float coolTime;
    }
}
