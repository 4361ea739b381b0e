/*
 * Declares protobuf-net contracts for several reward activities: Req and Ack classes named in
 * pairs, plus one Ntf class. Each class keeps an IExtension store, so fields it does not declare
 * survive being read and then written again. Every scalar member is marked IsRequired and is
 * written even at its default value. Every list member exposes only a getter over a readonly list
 * created with the object, so reading a message adds elements to that list. The ProtoMember tag
 * number, not the property name, identifies a field on the wire, so renumbering a tag breaks
 * compatibility while renaming a property does not.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Declares no members, so an instance serializes to zero bytes unless extension data was kept
    /// from an earlier read.
    /// </summary>
    [Serializable, ProtoContract(Name = @"VIPProfitProfitInfoReq")]
    public class VIPProfitProfitInfoReq : IExtensible
    {
        public VIPProfitProfitInfoReq() { }
        /// <summary>
        /// Null until protobuf-net asks for it with createIfMissing true, which happens when a read
        /// meets a field this contract does not declare.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Implemented explicitly so it stays off the public surface; Extensible.GetExtensionObject
        /// creates the store through the ref only when asked to.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds the gift list plus the same three flags, at the same tags 2 to 4, that
    /// VIPProfitQualificateBuyAck carries after its Result.
    /// </summary>
    [Serializable, ProtoContract(Name = @"VIPProfitProfitInfoAck")]
    public class VIPProfitProfitInfoAck : IExtensible
    {
        public VIPProfitProfitInfoAck() { }

        /// <summary>
        /// Never null; when it is empty nothing is written for tag 1, so a reader cannot tell an
        /// empty list from an absent one.
        /// </summary>
        private readonly List<GiftInfo> _GiftList = new List<GiftInfo>();
        /// <summary>
        /// Repeated field: each GiftInfo is written as its own length-delimited tag 1 entry, in
        /// list order, and is read back in that order.
        /// </summary>
        [ProtoMember(1, Name = @"GiftList", DataFormat = DataFormat.Default)]
        public List<GiftInfo> GiftList { get { return _GiftList; } }

        private bool _HasTakeRewardToday;
        /// <summary>
        /// Required, so false is still written and tag 2 appears in every encoded ack.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"HasTakeRewardToday", DataFormat = DataFormat.Default)]
        public bool HasTakeRewardToday
        {
            get { return _HasTakeRewardToday; }
            set { _HasTakeRewardToday = value; }
        }

        private bool _FirstStageVIP;
        /// <summary>
        /// FirstStageVIP and SecondStageVIP are independent bools at tags 3 and 4; nothing here
        /// stops both, or neither, from being true.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"FirstStageVIP", DataFormat = DataFormat.Default)]
        public bool FirstStageVIP
        {
            get { return _FirstStageVIP; }
            set { _FirstStageVIP = value; }
        }

        private bool _SecondStageVIP;
        [ProtoMember(4, IsRequired = true, Name = @"SecondStageVIP", DataFormat = DataFormat.Default)]
        public bool SecondStageVIP
        {
            get { return _SecondStageVIP; }
            set { _SecondStageVIP = value; }
        }

        /// <summary>
        /// Shares the contract name GiftInfo with the nested types of ConsumeActiveInfoAck and
        /// DailyRechargeActiveInfoAck, but not their shape: here GiftContent is a single entry at
        /// tag 2, while there it is a list.
        /// </summary>
        [Serializable, ProtoContract(Name = @"GiftInfo")]
        public class GiftInfo : IExtensible
        {
            public GiftInfo() { }

            private int _IndexDay;
            /// <summary>
            /// Plain varint encoding: values 0 to 127 take one byte after the key, while a negative
            /// value is sign-extended to ten bytes.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"IndexDay", DataFormat = DataFormat.TwosComplement)]
            public int IndexDay
            {
                get { return _IndexDay; }
                set { _IndexDay = value; }
            }

            /// <summary>
            /// Not created by the constructor, so a GiftInfo built in code holds null here until it
            /// is set.
            /// </summary>
            private ProDropItemInfo _GiftContent;
            [ProtoMember(2, IsRequired = true, Name = @"GiftContent", DataFormat = DataFormat.Default)]
            public ProDropItemInfo GiftContent
            {
                get { return _GiftContent; }
                set { _GiftContent = value; }
            }

            private bool _IsTaken;
            /// <summary>
            /// Required bool: each GiftInfo entry carries tag 3 even when false, which costs two
            /// bytes per entry.
            /// </summary>
            [ProtoMember(3, IsRequired = true, Name = @"IsTaken", DataFormat = DataFormat.Default)]
            public bool IsTaken
            {
                get { return _IsTaken; }
                set { _IsTaken = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Empty like VIPProfitProfitInfoReq, so every instance encodes to the same zero bytes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"VIPProfitGiftGetReq")]
    public class VIPProfitGiftGetReq : IExtensible
    {
        public VIPProfitGiftGetReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"VIPProfitGiftGetAck")]
    public class VIPProfitGiftGetAck : IExtensible
    {
        public VIPProfitGiftGetAck() { }

        /// <summary>
        /// Every ack in this file that has a Result carries it at tag 1 as a signed 32-bit varint.
        /// </summary>
        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// Signed 32-bit, sent at tag 2 even when zero.
        /// </summary>
        private int _GiftTakenDay;
        [ProtoMember(2, IsRequired = true, Name = @"GiftTakenDay", DataFormat = DataFormat.TwosComplement)]
        public int GiftTakenDay
        {
            get { return _GiftTakenDay; }
            set { _GiftTakenDay = value; }
        }

        /// <summary>
        /// Get-only list: merging a second payload into the same instance appends its items after
        /// the existing ones instead of replacing them.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        [ProtoMember(3, Name = @"ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet { get { return _ItemGet; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A single required bool, so an instance with FirstStage false still encodes as two bytes, key
    /// 0x08 then value 0x00, rather than as nothing.
    /// </summary>
    [Serializable, ProtoContract(Name = @"VIPProfitQualificateBuyReq")]
    public class VIPProfitQualificateBuyReq : IExtensible
    {
        public VIPProfitQualificateBuyReq() { }

        private bool _FirstStage;
        [ProtoMember(1, IsRequired = true, Name = @"FirstStage", DataFormat = DataFormat.Default)]
        public bool FirstStage
        {
            get { return _FirstStage; }
            set { _FirstStage = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Its tags 2 to 4 match the flags of VIPProfitProfitInfoAck, so code that reads those flags
    /// can treat either ack the same way.
    /// </summary>
    [Serializable, ProtoContract(Name = @"VIPProfitQualificateBuyAck")]
    public class VIPProfitQualificateBuyAck : IExtensible
    {
        public VIPProfitQualificateBuyAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private bool _HasTakeRewardToday;
        [ProtoMember(2, IsRequired = true, Name = @"HasTakeRewardToday", DataFormat = DataFormat.Default)]
        public bool HasTakeRewardToday
        {
            get { return _HasTakeRewardToday; }
            set { _HasTakeRewardToday = value; }
        }

        private bool _FirstStageVIP;
        [ProtoMember(3, IsRequired = true, Name = @"FirstStageVIP", DataFormat = DataFormat.Default)]
        public bool FirstStageVIP
        {
            get { return _FirstStageVIP; }
            set { _FirstStageVIP = value; }
        }

        private bool _SecondStageVIP;
        [ProtoMember(4, IsRequired = true, Name = @"SecondStageVIP", DataFormat = DataFormat.Default)]
        public bool SecondStageVIP
        {
            get { return _SecondStageVIP; }
            set { _SecondStageVIP = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ConsumeActiveInfoReq")]
    public class ConsumeActiveInfoReq : IExtensible
    {
        public ConsumeActiveInfoReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Uses the same tags 1 to 5, with the same wire types, as DailyRechargeActiveInfoAck. The
    /// nested GiftInfo types of both match field for field, so a payload of one parses as the
    /// other.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ConsumeActiveInfoAck")]
    public class ConsumeActiveInfoAck : IExtensible
    {
        public ConsumeActiveInfoAck() { }

        /// <summary>
        /// Signed 32-bit varint at tag 1; the daily recharge info ack uses the same tag for its
        /// ActiveId.
        /// </summary>
        private int _ActiveId;
        [ProtoMember(1, IsRequired = true, Name = @"ActiveId", DataFormat = DataFormat.TwosComplement)]
        public int ActiveId
        {
            get { return _ActiveId; }
            set { _ActiveId = value; }
        }

        private long _StartTime;
        /// <summary>
        /// 64-bit signed varint; a value needs up to ten bytes, and a negative value always takes
        /// ten.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"StartTime", DataFormat = DataFormat.TwosComplement)]
        public long StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        /// <summary>
        /// Paired with StartTime at tag 2; both are required and always sent, but nothing here
        /// checks that EndTime is not before StartTime.
        /// </summary>
        private long _EndTime;
        [ProtoMember(3, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public long EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }

        /// <summary>
        /// A 32-bit varint at tag 4, the same slot that the daily recharge ack uses for
        /// DailyRechargeNum.
        /// </summary>
        private int _ConsumeTotalNum;
        [ProtoMember(4, IsRequired = true, Name = @"ConsumeTotalNum", DataFormat = DataFormat.TwosComplement)]
        public int ConsumeTotalNum
        {
            get { return _ConsumeTotalNum; }
            set { _ConsumeTotalNum = value; }
        }

        /// <summary>
        /// Each entry is one GiftInfo written as its own length-delimited tag 5 field, and the
        /// elements keep their list order across the wire.
        /// </summary>
        private readonly List<GiftInfo> _GiftList = new List<GiftInfo>();
        [ProtoMember(5, Name = @"GiftList", DataFormat = DataFormat.Default)]
        public List<GiftInfo> GiftList { get { return _GiftList; } }

        /// <summary>
        /// Same shape as DailyRechargeActiveInfoAck.GiftInfo: an int at tag 1, a repeated item list
        /// at tag 2 and a bool at tag 3.
        /// </summary>
        [Serializable, ProtoContract(Name = @"GiftInfo")]
        public class GiftInfo : IExtensible
        {
            public GiftInfo() { }

            private int _AchieveNum;
            [ProtoMember(1, IsRequired = true, Name = @"AchieveNum", DataFormat = DataFormat.TwosComplement)]
            public int AchieveNum
            {
                get { return _AchieveNum; }
                set { _AchieveNum = value; }
            }

            /// <summary>
            /// A repeated nested field inside a repeated nested message: each GiftInfo carries its
            /// own item list, created empty along with the GiftInfo.
            /// </summary>
            private readonly List<ProDropItemInfo> _GiftContent = new List<ProDropItemInfo>();
            [ProtoMember(2, Name = @"GiftContent", DataFormat = DataFormat.Default)]
            public List<ProDropItemInfo> GiftContent { get { return _GiftContent; } }

            private bool _IsTaken;
            [ProtoMember(3, IsRequired = true, Name = @"IsTaken", DataFormat = DataFormat.Default)]
            public bool IsTaken
            {
                get { return _IsTaken; }
                set { _IsTaken = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same single-field layout as DailyRechargeActiveRewardReq, an int AchieveNum at tag 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ConsumeActiveRewardReq")]
    public class ConsumeActiveRewardReq : IExtensible
    {
        public ConsumeActiveRewardReq() { }

        /// <summary>
        /// Written even when zero because it is required; zero encodes as key 0x08 then 0x00.
        /// </summary>
        private int _AchieveNum;
        [ProtoMember(1, IsRequired = true, Name = @"AchieveNum", DataFormat = DataFormat.TwosComplement)]
        public int AchieveNum
        {
            get { return _AchieveNum; }
            set { _AchieveNum = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Matches DailyRechargeActiveRewardAck tag for tag, though its list is named Content here and
    /// GiftContent there; only the tag matters on the wire.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ConsumeActiveRewardAck")]
    public class ConsumeActiveRewardAck : IExtensible
    {
        public ConsumeActiveRewardAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private int _AchieveNum;
        [ProtoMember(2, IsRequired = true, Name = @"AchieveNum", DataFormat = DataFormat.TwosComplement)]
        public int AchieveNum
        {
            get { return _AchieveNum; }
            set { _AchieveNum = value; }
        }

        /// <summary>
        /// Starts empty; if the sender includes no tag 3 entries, it stays empty after the read and
        /// is never null.
        /// </summary>
        private readonly List<ProDropItemInfo> _Content = new List<ProDropItemInfo>();
        [ProtoMember(3, Name = @"Content", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> Content { get { return _Content; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Empty like the other info requests, so it encodes to zero bytes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"DailyRechargeActiveInfoReq")]
    public class DailyRechargeActiveInfoReq : IExtensible
    {
        public DailyRechargeActiveInfoReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"DailyRechargeActiveInfoAck")]
    public class DailyRechargeActiveInfoAck : IExtensible
    {
        public DailyRechargeActiveInfoAck() { }

        private int _ActiveId;
        [ProtoMember(1, IsRequired = true, Name = @"ActiveId", DataFormat = DataFormat.TwosComplement)]
        public int ActiveId
        {
            get { return _ActiveId; }
            set { _ActiveId = value; }
        }

        private long _StartTime;
        [ProtoMember(2, IsRequired = true, Name = @"StartTime", DataFormat = DataFormat.TwosComplement)]
        public long StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        private long _EndTime;
        [ProtoMember(3, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public long EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }

        /// <summary>
        /// Fills the tag 4 slot that ConsumeActiveInfoAck uses for ConsumeTotalNum.
        /// </summary>
        private int _DailyRechargeNum;
        [ProtoMember(4, IsRequired = true, Name = @"DailyRechargeNum", DataFormat = DataFormat.TwosComplement)]
        public int DailyRechargeNum
        {
            get { return _DailyRechargeNum; }
            set { _DailyRechargeNum = value; }
        }

        /// <summary>
        /// Same tag 5 repeated layout as ConsumeActiveInfoAck.GiftList, but typed to this class's
        /// own nested GiftInfo.
        /// </summary>
        private readonly List<GiftInfo> _GiftList = new List<GiftInfo>();
        [ProtoMember(5, Name = @"GiftList", DataFormat = DataFormat.Default)]
        public List<GiftInfo> GiftList { get { return _GiftList; } }

        /// <summary>
        /// A type separate from ConsumeActiveInfoAck.GiftInfo despite having identical members, so
        /// instances of one cannot go into the other's list without copying.
        /// </summary>
        [Serializable, ProtoContract(Name = @"GiftInfo")]
        public class GiftInfo : IExtensible
        {
            public GiftInfo() { }

            private int _AchieveNum;
            [ProtoMember(1, IsRequired = true, Name = @"AchieveNum", DataFormat = DataFormat.TwosComplement)]
            public int AchieveNum
            {
                get { return _AchieveNum; }
                set { _AchieveNum = value; }
            }

            /// <summary>
            /// Created empty with each GiftInfo, so entries without tag 2 data read back as empty
            /// lists rather than null.
            /// </summary>
            private readonly List<ProDropItemInfo> _GiftContent = new List<ProDropItemInfo>();
            [ProtoMember(2, Name = @"GiftContent", DataFormat = DataFormat.Default)]
            public List<ProDropItemInfo> GiftContent { get { return _GiftContent; } }

            private bool _IsTaken;
            [ProtoMember(3, IsRequired = true, Name = @"IsTaken", DataFormat = DataFormat.Default)]
            public bool IsTaken
            {
                get { return _IsTaken; }
                set { _IsTaken = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"DailyRechargeActiveRewardReq")]
    public class DailyRechargeActiveRewardReq : IExtensible
    {
        public DailyRechargeActiveRewardReq() { }

        /// <summary>
        /// Sent as a plain varint; a value of 300 encodes as key 0x08 followed by 0xAC 0x02.
        /// </summary>
        private int _AchieveNum;
        [ProtoMember(1, IsRequired = true, Name = @"AchieveNum", DataFormat = DataFormat.TwosComplement)]
        public int AchieveNum
        {
            get { return _AchieveNum; }
            set { _AchieveNum = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"DailyRechargeActiveRewardAck")]
    public class DailyRechargeActiveRewardAck : IExtensible
    {
        public DailyRechargeActiveRewardAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// Named like the request's field, but it sits at tag 2 here, after Result, while the
        /// request holds it at tag 1.
        /// </summary>
        private int _AchieveNum;
        [ProtoMember(2, IsRequired = true, Name = @"AchieveNum", DataFormat = DataFormat.TwosComplement)]
        public int AchieveNum
        {
            get { return _AchieveNum; }
            set { _AchieveNum = value; }
        }

        /// <summary>
        /// Get-only; on read, protobuf-net adds each tag 3 entry to this list rather than assigning
        /// a new one.
        /// </summary>
        private readonly List<ProDropItemInfo> _GiftContent = new List<ProDropItemInfo>();
        [ProtoMember(3, Name = @"GiftContent", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> GiftContent { get { return _GiftContent; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Index is a signed int; a negative index would be sent as a ten-byte varint.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FightPowerGiftReq")]
    public class FightPowerGiftReq : IExtensible
    {
        public FightPowerGiftReq() { }

        private int _Index;
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"FightPowerGiftAck")]
    public class FightPowerGiftAck : IExtensible
    {
        public FightPowerGiftAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// An unsigned 32-bit varint, the same value type that FightPowerGiftInfoNtf sends at tag
        /// 1; values above 2^31 fit here but would not fit in an int.
        /// </summary>
        private uint _PlayerFightPowerGiftTaken;
        [ProtoMember(2, IsRequired = true, Name = @"PlayerFightPowerGiftTaken", DataFormat = DataFormat.TwosComplement)]
        public uint PlayerFightPowerGiftTaken
        {
            get { return _PlayerFightPowerGiftTaken; }
            set { _PlayerFightPowerGiftTaken = value; }
        }

        /// <summary>
        /// Get-only list; merging into an existing ack adds these items to whatever the ack already
        /// holds.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        [ProtoMember(3, Name = @"ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet { get { return _ItemGet; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries only PlayerFightPowerGiftTaken, at tag 1 rather than at tag 2 as in
    /// FightPowerGiftAck, so the same value sits at different tags in the two messages.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FightPowerGiftInfoNtf")]
    public class FightPowerGiftInfoNtf : IExtensible
    {
        public FightPowerGiftInfoNtf() { }

        private uint _PlayerFightPowerGiftTaken;
        [ProtoMember(1, IsRequired = true, Name = @"PlayerFightPowerGiftTaken", DataFormat = DataFormat.TwosComplement)]
        public uint PlayerFightPowerGiftTaken
        {
            get { return _PlayerFightPowerGiftTaken; }
            set { _PlayerFightPowerGiftTaken = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CouponExchangeReq")]
    public class CouponExchangeReq : IExtensible
    {
        public CouponExchangeReq() { }

        /// <summary>
        /// Starts null. When set, it is written as UTF-8 with a length prefix, so a code such as AB
        /// encodes as 0x0A, 0x02, then its two bytes.
        /// </summary>
        private string _Code;
        [ProtoMember(1, IsRequired = true, Name = @"Code", DataFormat = DataFormat.Default)]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CouponExchangeAck")]
    public class CouponExchangeAck : IExtensible
    {
        public CouponExchangeAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private readonly List<ProDropItemInfo> _ItemList = new List<ProDropItemInfo>();
        [ProtoMember(2, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemList { get { return _ItemList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"TreasureHuntRefreshReq")]
    public class TreasureHuntRefreshReq : IExtensible
    {
        public TreasureHuntRefreshReq() { }

        /// <summary>
        /// Required, so an instance left unset still sends false explicitly.
        /// </summary>
        private bool _IsGoldRefresh;
        [ProtoMember(1, IsRequired = true, Name = @"IsGoldRefresh", DataFormat = DataFormat.Default)]
        public bool IsGoldRefresh
        {
            get { return _IsGoldRefresh; }
            set { _IsGoldRefresh = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Nine fields at tags 1 to 9, mixing ints, a board list and a long EndTime; all of them except
    /// the list are required and always written.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TreasureHuntRefreshAck")]
    public class TreasureHuntRefreshAck : IExtensible
    {
        public TreasureHuntRefreshAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// RewardItemType and RewardItemId sit at tags 2 and 3 as separate signed ints, not wrapped
        /// in a ProDropItemInfo as the rewards elsewhere in this file are.
        /// </summary>
        private int _RewardItemType;
        [ProtoMember(2, IsRequired = true, Name = @"RewardItemType", DataFormat = DataFormat.TwosComplement)]
        public int RewardItemType
        {
            get { return _RewardItemType; }
            set { _RewardItemType = value; }
        }

        private int _RewardItemId;
        [ProtoMember(3, IsRequired = true, Name = @"RewardItemId", DataFormat = DataFormat.TwosComplement)]
        public int RewardItemId
        {
            get { return _RewardItemId; }
            set { _RewardItemId = value; }
        }

        /// <summary>
        /// CurrentStep and CurrentFood at tags 4 and 5 are plain required ints, always written even
        /// at zero.
        /// </summary>
        private int _CurrentStep;
        [ProtoMember(4, IsRequired = true, Name = @"CurrentStep", DataFormat = DataFormat.TwosComplement)]
        public int CurrentStep
        {
            get { return _CurrentStep; }
            set { _CurrentStep = value; }
        }

        private int _CurrentFood;
        [ProtoMember(5, IsRequired = true, Name = @"CurrentFood", DataFormat = DataFormat.TwosComplement)]
        public int CurrentFood
        {
            get { return _CurrentFood; }
            set { _CurrentFood = value; }
        }

        /// <summary>
        /// Not packed, so each element is written with its own key: the list [3, 5] encodes as 0x30
        /// 0x03 0x30 0x05.
        /// </summary>
        private readonly List<int> _CheckerboardList = new List<int>();
        [ProtoMember(6, Name = @"CheckerboardList", DataFormat = DataFormat.TwosComplement)]
        public List<int> CheckerboardList { get { return _CheckerboardList; } }

        /// <summary>
        /// FreeRefreshNumLeft and GoldRefreshNum at tags 7 and 8 are separate counters, each
        /// written even at zero.
        /// </summary>
        private int _FreeRefreshNumLeft;
        [ProtoMember(7, IsRequired = true, Name = @"FreeRefreshNumLeft", DataFormat = DataFormat.TwosComplement)]
        public int FreeRefreshNumLeft
        {
            get { return _FreeRefreshNumLeft; }
            set { _FreeRefreshNumLeft = value; }
        }

        private int _GoldRefreshNum;
        [ProtoMember(8, IsRequired = true, Name = @"GoldRefreshNum", DataFormat = DataFormat.TwosComplement)]
        public int GoldRefreshNum
        {
            get { return _GoldRefreshNum; }
            set { _GoldRefreshNum = value; }
        }

        /// <summary>
        /// The last field, at tag 9, is a 64-bit signed varint like EndTime in the info acks.
        /// </summary>
        private long _EndTime;
        [ProtoMember(9, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public long EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        /// <summary>
        /// As in every class here, fields that this class does not declare are kept here and
        /// written back if the ack is serialized again.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
