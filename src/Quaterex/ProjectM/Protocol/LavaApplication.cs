#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System;
using ProtoBuf;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Protocol
{
  
    /// <summary>
    /// Activity snapshot for the short-term recharge event: an id, an optional time window, the
    /// gift boxes on offer and a running recharge total. Protobuf-net matches fields by tag, so
    /// changing any tag number below breaks compatibility with peers still using the old number,
    /// while renaming a property does not.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ShortTermRechargeActiveInfoAck")]
    [global::System.Serializable]
    public class ShortTermRechargeActiveInfoAck : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Protobuf-net creates an empty instance through this parameterless constructor and then
        /// assigns fields as it reads them, so removing it stops deserialization unless the
        /// contract is reconfigured.
        /// </summary>
        public ShortTermRechargeActiveInfoAck() {}
        
        private int _ActiveId;
        /// <summary>
        /// IsRequired = true makes protobuf-net write tag 1 on every serialization, including when
        /// ActiveId is 0, so the encoded message is never empty.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ActiveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ActiveId
        {
            get { return _ActiveId; }
            set { _ActiveId = value; }
        }
        private long _StartTime;
        /// <summary>
        /// Optional with a DefaultValue of 0: protobuf-net skips the field when it holds 0, and a
        /// reader sees 0 whether the field was absent or sent as 0, so "no start time" and "start
        /// time 0" cannot be told apart. EndTime at tag 3 behaves the same way.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"StartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        private long _EndTime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        /// <summary>
        /// Getter-only, initialised list: deserialization adds each incoming entry to this same
        /// list rather than replacing it, so reading into a reused instance appends to whatever it
        /// already holds. With three boxes the payload carries three separate tag-4 entries, each a
        /// length-prefixed GiftBoxInfo; an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ShortTermRechargeActiveInfoAck.GiftBoxInfo> _GiftBoxList = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ShortTermRechargeActiveInfoAck.GiftBoxInfo>();
        [global::ProtoBuf.ProtoMember(4, Name=@"GiftBoxList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ShortTermRechargeActiveInfoAck.GiftBoxInfo> GiftBoxList
        {
            get { return _GiftBoxList; }
        }
  
        private int _RechargeTotalNum;
        /// <summary>
        /// Optional like StartTime, so a total of 0 is left off the wire and reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"RechargeTotalNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int RechargeTotalNum
        {
            get { return _RechargeTotalNum; }
            set { _RechargeTotalNum = value; }
        }
        /// <summary>
        /// Storage for unknown fields behind IExtensible; it stays null until GetExtensionObject is
        /// asked to create it or the reader meets a tag this class does not declare.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Nested contract for one gift box; its tags 1 to 4 are numbered independently of the
        /// outer message, so they do not clash with the outer tags 1 to 4.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GiftBoxInfo")]
        public class GiftBoxInfo : ProtoBuf.IExtensible
        {
            public GiftBoxInfo() {}
            
            private string _BoxName;
            /// <summary>
            /// DataFormat.Default for a string means a length-prefixed UTF-8 value; being required,
            /// it is written on every serialization.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"BoxName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string BoxName
            {
                get { return _BoxName; }
                set { _BoxName = value; }
            }
            private int _AchieveNum;
            /// <summary>
            /// The box's AchieveNum has the same name and type as the single field of
            /// ShortTermRechargeActiveGiftBoxOpenReq below.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"AchieveNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int AchieveNum
            {
                get { return _AchieveNum; }
                set { _AchieveNum = value; }
            }
            /// <summary>
            /// Items inside the box, one tag-3 entry per item, appended on read in the same way as
            /// GiftBoxList.
            /// </summary>
            private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> _BoxContent = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo>();
            [global::ProtoBuf.ProtoMember(3, Name=@"BoxContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> BoxContent
            {
                get { return _BoxContent; }
            }
  
            private bool _IsOpen;
            /// <summary>
            /// A required bool goes out as a varint 0 or 1 on every serialization, so a closed box
            /// (false) is still present on the wire, unlike an optional bool with a false default.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"IsOpen", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool IsOpen
            {
                get { return _IsOpen; }
                set { _IsOpen = value; }
            }
            /// <summary>
            /// Separate from the outer message's extensionObject: unknown fields inside a box stay
            /// with that box.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
    
            /// <summary>
            /// Explicit interface implementation, reachable only through an IExtensible reference.
            /// The field is passed by ref so the library helper can store the extension object it
            /// allocates when createIfMissing is true; with false it returns the current value,
            /// which may be null.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
    
        /// <summary>
        /// Same pattern as the nested class, but it serves only fields unknown at the outer message
        /// level.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Request whose only content is a required AchieveNum, written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ShortTermRechargeActiveGiftBoxOpenReq")]
    [global::System.Serializable]
    public class ShortTermRechargeActiveGiftBoxOpenReq : ProtoBuf.IExtensible
    {
        public ShortTermRechargeActiveGiftBoxOpenReq() {}
        
        private int _AchieveNum;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"AchieveNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AchieveNum
        {
            get { return _AchieveNum; }
            set { _AchieveNum = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Result of opening a box: a required Result code, the items granted and an optional
    /// AchieveNum.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ShortTermRechargeActiveGiftBoxOpenAck")]
    [global::System.Serializable]
    public class ShortTermRechargeActiveGiftBoxOpenAck : ProtoBuf.IExtensible
    {
        public ShortTermRechargeActiveGiftBoxOpenAck() {}
        
        private int _Result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        /// <summary>
        /// Declared before AchieveNum but carrying tag 3; protobuf-net writes fields in ascending
        /// tag order, so AchieveNum (tag 2) precedes BoxContent on the wire regardless of source
        /// order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> _BoxContent = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo>();
        [global::ProtoBuf.ProtoMember(3, Name=@"BoxContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> BoxContent
        {
            get { return _BoxContent; }
        }
  
        private int _AchieveNum;
        /// <summary>
        /// Optional here, unlike the required AchieveNum in the request, so an echoed value of 0 is
        /// omitted and reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"AchieveNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int AchieveNum
        {
            get { return _AchieveNum; }
            set { _AchieveNum = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// The contract member name is lowercase "rewardNum" while the property is RewardNum; only tag
    /// 1 matters on the binary wire, and the name appears in generated schemas.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"TimeRewardNumberNtf")]
    [global::System.Serializable]
    public class TimeRewardNumberNtf : ProtoBuf.IExtensible
    {
        public TimeRewardNumberNtf() {}
        
        private int _rewardNum;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rewardNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RewardNum
        {
            get { return _rewardNum; }
            set { _rewardNum = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// No fields, so a fresh instance serializes to zero bytes; the receiver can only tell it apart
    /// from other empty requests by whatever framing carries the message type. The other field-less
    /// requests below behave identically.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"TimeRewardReq")]
    [global::System.Serializable]
    public class TimeRewardReq : ProtoBuf.IExtensible
    {
        public TimeRewardReq() {}
        
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Reply to TimeRewardReq: a required Result, the items granted and an optional reward count.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"TimeRewardAck")]
    [global::System.Serializable]
    public class TimeRewardAck : ProtoBuf.IExtensible
    {
        public TimeRewardAck() {}
        
        private int _Result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> _ItemList = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo>();
        [global::ProtoBuf.ProtoMember(2, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> ItemList
        {
            get { return _ItemList; }
        }
  
        private int _rewardNum;
        /// <summary>
        /// Optional here although the same value is required in TimeRewardNumberNtf, so in this
        /// reply a count of 0 is omitted and reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rewardNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int RewardNum
        {
            get { return _rewardNum; }
            set { _rewardNum = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [global::ProtoBuf.ProtoContract(Name=@"MonthVIPInfoReq")]
    [global::System.Serializable]
    public class MonthVIPInfoReq : ProtoBuf.IExtensible
    {
        public MonthVIPInfoReq() {}
        
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Monthly VIP state: a required expiry value, the bonus items and whether today's bonus was
    /// taken.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"MonthVIPInfoAck")]
    [global::System.Serializable]
    public class MonthVIPInfoAck : ProtoBuf.IExtensible
    {
        public MonthVIPInfoAck() {}
        
        private int _MonthVIPExpireDay;
        /// <summary>
        /// Required, so 0 is still written. TwosComplement is plain varint encoding: small
        /// non-negative values take one byte, while any negative int is sign-extended and takes ten
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"MonthVIPExpireDay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MonthVIPExpireDay
        {
            get { return _MonthVIPExpireDay; }
            set { _MonthVIPExpireDay = value; }
        }
        private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> _Bonus = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo>();
        [global::ProtoBuf.ProtoMember(2, Name=@"Bonus", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> Bonus
        {
            get { return _Bonus; }
        }
  
        /// <summary>
        /// Optional bool with a false default: false is never written, so an absent field and an
        /// explicit false read back identically. The property name is used as spelled because it
        /// also forms the contract name.
        /// </summary>
        private bool _IsTodayBounsTaken;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"IsTodayBounsTaken", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsTodayBounsTaken
        {
            get { return _IsTodayBounsTaken; }
            set { _IsTodayBounsTaken = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [global::ProtoBuf.ProtoContract(Name=@"MonthVIPBounusReq")]
    [global::System.Serializable]
    public class MonthVIPBounusReq : ProtoBuf.IExtensible
    {
        public MonthVIPBounusReq() {}
        
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Reply to MonthVIPBounusReq carrying a required Result and the bonus items, one tag-2 entry
    /// per item.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"MonthVIPBounusAck")]
    [global::System.Serializable]
    public class MonthVIPBounusAck : ProtoBuf.IExtensible
    {
        public MonthVIPBounusAck() {}
        
        private int _Result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> _Bonus = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo>();
        [global::ProtoBuf.ProtoMember(2, Name=@"Bonus", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> Bonus
        {
            get { return _Bonus; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [global::ProtoBuf.ProtoContract(Name=@"PlayerLevelProfitInfoReq")]
    [global::System.Serializable]
    public class PlayerLevelProfitInfoReq : ProtoBuf.IExtensible
    {
        public PlayerLevelProfitInfoReq() {}
        
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Two required 64-bit counters, both written on every serialization even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"PlayerLevelProfitInfoAck")]
    [global::System.Serializable]
    public class PlayerLevelProfitInfoAck : ProtoBuf.IExtensible
    {
        public PlayerLevelProfitInfoAck() {}
        
        private long _ProfitTaken;
        /// <summary>
        /// For a long in TwosComplement, values 0 to 127 take one byte and each further 7 bits of
        /// magnitude adds a byte, up to ten bytes; negative values always take ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ProfitTaken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long ProfitTaken
        {
            get { return _ProfitTaken; }
            set { _ProfitTaken = value; }
        }
        private long _ProfitTaken64;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ProfitTaken64", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long ProfitTaken64
        {
            get { return _ProfitTaken64; }
            set { _ProfitTaken64 = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [global::ProtoBuf.ProtoContract(Name=@"PlayerLevelProfitGetReq")]
    [global::System.Serializable]
    public class PlayerLevelProfitGetReq : ProtoBuf.IExtensible
    {
        public PlayerLevelProfitGetReq() {}
        
        private int _Index;
        /// <summary>
        /// Required index, so 0 is written explicitly rather than omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Claim reply holding the same two counters as PlayerLevelProfitInfoAck, but at tags 3 and 4
    /// instead of 1 and 2, so the two messages are not interchangeable at the byte level; copy
    /// between them by property.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"PlayerLevelProfitGetAck")]
    [global::System.Serializable]
    public class PlayerLevelProfitGetAck : ProtoBuf.IExtensible
    {
        public PlayerLevelProfitGetAck() {}
        
        private int _Result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> _ItemGet = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo>();
        [global::ProtoBuf.ProtoMember(2, Name=@"ItemGet", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> ItemGet
        {
            get { return _ItemGet; }
        }
  
        private long _ProfitTaken;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"ProfitTaken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long ProfitTaken
        {
            get { return _ProfitTaken; }
            set { _ProfitTaken = value; }
        }
        private long _ProfitTaken64;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"ProfitTaken64", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long ProfitTaken64
        {
            get { return _ProfitTaken64; }
            set { _ProfitTaken64 = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [global::ProtoBuf.ProtoContract(Name=@"TreasureHuntBriefInfoReq")]
    [global::System.Serializable]
    public class TreasureHuntBriefInfoReq : ProtoBuf.IExtensible
    {
        public TreasureHuntBriefInfoReq() {}
        
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Summary of the treasure hunt: a required Id plus optional time window, reward item type and
    /// id, and food count, each of the optional ones omitted when 0.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"TreasureHuntBriefInfoAck")]
    [global::System.Serializable]
    public class TreasureHuntBriefInfoAck : ProtoBuf.IExtensible
    {
        public TreasureHuntBriefInfoAck() {}
        
        private int _Id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private long _StartTime;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"StartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        private long _EndTime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        private int _RewardItemType;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"RewardItemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int RewardItemType
        {
            get { return _RewardItemType; }
            set { _RewardItemType = value; }
        }
        private int _RewardItemId;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"RewardItemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int RewardItemId
        {
            get { return _RewardItemId; }
            set { _RewardItemId = value; }
        }
        private int _CurrentFood;
        /// <summary>
        /// Optional here but required at tag 4 in TreasureHuntDetailInfoAck and
        /// TreasureHuntStepMoveAck, so only the brief reply can leave a food count of 0 off the
        /// wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"CurrentFood", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int CurrentFood
        {
            get { return _CurrentFood; }
            set { _CurrentFood = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [global::ProtoBuf.ProtoContract(Name=@"TreasureHuntDetailInfoReq")]
    [global::System.Serializable]
    public class TreasureHuntDetailInfoReq : ProtoBuf.IExtensible
    {
        public TreasureHuntDetailInfoReq() {}
        
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Full board state: a required Result, the board cells as ints, required step and food values,
    /// and optional time window, reward and refresh counts.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"TreasureHuntDetailInfoAck")]
    [global::System.Serializable]
    public class TreasureHuntDetailInfoAck : ProtoBuf.IExtensible
    {
        public TreasureHuntDetailInfoAck() {}
        
        private int _Result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        /// <summary>
        /// An int list without IsPacked, so each element is written as its own tag-2 varint entry.
        /// For [5, 0, 7] three entries are written and the 0 is kept, since list elements are not
        /// filtered by default values; element order is preserved.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _CheckerboardList = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(2, Name=@"CheckerboardList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public System.Collections.Generic.List<int> CheckerboardList
        {
            get { return _CheckerboardList; }
        }
  
        private int _CurrentStep;
        /// <summary>
        /// Required, so a step of 0 is always sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"CurrentStep", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentStep
        {
            get { return _CurrentStep; }
            set { _CurrentStep = value; }
        }
        private int _CurrentFood;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"CurrentFood", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentFood
        {
            get { return _CurrentFood; }
            set { _CurrentFood = value; }
        }
        private long _StartTime;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"StartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        private long _EndTime;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"EndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        private int _RewardItemType;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"RewardItemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int RewardItemType
        {
            get { return _RewardItemType; }
            set { _RewardItemType = value; }
        }
        private int _RewardItemId;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"RewardItemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int RewardItemId
        {
            get { return _RewardItemId; }
            set { _RewardItemId = value; }
        }
        private int _FreeRefreshNumLeft;
        /// <summary>
        /// Optional with default 0: a reply with no free refreshes left omits the field entirely.
        /// GoldRefreshNum at tag 10 follows the same rule.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"FreeRefreshNumLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int FreeRefreshNumLeft
        {
            get { return _FreeRefreshNumLeft; }
            set { _FreeRefreshNumLeft = value; }
        }
        private int _GoldRefreshNum;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"GoldRefreshNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int GoldRefreshNum
        {
            get { return _GoldRefreshNum; }
            set { _GoldRefreshNum = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Move request whose three fields are all required, so each is written even when 0 or false.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"TreasureHuntStepMoveReq")]
    [global::System.Serializable]
    public class TreasureHuntStepMoveReq : ProtoBuf.IExtensible
    {
        public TreasureHuntStepMoveReq() {}
        
        private int _StepMoveNum;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"StepMoveNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int StepMoveNum
        {
            get { return _StepMoveNum; }
            set { _StepMoveNum = value; }
        }
        private long _EndTime;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"EndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        private bool _IsFreeMove;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"IsFreeMove", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsFreeMove
        {
            get { return _IsFreeMove; }
            set { _IsFreeMove = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Tags 1 to 4 match TreasureHuntDetailInfoAck in number and type, so decoding this payload as
    /// that class yields Result, board, step and food, while tag 5 lands in the extension object as
    /// an unknown field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"TreasureHuntStepMoveAck")]
    [global::System.Serializable]
    public class TreasureHuntStepMoveAck : ProtoBuf.IExtensible
    {
        public TreasureHuntStepMoveAck() {}
        
        private int _Result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private readonly global::System.Collections.Generic.List<int> _CheckerboardList = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(2, Name=@"CheckerboardList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public System.Collections.Generic.List<int> CheckerboardList
        {
            get { return _CheckerboardList; }
        }
  
        private int _CurrentStep;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"CurrentStep", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentStep
        {
            get { return _CurrentStep; }
            set { _CurrentStep = value; }
        }
        private int _CurrentFood;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"CurrentFood", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentFood
        {
            get { return _CurrentFood; }
            set { _CurrentFood = value; }
        }
        private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> _ItemList = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo>();
        /// <summary>
        /// Items collected during the move, one tag-5 entry each; an empty list adds nothing to the
        /// payload.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> ItemList
        {
            get { return _ItemList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    [global::ProtoBuf.ProtoContract(Name=@"TreasureHuntItemListReq")]
    [global::System.Serializable]
    public class TreasureHuntItemListReq : ProtoBuf.IExtensible
    {
        public TreasureHuntItemListReq() {}
        
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Reply listing items as one repeated tag-1 field with nothing else, so an empty list
    /// serializes to zero bytes, the same bytes as the field-less requests.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"TreasureHuntItemListAck")]
    [global::System.Serializable]
    public class TreasureHuntItemListAck : ProtoBuf.IExtensible
    {
        public TreasureHuntItemListAck() {}
        
        private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> _ItemList = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo>();
        /// <summary>
        /// Getter-only like the other lists: callers add entries to it rather than assign a new
        /// list, and reading into a reused instance appends.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> ItemList
        {
            get { return _ItemList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }               
   
}
#endregion
#pragma warning restore 1591, 0612, 3021
