/*
 * Carries one VIP level's settings as a protobuf-net message: scalar ints for limits and counts,
 * and for several features a count next to an int list of costs. Every scalar is required and is
 * written even when zero, while the cost lists are repeated fields that write nothing when empty.
 * The lists are created with the object and have no setter, so protobuf-net fills them by adding
 * to the existing instances. Reading into an object that already holds data appends to those lists
 * rather than replacing them.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// One row per VIP level: the recharge that reaches the next level, the gift box, and the daily
    /// allowances. Each cost list is indexed by the number of refreshes already used.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfVIPPrivilege")]
    public class ConfVIPPrivilege : IExtensible
    {
        /// <summary>
        /// PrimaryKey and VIPLevel are separate fields; nothing in this class requires them to hold
        /// the same number.
        /// </summary>
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _VIPLevel;
        [ProtoMember(2, IsRequired = true, Name=@"VIPLevel", DataFormat = DataFormat.TwosComplement)]
        public int VIPLevel
        {
            get { return _VIPLevel; }
            set { _VIPLevel = value; }
        }
        private int _LevelUpRechargeNum;
        [ProtoMember(3, IsRequired = true, Name=@"LevelUpRechargeNum", DataFormat = DataFormat.TwosComplement)]
        public int LevelUpRechargeNum
        {
            get { return _LevelUpRechargeNum; }
            set { _LevelUpRechargeNum = value; }
        }
        private int _VIPGiftBoxID;
        [ProtoMember(4, IsRequired = true, Name=@"VIPGiftBoxID", DataFormat = DataFormat.TwosComplement)]
        public int VIPGiftBoxID
        {
            get { return _VIPGiftBoxID; }
            set { _VIPGiftBoxID = value; }
        }
        /// <summary>
        /// Des is the only string field, written as length-prefixed UTF-8 under tag 5.
        /// </summary>
        private string _Des;
        [ProtoMember(5, IsRequired = true, Name=@"Des", DataFormat = DataFormat.Default)]
        public string Des
        {
            get { return _Des; }
            set { _Des = value; }
        }
        /// <summary>
        /// Tags 6 to 8 hold the three supplement counts as independent ints.
        /// </summary>
        private int _StrengthSupplementCount;
        [ProtoMember(6, IsRequired = true, Name=@"StrengthSupplementCount", DataFormat = DataFormat.TwosComplement)]
        public int StrengthSupplementCount
        {
            get { return _StrengthSupplementCount; }
            set { _StrengthSupplementCount = value; }
        }
        private int _EnergySupplementCount;
        [ProtoMember(7, IsRequired = true, Name=@"EnergySupplementCount", DataFormat = DataFormat.TwosComplement)]
        public int EnergySupplementCount
        {
            get { return _EnergySupplementCount; }
            set { _EnergySupplementCount = value; }
        }
        private int _GameMoneySupplementCount;
        [ProtoMember(8, IsRequired = true, Name=@"GameMoneySupplementCount", DataFormat = DataFormat.TwosComplement)]
        public int GameMoneySupplementCount
        {
            get { return _GameMoneySupplementCount; }
            set { _GameMoneySupplementCount = value; }
        }
        /// <summary>
        /// Each refresh feature from here on is split into a count at one tag and a cost list at
        /// the next, such as tags 9 and 10 for the arena; this class does not tie the list length
        /// to the count, so any match between them comes from the config data.
        /// </summary>
        private int _ArenaChallengeRefreshCount;
        [ProtoMember(9, IsRequired = true, Name=@"ArenaChallengeRefreshCount", DataFormat = DataFormat.TwosComplement)]
        public int ArenaChallengeRefreshCount
        {
            get { return _ArenaChallengeRefreshCount; }
            set { _ArenaChallengeRefreshCount = value; }
        }
        /// <summary>
        /// Readonly and created here, so the property never returns null and protobuf-net can add
        /// decoded elements straight into it.
        /// </summary>
        private readonly List<int> _ArenaChallengeRefreshCost = new List<int>();
        /// <summary>
        /// No IsPacked is set, so each element is written as its own tag-10 entry rather than as
        /// one packed block.
        /// </summary>
        [ProtoMember(10, Name=@"ArenaChallengeRefreshCost", DataFormat = DataFormat.TwosComplement)]
        public List<int> ArenaChallengeRefreshCost
        {
            get { return _ArenaChallengeRefreshCost; }
        }
        private int _InstanceChallengeRefreshCount;
        [ProtoMember(11, IsRequired = true, Name=@"InstanceChallengeRefreshCount", DataFormat = DataFormat.TwosComplement)]
        public int InstanceChallengeRefreshCount
        {
            get { return _InstanceChallengeRefreshCount; }
            set { _InstanceChallengeRefreshCount = value; }
        }
        /// <summary>
        /// Same shape as the arena pair: count at tag 11, costs at tag 12.
        /// </summary>
        private readonly List<int> _InstanceChallengeRefreshCost = new List<int>();
        [ProtoMember(12, Name=@"InstanceChallengeRefreshCost", DataFormat = DataFormat.TwosComplement)]
        public List<int> InstanceChallengeRefreshCost
        {
            get { return _InstanceChallengeRefreshCost; }
        }
        private int _JuxianzhuangChallengeRefreshCount;
        [ProtoMember(13, IsRequired = true, Name=@"JuxianzhuangChallengeRefreshCount", DataFormat = DataFormat.TwosComplement)]
        public int JuxianzhuangChallengeRefreshCount
        {
            get { return _JuxianzhuangChallengeRefreshCount; }
            set { _JuxianzhuangChallengeRefreshCount = value; }
        }
        private readonly List<int> _JuxianzhuangChallengeRefreshCost = new List<int>();
        [ProtoMember(14, Name=@"JuxianzhuangChallengeRefreshCost", DataFormat = DataFormat.TwosComplement)]
        public List<int> JuxianzhuangChallengeRefreshCost
        {
            get { return _JuxianzhuangChallengeRefreshCost; }
        }
        /// <summary>
        /// The mystery shop has a free maximum and a gold maximum at tags 15 and 16, but no cost
        /// list of its own in this message.
        /// </summary>
        private int _MysteryShopFreeRefreshMaxNum;
        [ProtoMember(15, IsRequired = true, Name=@"MysteryShopFreeRefreshMaxNum", DataFormat = DataFormat.TwosComplement)]
        public int MysteryShopFreeRefreshMaxNum
        {
            get { return _MysteryShopFreeRefreshMaxNum; }
            set { _MysteryShopFreeRefreshMaxNum = value; }
        }
        private int _MysteryShopGoldRefreshMaxNum;
        [ProtoMember(16, IsRequired = true, Name=@"MysteryShopGoldRefreshMaxNum", DataFormat = DataFormat.TwosComplement)]
        public int MysteryShopGoldRefreshMaxNum
        {
            get { return _MysteryShopGoldRefreshMaxNum; }
            set { _MysteryShopGoldRefreshMaxNum = value; }
        }
        /// <summary>
        /// The guild shop pairs its maximum at tag 17 with its cost list at tag 18.
        /// </summary>
        private int _GuildShopRefreshMaxNum;
        [ProtoMember(17, IsRequired = true, Name=@"GuildShopRefreshMaxNum", DataFormat = DataFormat.TwosComplement)]
        public int GuildShopRefreshMaxNum
        {
            get { return _GuildShopRefreshMaxNum; }
            set { _GuildShopRefreshMaxNum = value; }
        }
        private readonly List<int> _GuildShopRefreshCost = new List<int>();
        [ProtoMember(18, Name=@"GuildShopRefreshCost", DataFormat = DataFormat.TwosComplement)]
        public List<int> GuildShopRefreshCost
        {
            get { return _GuildShopRefreshCost; }
        }
        private int _MysteryBussinessmanRefreshCount;
        [ProtoMember(19, IsRequired = true, Name=@"MysteryBussinessmanRefreshCount", DataFormat = DataFormat.TwosComplement)]
        public int MysteryBussinessmanRefreshCount
        {
            get { return _MysteryBussinessmanRefreshCount; }
            set { _MysteryBussinessmanRefreshCount = value; }
        }
        private readonly List<int> _MysteryBussinessmanRefreshCost = new List<int>();
        [ProtoMember(20, Name=@"MysteryBussinessmanRefreshCost", DataFormat = DataFormat.TwosComplement)]
        public List<int> MysteryBussinessmanRefreshCost
        {
            get { return _MysteryBussinessmanRefreshCost; }
        }
        private int _GuildPrayGoldRefreshMaxNum;
        /// <summary>
        /// GuildPrayGoldRefreshMaxNum and its cost list take tags 21 and 22.
        /// </summary>
        [ProtoMember(21, IsRequired = true, Name=@"GuildPrayGoldRefreshMaxNum", DataFormat = DataFormat.TwosComplement)]
        public int GuildPrayGoldRefreshMaxNum
        {
            get { return _GuildPrayGoldRefreshMaxNum; }
            set { _GuildPrayGoldRefreshMaxNum = value; }
        }
        private readonly List<int> _GuildPrayGoldRefreshCost = new List<int>();
        [ProtoMember(22, Name=@"GuildPrayGoldRefreshCost", DataFormat = DataFormat.TwosComplement)]
        public List<int> GuildPrayGoldRefreshCost
        {
            get { return _GuildPrayGoldRefreshCost; }
        }
        private int _TreasureHuntGoldRefreshMaxNum;
        /// <summary>
        /// TreasureHuntGoldRefreshMaxNum at tag 23 goes with TreasureHuntRefreshCost at tag 24; the
        /// two names differ, so a search for one name misses the other.
        /// </summary>
        [ProtoMember(23, IsRequired = true, Name=@"TreasureHuntGoldRefreshMaxNum", DataFormat = DataFormat.TwosComplement)]
        public int TreasureHuntGoldRefreshMaxNum
        {
            get { return _TreasureHuntGoldRefreshMaxNum; }
            set { _TreasureHuntGoldRefreshMaxNum = value; }
        }
        private readonly List<int> _TreasureHuntRefreshCost = new List<int>();
        [ProtoMember(24, Name=@"TreasureHuntRefreshCost", DataFormat = DataFormat.TwosComplement)]
        public List<int> TreasureHuntRefreshCost
        {
            get { return _TreasureHuntRefreshCost; }
        }
        private int _SFExpressGoldRefreshMaxNum;
        /// <summary>
        /// SFExpressGoldRefreshMaxNum at tag 25 has no cost list; a new field needs an unused tag
        /// number, such as 26, so that existing data keeps its meaning.
        /// </summary>
        [ProtoMember(25, IsRequired = true, Name=@"SFExpressGoldRefreshMaxNum", DataFormat = DataFormat.TwosComplement)]
        public int SFExpressGoldRefreshMaxNum
        {
            get { return _SFExpressGoldRefreshMaxNum; }
            set { _SFExpressGoldRefreshMaxNum = value; }
        }
        /// <summary>
        /// Holds fields with tags this class does not know, such as ones added to a newer table, so
        /// they survive a read followed by a write.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation: protobuf-net calls it, and the store is created
        /// lazily, only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
