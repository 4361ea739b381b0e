/*
 * Defines protobuf-net wire contracts for mall, gacha, recharge and time-limited gacha messages.
 * Each class maps its properties to numbered protobuf fields through ProtoMember attributes, and
 * the serializer reads those attributes to write and read instances. Scalars live in private
 * backing fields whose initializers set the value a reader ends up with when an optional field is
 * absent. Lists are created once and exposed without setters, so deserialization fills them by
 * adding items. Every class implements IExtensible, so fields it does not declare survive a
 * read-and-write round trip, and several messages repeat the same counters under different tag
 * numbers.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Declares no ProtoMember properties, so a freshly built instance serializes to an empty
    /// payload; only unknown fields captured in extensionObject while reading would be written back
    /// out.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MallInfoReq")]
    public class MallInfoReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds fields read from the wire whose tag numbers this class does not declare;
        /// protobuf-net fills it during deserialization and writes its contents back when the
        /// instance is serialized again, so relaying a message through this type does not drop
        /// fields added on the other side.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// protobuf-net builds instances through this parameterless constructor, so every field
        /// initializer in the class has already run before any wire data is applied.
        /// </summary>
        public MallInfoReq() {}
        
        #region ProtoBuf.IExtensible impl
        /// <summary>
        /// Explicit interface implementation that protobuf-net calls; Extensible.GetExtensionObject
        /// only creates the store in extensionObject when createIfMissing is true, so writing a
        /// message that never met an unknown field does not allocate one.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    /// <summary>
    /// The three counters are required and always written, even at 0, while the next-time values,
    /// the burst count and RechargeNum are optional and left off the wire when 0, so a reader gets
    /// 0 for them both when the sender set 0 and when it sent nothing.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MallInfoAck")]
    public class MallInfoAck : global::ProtoBuf.IExtensible
    {
        private int _GachaCountLeft;
        private long _GachaCountAddNextTime;
        private int _RareGachaCountLeft;
        private long _RareGachaCountAddNextTime;
        private int _SuperRareGachaCountLeft;
        private long _SuperRareGachaCountAddNextTime;
        private int _SuperRareGachaOutBurstCount;
        private int _RechargeNum;
        /// <summary>
        /// Created once and never replaced; protobuf-net reads field 9 by calling Add on the list
        /// the getter returns, so merging a second payload into the same instance appends its
        /// entries after the existing ones instead of replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ProRechargeInfo> _RechargeList = new global::System.Collections.Generic.List<ProRechargeInfo>();
        private global::ProtoBuf.IExtension extensionObject;
        public MallInfoAck() {}
        
        /// <summary>
        /// TwosComplement writes the int as a plain varint: a count of 5 takes one byte after the
        /// 0x08 tag byte, while any negative value is sign-extended to ten bytes because this
        /// format does not zig-zag encode.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"GachaCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int GachaCountLeft
        {
            get { return _GachaCountLeft; }
            set { _GachaCountLeft = value; }
        }
        
        /// <summary>
        /// DefaultValue(0) makes protobuf-net skip the field when it equals 0, and the backing
        /// field has no initializer, so the reader also lands on 0 through the type default; the
        /// attribute and the starting value must stay equal or an omitted value would read back as
        /// something else.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"GachaCountAddNextTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long GachaCountAddNextTime
        {
            get { return _GachaCountAddNextTime; }
            set { _GachaCountAddNextTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"RareGachaCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RareGachaCountLeft
        {
            get { return _RareGachaCountLeft; }
            set { _RareGachaCountLeft = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"RareGachaCountAddNextTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long RareGachaCountAddNextTime
        {
            get { return _RareGachaCountAddNextTime; }
            set { _RareGachaCountAddNextTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"SuperRareGachaCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SuperRareGachaCountLeft
        {
            get { return _SuperRareGachaCountLeft; }
            set { _SuperRareGachaCountLeft = value; }
        }
        
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"SuperRareGachaCountAddNextTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long SuperRareGachaCountAddNextTime
        {
            get { return _SuperRareGachaCountAddNextTime; }
            set { _SuperRareGachaCountAddNextTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"SuperRareGachaOutBurstCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int SuperRareGachaOutBurstCount
        {
            get { return _SuperRareGachaOutBurstCount; }
            set { _SuperRareGachaOutBurstCount = value; }
        }
        
        /// <summary>
        /// Tag numbers, not property order or names, identify fields on the wire, so renaming a
        /// property is harmless but renumbering any tag breaks compatibility with peers that still
        /// use the current numbers.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"RechargeNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int RechargeNum
        {
            get { return _RechargeNum; }
            set { _RechargeNum = value; }
        }
        
        /// <summary>
        /// Repeated fields carry no IsRequired or DefaultValue: each ProRechargeInfo is written as
        /// its own length-delimited entry under tag 9 in list order, and an empty list writes
        /// nothing, leaving the reader with its own freshly created empty list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, Name=@"RechargeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProRechargeInfo> RechargeList
        {
            get { return _RechargeList; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    /// <summary>
    /// GachaType is always written and IsContinuousGacha only when true; for example GachaType 2
    /// with the flag false encodes as the two bytes 0x08 0x02, and setting the flag adds 0x10 0x01.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MallGachaReq")]
    public class MallGachaReq : global::ProtoBuf.IExtensible
    {
        private int _GachaType;
        /// <summary>
        /// The explicit false initializer matches DefaultValue(false); since false is never
        /// written, the reader relies on this initializer for the value, so changing one without
        /// the other would change what an omitted flag reads back as.
        /// </summary>
        private bool _IsContinuousGacha = false;
        private global::ProtoBuf.IExtension extensionObject;
        
        public MallGachaReq() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"GachaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int GachaType
        {
            get { return _GachaType; }
            set { _GachaType = value; }
        }
        
        /// <summary>
        /// The same flag is tag 2 here but tag 1 in TimeLimitedGachaReq; tags are scoped to each
        /// message, so the two requests cannot be decoded as each other.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"IsContinuousGacha", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool IsContinuousGacha
        {
            get { return _IsContinuousGacha; }
            set { _IsContinuousGacha = value; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    /// <summary>
    /// Only Result is required here, and the counters MallInfoAck also carries sit at tags 2
    /// through 8 rather than 1 through 7, so the two replies share property names but not field
    /// numbers and values must be copied between them by property.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MallGachaAck")]
    public class MallGachaAck : global::ProtoBuf.IExtensible
    {
        private int _Result;
        private int _GachaCountLeft;
        private long _GachaCountAddNextTime;
        private int _RareGachaCountLeft;
        private long _RareGachaCountAddNextTime;
        private int _SuperRareGachaCountLeft;
        private long _SuperRareGachaCountAddNextTime;
        private int _SuperRareGachaOutBurstCount;
        private readonly global::System.Collections.Generic.List<string> _CardInsIdList = new global::System.Collections.Generic.List<string>();
        private global::ProtoBuf.IExtension extensionObject;
        public MallGachaAck() {}
        
        /// <summary>
        /// Required, so a Result of 0 is still sent; a payload holding only this field reads back
        /// with every counter at 0 and CardInsIdList empty, which cannot be told apart from
        /// counters that really are zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        
        /// <summary>
        /// Optional in this message although the same-named property is required in MallInfoAck, so
        /// here a count of 0 is omitted from the payload.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"GachaCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int GachaCountLeft
        {
            get { return _GachaCountLeft; }
            set { _GachaCountLeft = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"GachaCountAddNextTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long GachaCountAddNextTime
        {
            get { return _GachaCountAddNextTime; }
            set { _GachaCountAddNextTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"RareGachaCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int RareGachaCountLeft
        {
            get { return _RareGachaCountLeft; }
            set { _RareGachaCountLeft = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"RareGachaCountAddNextTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long RareGachaCountAddNextTime
        {
            get { return _RareGachaCountAddNextTime; }
            set { _RareGachaCountAddNextTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"SuperRareGachaCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int SuperRareGachaCountLeft
        {
            get { return _SuperRareGachaCountLeft; }
            set { _SuperRareGachaCountLeft = value; }
        }
        
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"SuperRareGachaCountAddNextTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long SuperRareGachaCountAddNextTime
        {
            get { return _SuperRareGachaCountAddNextTime; }
            set { _SuperRareGachaCountAddNextTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"SuperRareGachaOutBurstCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int SuperRareGachaOutBurstCount
        {
            get { return _SuperRareGachaOutBurstCount; }
            set { _SuperRareGachaOutBurstCount = value; }
        }
        
        /// <summary>
        /// Each string goes out as its own length-delimited entry under tag 9 and is read back in
        /// the same order, so positions in the list line up between sender and reader.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, Name=@"CardInsIdList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> CardInsIdList
        {
            get { return _CardInsIdList; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    /// <summary>
    /// RechargeId is required, so even an id of 0 is sent explicitly, as the bytes 0x08 0x00.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MallRechargeReq")]
    public class MallRechargeReq : global::ProtoBuf.IExtensible
    {
        private int _RechargeId;
        private global::ProtoBuf.IExtension extensionObject;
        
        public MallRechargeReq() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RechargeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RechargeId
        {
            get { return _RechargeId; }
            set { _RechargeId = value; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    /// <summary>
    /// Only Result is required; VIPLevel and RechargeNum are omitted when 0, and their default(int)
    /// initializers equal the DefaultValue attributes, so an omitted value reads back as 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MallRechargeAck")]
    public class MallRechargeAck : global::ProtoBuf.IExtensible
    {
        private int _Result;
        private int _VIPLevel = default(int);
        private int _RechargeNum = default(int);
        private readonly global::System.Collections.Generic.List<ProRechargeInfo> _RechargeList = new global::System.Collections.Generic.List<ProRechargeInfo>();
        private global::ProtoBuf.IExtension extensionObject;
        public MallRechargeAck() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"VIPLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int VIPLevel
        {
            get { return _VIPLevel; }
            set { _VIPLevel = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"RechargeNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int RechargeNum
        {
            get { return _RechargeNum; }
            set { _RechargeNum = value; }
        }
        
        /// <summary>
        /// Same add-on-read behaviour as the recharge list in MallInfoAck, but under tag 4 in this
        /// message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"RechargeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProRechargeInfo> RechargeList
        {
            get { return _RechargeList; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TimeLimitedGachaInfoReq")]
    public class TimeLimitedGachaInfoReq : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        
        public TimeLimitedGachaInfoReq() {}
        
        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    /// <summary>
    /// Only IsOpen is required; every other scalar is optional with a zero or empty default and
    /// every list may be empty, so a reply that sets just IsOpen to false serializes to 0x08 0x00
    /// and reads back with all other members at their initial values.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TimeLimitedGachaInfoAck")]
    public class TimeLimitedGachaInfoAck : global::ProtoBuf.IExtensible
    {
        private bool _IsOpen;
        private long _StartTime = default(long);
        private long _EndTime = default(long);
        private readonly global::System.Collections.Generic.List<int> _SuperGachaCardList = new global::System.Collections.Generic.List<int>();
        private int _Rank = default(int);
        private int _Score = default(int);
        /// <summary>
        /// The element types ScoreReward and RankReward are nested in this class, so code elsewhere
        /// refers to them as TimeLimitedGachaInfoAck.ScoreReward and
        /// TimeLimitedGachaInfoAck.RankReward.
        /// </summary>
        private readonly global::System.Collections.Generic.List<TimeLimitedGachaInfoAck.ScoreReward> _BonusBox = new global::System.Collections.Generic.List<TimeLimitedGachaInfoAck.ScoreReward>();
        private readonly global::System.Collections.Generic.List<ProScoreRank> _RankList = new global::System.Collections.Generic.List<ProScoreRank>();
        private readonly global::System.Collections.Generic.List<TimeLimitedGachaInfoAck.RankReward> _RewardInfo = new global::System.Collections.Generic.List<TimeLimitedGachaInfoAck.RankReward>();
        private int _SuperRareGachaOutBurstCount = default(int);
        private int _GachaCountLeft = default(int);
        private long _FreeGachaCountAddNextTime = default(long);
        /// <summary>
        /// string.Empty matches DefaultValue(""), so an empty description is never written and
        /// reads back as empty rather than null; a null value is also left off the wire and
        /// likewise reads back as empty.
        /// </summary>
        private string _RankRewardDesc = string.Empty;
        private global::ProtoBuf.IExtension extensionObject;
        public TimeLimitedGachaInfoAck() {}
        
        /// <summary>
        /// Required bool, so a closed state is still written, as 0x08 0x00, rather than left out.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"IsOpen", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsOpen
        {
            get { return _IsOpen; }
            set { _IsOpen = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"StartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        
        /// <summary>
        /// Repeated int without IsPacked: each element carries its own tag, so the list 1, 2, 3
        /// encodes as 0x20 0x01 0x20 0x02 0x20 0x03, six bytes in all.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"SuperGachaCardList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> SuperGachaCardList
        {
            get { return _SuperGachaCardList; }
        }
        
        /// <summary>
        /// Rank and Score use tags 5 and 6 here and in TimeLimitedGachaAck alike, while the other
        /// counters shared with that message are numbered differently there.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }
        
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int Score
        {
            get { return _Score; }
            set { _Score = value; }
        }
        
        /// <summary>
        /// Each ScoreReward is written as a nested length-delimited message under tag 7, keeping
        /// list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, Name=@"BonusBox", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<TimeLimitedGachaInfoAck.ScoreReward> BonusBox
        {
            get { return _BonusBox; }
        }
        
        [global::ProtoBuf.ProtoMember(8, Name=@"RankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProScoreRank> RankList
        {
            get { return _RankList; }
        }
        
        [global::ProtoBuf.ProtoMember(9, Name=@"RewardInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<TimeLimitedGachaInfoAck.RankReward> RewardInfo
        {
            get { return _RewardInfo; }
        }
        
        /// <summary>
        /// Tags 10 to 13 follow the list fields, so numbering follows the order members were
        /// defined in, not their type; a reader of this class that meets a tag it does not declare
        /// stores it in extensionObject instead of losing it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"SuperRareGachaOutBurstCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int SuperRareGachaOutBurstCount
        {
            get { return _SuperRareGachaOutBurstCount; }
            set { _SuperRareGachaOutBurstCount = value; }
        }
        
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"GachaCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int GachaCountLeft
        {
            get { return _GachaCountLeft; }
            set { _GachaCountLeft = value; }
        }
        
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"FreeGachaCountAddNextTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long FreeGachaCountAddNextTime
        {
            get { return _FreeGachaCountAddNextTime; }
            set { _FreeGachaCountAddNextTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"RankRewardDesc", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string RankRewardDesc
        {
            get { return _RankRewardDesc; }
            set { _RankRewardDesc = value; }
        }
        /// <summary>
        /// All three members are required, so each entry always carries Score, BoxId and IsTaken,
        /// even when zero or false; an entry with Score 100, BoxId 0 and IsTaken false encodes as
        /// 0x08 0x64 0x10 0x00 0x18 0x00.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ScoreReward")]
        public class ScoreReward : global::ProtoBuf.IExtensible
        {
            private int _Score;
            private int _BoxId;
            private bool _IsTaken;
            private global::ProtoBuf.IExtension extensionObject;
            public ScoreReward() {}
            
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Score
            {
                get { return _Score; }
                set { _Score = value; }
            }
            
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"BoxId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int BoxId
            {
                get { return _BoxId; }
                set { _BoxId = value; }
            }
            
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"IsTaken", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool IsTaken
            {
                get { return _IsTaken; }
                set { _IsTaken = value; }
            }

            #region ProtoBuf.IExtensible impl
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            #endregion
        }
        /// <summary>
        /// StartRank and EndRank are both required, so a range that starts at rank 0 is still
        /// written explicitly; ItemList may be empty, in which case tag 3 is absent from the entry.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankReward")]
        public class RankReward : global::ProtoBuf.IExtensible
        {
            private int _StartRank;
            private int _EndRank;
            private readonly global::System.Collections.Generic.List<ProDropItemInfo> _ItemList = new global::System.Collections.Generic.List<ProDropItemInfo>();
            private global::ProtoBuf.IExtension extensionObject;
            public RankReward() {}
            
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"StartRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int StartRank
            {
                get { return _StartRank; }
                set { _StartRank = value; }
            }
            
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"EndRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int EndRank
            {
                get { return _EndRank; }
                set { _EndRank = value; }
            }
            
            [global::ProtoBuf.ProtoMember(3, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<ProDropItemInfo> ItemList
            {
                get { return _ItemList; }
            }

            #region ProtoBuf.IExtensible impl
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            #endregion
        }
        
        #region ProtoBuf.IExtensible impl
        /// <summary>
        /// The outer message keeps its own extensionObject; unknown fields found inside a nested
        /// ScoreReward or RankReward go to that entry's own store, not to this one.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
        
    }

    /// <summary>
    /// Its only member is optional, so a default request serializes to zero bytes and a continuous
    /// one to 0x08 0x01; a reader treats the empty payload as IsContinuousGacha false.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TimeLimitedGachaReq")]
    public class TimeLimitedGachaReq : global::ProtoBuf.IExtensible
    {
        private bool _IsContinuousGacha = default(bool);
        private global::ProtoBuf.IExtension extensionObject;
        
        public TimeLimitedGachaReq() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"IsContinuousGacha", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsContinuousGacha
        {
            get { return _IsContinuousGacha; }
            set { _IsContinuousGacha = value; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    /// <summary>
    /// Shares Rank, Score, RankList and the free-count fields with TimeLimitedGachaInfoAck but
    /// numbers most of them differently, so values must be copied by property rather than by tag;
    /// Result is the only required member.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TimeLimitedGachaAck")]
    public class TimeLimitedGachaAck : global::ProtoBuf.IExtensible
    {
        private int _Result;
        private int _SuperRareGachaOutBurstCount = default(int);
        private int _GachaCountLeft = default(int);
        private long _FreeGachaCountAddNextTime = default(long);
        private int _Rank = default(int);
        private int _Score = default(int);
        private readonly global::System.Collections.Generic.List<ProScoreRank> _RankList = new global::System.Collections.Generic.List<ProScoreRank>();
        /// <summary>
        /// The same card-id list MallGachaAck carries under tag 9 sits under tag 8 here, and is
        /// filled by adding to this list when read.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _CardInsIdList = new global::System.Collections.Generic.List<string>();
        private global::ProtoBuf.IExtension extensionObject;
        public TimeLimitedGachaAck() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"SuperRareGachaOutBurstCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int SuperRareGachaOutBurstCount
        {
            get { return _SuperRareGachaOutBurstCount; }
            set { _SuperRareGachaOutBurstCount = value; }
        }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"GachaCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int GachaCountLeft
        {
            get { return _GachaCountLeft; }
            set { _GachaCountLeft = value; }
        }
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"FreeGachaCountAddNextTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long FreeGachaCountAddNextTime
        {
            get { return _FreeGachaCountAddNextTime; }
            set { _FreeGachaCountAddNextTime = value; }
        }
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }
        
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int Score
        {
            get { return _Score; }
            set { _Score = value; }
        }
        
        [global::ProtoBuf.ProtoMember(7, Name=@"RankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProScoreRank> RankList
        {
            get { return _RankList; }
        }
        
        [global::ProtoBuf.ProtoMember(8, Name=@"CardInsIdList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> CardInsIdList
        {
            get { return _CardInsIdList; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TimeLimitedScoreRewardReq")]
    public class TimeLimitedScoreRewardReq : global::ProtoBuf.IExtensible
    {
        private int _RewardIndex;
        private global::ProtoBuf.IExtension extensionObject;
        
        public TimeLimitedScoreRewardReq() {}
        
        /// <summary>
        /// Required, so the first index, 0, is still sent as 0x08 0x00, and a negative index would
        /// take ten bytes because of the TwosComplement format.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RewardIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RewardIndex
        {
            get { return _RewardIndex; }
            set { _RewardIndex = value; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    /// <summary>
    /// Result is always present, while an empty ItemList writes nothing under tag 2.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TimeLimitedScoreRewardAck")]
    public class TimeLimitedScoreRewardAck : global::ProtoBuf.IExtensible
    {
        private int _Result;
        private readonly global::System.Collections.Generic.List<ProDropItemInfo> _ItemList = new global::System.Collections.Generic.List<ProDropItemInfo>();
        private global::ProtoBuf.IExtension extensionObject;
        public TimeLimitedScoreRewardAck() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProDropItemInfo> ItemList
        {
            get { return _ItemList; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MallRechargeOrderSerialReq")]
    public class MallRechargeOrderSerialReq : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        
        public MallRechargeOrderSerialReq() {}
        
        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MallRechargeOrderSerialAck")]
    public class MallRechargeOrderSerialAck : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required and without an initializer, so a newly constructed instance holds null until
        /// OrderSerial is set.
        /// </summary>
        private string _OrderSerial;
        private global::ProtoBuf.IExtension extensionObject;
        
        public MallRechargeOrderSerialAck() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"OrderSerial", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string OrderSerial
        {
            get { return _OrderSerial; }
            set { _OrderSerial = value; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TimeLimitedGachaRankInfoReq")]
    public class TimeLimitedGachaRankInfoReq : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        
        public TimeLimitedGachaRankInfoReq() {}
        
        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    
    /// <summary>
    /// Its only member is a list, so an instance whose RankList is empty serializes to zero bytes,
    /// the same payload as the empty TimeLimitedGachaRankInfoReq.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TimeLimitedGachaRankInfoAck")]
    public class TimeLimitedGachaRankInfoAck : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<ProScoreRank> _RankList = new global::System.Collections.Generic.List<ProScoreRank>();
        private global::ProtoBuf.IExtension extensionObject;
        public TimeLimitedGachaRankInfoAck() {}
        
        [global::ProtoBuf.ProtoMember(1, Name=@"RankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProScoreRank> RankList
        {
            get { return _RankList; }
        }

        #region ProtoBuf.IExtensible impl
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
}
