/*
 * Describes one PVE level row for protobuf-net: its ids and text, the monster level, and two drop
 * lists each followed by a min and max count. It also holds money and experience rewards, strength
 * costs, a challenge cap and two flags. The drop lists hold nested PveLevelInfoItemDropList and
 * PveLevelInfoBossItemDropList messages written as embedded submessages, while all scalars are
 * required and always written. The class only carries data: no rule between fields is checked
 * here, and unknown tags are held in the extension object.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfPveLevelInfo")]
    public class ConfPveLevelInfo : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        /// <summary>
        /// LevelId and BattleId, at tags 2 and 3, are separate ints from PrimaryKey; nothing here
        /// keeps them in step.
        /// </summary>
        private int _LevelId;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"LevelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int LevelId
        {
            get { return _LevelId; }
            set { _LevelId = value; }
        }
        private int _BattleId;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"BattleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BattleId
        {
            get { return _BattleId; }
            set { _BattleId = value; }
        }
        private string _Name;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _Desc;

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"Desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Desc
        {
            get { return _Desc; }
            set { _Desc = value; }
        }
        /// <summary>
        /// MonsterLevel is unsigned, while the reward amounts below are signed ints. Only the uint
        /// members here can hold no negatives.
        /// </summary>
        private uint _MonsterLevel;

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"MonsterLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint MonsterLevel
        {
            get { return _MonsterLevel; }
            set { _MonsterLevel = value; }
        }
        /// <summary>
        /// Readonly and built at construction, so it is never null. Each element read from tag 7 is
        /// appended here as a nested message.
        /// </summary>
        private readonly List<PveLevelInfoItemDropList> _ItemDropList = new List<PveLevelInfoItemDropList>();

        /// <summary>
        /// DataFormat.Default on a list of classes writes each element as a length-prefixed
        /// submessage under tag 7.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, Name = @"ItemDropList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PveLevelInfoItemDropList> ItemDropList
        {
            get
            {
                return _ItemDropList;
            }
        }

        /// <summary>
        /// ItemDropMin and ItemDropMax are plain signed ints. No check here keeps min at or below
        /// max, so a row with 3 and 1 serializes unchanged.
        /// </summary>
        private int _ItemDropMin;

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"ItemDropMin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ItemDropMin
        {
            get { return _ItemDropMin; }
            set { _ItemDropMin = value; }
        }
        private int _ItemDropMax;

        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"ItemDropMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ItemDropMax
        {
            get { return _ItemDropMax; }
            set { _ItemDropMax = value; }
        }
        /// <summary>
        /// Same shape as ItemDropList, but under tag 10 with its own element type. An empty list
        /// emits no tag 10 at all.
        /// </summary>
        private readonly List<PveLevelInfoBossItemDropList> _BossItemDropList = new List<PveLevelInfoBossItemDropList>();

        [global::ProtoBuf.ProtoMember(10, Name = @"BossItemDropList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PveLevelInfoBossItemDropList> BossItemDropList
        {
            get
            {
                return _BossItemDropList;
            }
        }

        /// <summary>
        /// The boss min and max at tags 11 and 12 follow the boss list, the way tags 8 and 9 follow
        /// the item list, and they carry the same lack of a min-max check.
        /// </summary>
        private int _BossItemDropMin;

        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"BossItemDropMin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BossItemDropMin
        {
            get { return _BossItemDropMin; }
            set { _BossItemDropMin = value; }
        }
        private int _BossItemDropMax;

        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"BossItemDropMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BossItemDropMax
        {
            get { return _BossItemDropMax; }
            set { _BossItemDropMax = value; }
        }
        /// <summary>
        /// Money, Exp, CardExp and LegacyPoint are signed, so a negative value round-trips but
        /// costs ten bytes on the wire.
        /// </summary>
        private int _Money;

        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"Money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Money
        {
            get { return _Money; }
            set { _Money = value; }
        }
        private int _Exp;

        [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"Exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }
        private int _CardExp;

        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = @"CardExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CardExp
        {
            get { return _CardExp; }
            set { _CardExp = value; }
        }
        private int _LegacyPoint;

        [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = @"LegacyPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int LegacyPoint
        {
            get { return _LegacyPoint; }
            set { _LegacyPoint = value; }
        }
        /// <summary>
        /// StrengthMinCost and StrengthCost are separate unsigned fields; this class does not
        /// require one to be below the other.
        /// </summary>
        private uint _StrengthMinCost;

        [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name = @"StrengthMinCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint StrengthMinCost
        {
            get { return _StrengthMinCost; }
            set { _StrengthMinCost = value; }
        }
        private uint _StrengthCost;

        [global::ProtoBuf.ProtoMember(18, IsRequired = true, Name = @"StrengthCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint StrengthCost
        {
            get { return _StrengthCost; }
            set { _StrengthCost = value; }
        }
        /// <summary>
        /// MaxChallengeCount is unsigned, and 0 is stored like any other value.
        /// </summary>
        private uint _MaxChallengeCount;

        [global::ProtoBuf.ProtoMember(19, IsRequired = true, Name = @"MaxChallengeCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint MaxChallengeCount
        {
            get { return _MaxChallengeCount; }
            set { _MaxChallengeCount = value; }
        }
        /// <summary>
        /// Bools are written as a varint 0 or 1. Because the member is required, false is still
        /// written.
        /// </summary>
        private bool _IsEssence;

        [global::ProtoBuf.ProtoMember(20, IsRequired = true, Name = @"IsEssence", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsEssence
        {
            get { return _IsEssence; }
            set { _IsEssence = value; }
        }
        private string _Picture;

        [global::ProtoBuf.ProtoMember(21, IsRequired = true, Name = @"Picture", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Picture
        {
            get { return _Picture; }
            set { _Picture = value; }
        }
        /// <summary>
        /// IsIgnoreServer is only a stored flag; no code here acts on it.
        /// </summary>
        private bool _IsIgnoreServer;

        [global::ProtoBuf.ProtoMember(22, IsRequired = true, Name = @"IsIgnoreServer", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsIgnoreServer
        {
            get { return _IsIgnoreServer; }
            set { _IsIgnoreServer = value; }
        }

        /// <summary>
        /// Holds any tag outside 1 to 22 found in data, and is created only on demand.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
   
}
