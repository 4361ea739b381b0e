/*
 * Holds one protobuf row of activity settings: a key and ActiveId, star and profession limit
 * lists, sex and profession-count limits for fight and reinforcement cards, a LimitedInfo text,
 * and two lists of nested reward records. protobuf-net creates the object through the empty
 * constructor. It sets scalars through their setters and appends repeated values into the
 * getter-only lists. Tags 1 to 12 fix the wire layout, so renaming a property is harmless but
 * changing a tag number breaks reading stored rows.
 */
namespace Quaterex.ProjectM.Config
{
    using System;
    using System.Collections.Generic;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfDaoChangActivityInfo")]
    public class ConfDaoChangActivityInfo : ProtoBuf.IExtensible
    {
        public ConfDaoChangActivityInfo() { }
        
        private int _PrimaryKey;
        /// <summary>
        /// IsRequired writes the key even when it is 0. As a TwosComplement varint, a negative key
        /// takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ActiveId;
        [ProtoMember(2, IsRequired = true, Name=@"ActiveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ActiveId
        {
            get { return _ActiveId; }
            set { _ActiveId = value; }
        }
        /// <summary>
        /// The list is readonly and created once, so it is never null. protobuf-net adds decoded
        /// elements to this same instance and leaves it empty when tag 3 is absent. Each element is
        /// written under its own tag rather than packed.
        /// </summary>
        private readonly List<int> _FightCardSubStarLimited = new List<int>();
        [ProtoMember(3, Name=@"FightCardSubStarLimited", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> FightCardSubStarLimited
        {
            get { return _FightCardSubStarLimited; }
        }
        private readonly List<int> _ReinforcementCardSubStarLimited = new List<int>();
        [ProtoMember(4, Name=@"ReinforcementCardSubStarLimited", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> ReinforcementCardSubStarLimited
        {
            get { return _ReinforcementCardSubStarLimited; }
        }
        private readonly List<int> _FightCardProfessionLimited = new List<int>();
        [ProtoMember(5, Name=@"FightCardProfessionLimited", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> FightCardProfessionLimited
        {
            get { return _FightCardProfessionLimited; }
        }
        private readonly List<int> _ReinforcementCardProfessionLimited = new List<int>();
        [ProtoMember(6, Name=@"ReinforcementCardProfessionLimited", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> ReinforcementCardProfessionLimited
        {
            get { return _ReinforcementCardProfessionLimited; }
        }
        /// <summary>
        /// The sex limits are single required ints, not lists like the star and profession limits,
        /// so exactly one value is stored for each card role.
        /// </summary>
        private int _FightCardSexLimited;
        [ProtoMember(7, IsRequired = true, Name=@"FightCardSexLimited", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int FightCardSexLimited
        {
            get { return _FightCardSexLimited; }
            set { _FightCardSexLimited = value; }
        }
        private int _ReinforcementCardSexLimited;
        [ProtoMember(8, IsRequired = true, Name=@"ReinforcementCardSexLimited", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ReinforcementCardSexLimited
        {
            get { return _ReinforcementCardSexLimited; }
            set { _ReinforcementCardSexLimited = value; }
        }
        private int _FightCardProfessionNumLimited;
        [ProtoMember(9, IsRequired = true, Name=@"FightCardProfessionNumLimited", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int FightCardProfessionNumLimited
        {
            get { return _FightCardProfessionNumLimited; }
            set { _FightCardProfessionNumLimited = value; }
        }
        /// <summary>
        /// There is no initializer, so LimitedInfo stays null when tag 10 is absent.
        /// </summary>
        private string _LimitedInfo;
        [ProtoMember(10, IsRequired = true, Name=@"LimitedInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string LimitedInfo
        {
            get { return _LimitedInfo; }
            set { _LimitedInfo = value; }
        }
        /// <summary>
        /// DataFormat.Default writes each reward element as a length-delimited sub-message of its
        /// own contract type. Tags 11 and 12 are separate lists and are decoded independently.
        /// </summary>
        private readonly List<DaoChangActivityInfoRewardInfo> _RewardInfo = new List<DaoChangActivityInfoRewardInfo>();
        [ProtoMember(11, Name=@"RewardInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<DaoChangActivityInfoRewardInfo> RewardInfo
        {
            get { return _RewardInfo; }
        }
        private readonly List<DaoChangActivityInfoRefRewardInfo> _RefRewardInfo = new List<DaoChangActivityInfoRefRewardInfo>();
        [ProtoMember(12, Name=@"RefRewardInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<DaoChangActivityInfoRefRewardInfo> RefRewardInfo
        {
            get { return _RefRewardInfo; }
        }
        /// <summary>
        /// Holds fields whose tags this contract does not declare. Extensible.GetExtensionObject
        /// creates it through the ref only when called with createIfMissing true.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
