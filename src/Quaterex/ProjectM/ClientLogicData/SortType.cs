namespace Quaterex.ProjectM.ClientLogicData
{
    /// <summary>
    /// 排序类型
    /// </summary>
    public enum SortType
    {
        /// <summary>
        /// These numeric values may be stored or compared elsewhere; keep each existing number when
        /// adding a member.
        /// </summary>
        Default  = 0,   // 默认
        Profession = 1, // 卡牌职业
        Hp = 2,         // 血量
        Star = 3,       // 星级
        Level = 4,      // 等级
        Attack = 5,     // 攻击力
        Type = 6,       // 卡牌类型  武将 将灵
        /// <summary>
        /// Only this member fixes its direction in the name; the other orders leave the direction
        /// to the sorting code.
        /// </summary>
        SubStarDec = 7, // 分解星级升序
    }
}
