/// <summary>
/// ゲームの定義
/// </summary>
public static class GameDefine
{
    /// <summary>
    /// モンスターの種別
    /// </summary>
    public enum MonsterType
    {
        /// <summary>
        /// Values follow declaration order: Slime 0, Mushroom 1, Dragon 2; inserting a member
        /// shifts the later ones.
        /// </summary>
        Slime,
        Mushroom,
        Dragon,
    }
}
