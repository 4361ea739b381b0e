/*
 * Declares protobuf-net contracts for DaoChang messages, in Req/Ack pairs for info, application,
 * challenge-count purchase and PVP fight-result verification. Most scalars here are optional, with
 * a DefaultValue equal to the type's zero. A field holding 0, false or null is therefore left off
 * the wire, and a reader that finds it missing keeps the zero from construction. Only State,
 * Result, UserId and UseCurrentBattleTeam are required and always written. Rank and player lists
 * are getter-only and allocated with the object, so they are filled by Add and append on merge;
 * each class keeps an extension object so unknown tags survive round trips.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
#pragma warning disable CS1591, CS0612, CS3021, IDE1006, CA1707
namespace Quaterex.ProjectM.Protocol {
    [ProtoContract(Name = @"DaoChangInfoReq")]
    [global::System.Serializable]
    public partial class DaoChangInfoReq : IExtensible
    {
        /// <summary>
        /// No declared fields, so a default instance serializes to an empty payload.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"DaoChangInfoAck")]
    [global::System.Serializable]
    public partial class DaoChangInfoAck : IExtensible
    {
        /// <summary>
        /// State is field 1 and the only required scalar in this class, so it is written even when
        /// 0; the eighteen fields after it are all optional or repeated.
        /// </summary>
        private int _State;
        /// <summary>
        /// An optional long at field 2 whose DefaultValue is 0, so a value of 0 is skipped on write
        /// and a reader cannot tell 0 from an absent field; a value of 1 encodes as 10 01.
        /// </summary>
        private long _NextActivityStartTime;
        private int _NextActivityId;
        private long _CurrentActivityStartTime;
        /// <summary>
        /// An optional bool at field 5: false is not written at all, while true goes out as 28 01.
        /// </summary>
        private bool _ApplicationFinished;
        private int _CurrentActivityId;
        /// <summary>
        /// Repeated field 7 holds ProDaoChangPlayerRankInfo submessages, each length-delimited
        /// under its own key; list order is kept on the wire and after reading.
        /// </summary>
        private readonly List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo> _PlayerList = new List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo>();
        private long _SuperBuffEndTime;
        private int _ReleaseChallengeCount;
        private int _ChallengeCountPurchaseCount;
        private long _ChallengeCountRecoverTime;
        /// <summary>
        /// The Diamond, Gold and Silver lists are separate repeated fields 12, 13 and 14 of the
        /// same element type, so the serializer tells them apart only by tag.
        /// </summary>
        private readonly List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo> _DiamondRankList = new List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo>();
        private readonly List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo> _GoldRankList = new List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo>();
        private readonly List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo> _SilverRankList = new List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo>();
        private int _GroupId;
        private int _GradeId;
        private int _TeamIndex;
        /// <summary>
        /// Repeated string field 18: each user id is written as a length-delimited UTF-8 string
        /// under key 92 01, since tags above 15 need two key bytes.
        /// </summary>
        private readonly List<string> _TeamUserIdList = new List<string>();
        /// <summary>
        /// Tag 19 gives a two-byte key as well, so a ChallengeCount of 3 encodes as 98 01 03, and a
        /// count of 0 is omitted.
        /// </summary>
        private int _ChallengeCount;

        [ProtoMember(1, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public int State
        {
            get => _State;
            set => _State = value;
        }
        [global::System.ComponentModel.DefaultValue(default(long))]
        [ProtoMember(2, IsRequired = false, Name = @"NextActivityStartTime", DataFormat = DataFormat.TwosComplement)]
        public long NextActivityStartTime
        {
            get => _NextActivityStartTime;
            set => _NextActivityStartTime = value;
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoMember(3, IsRequired = false, Name = @"NextActivityId", DataFormat = DataFormat.TwosComplement)]
        public int NextActivityId
        {
            get => _NextActivityId;
            set => _NextActivityId = value;
        }
        [global::System.ComponentModel.DefaultValue(default(long))]
        [ProtoMember(4, IsRequired = false, Name = @"CurrentActivityStartTime", DataFormat = DataFormat.TwosComplement)]
        public long CurrentActivityStartTime
        {
            get => _CurrentActivityStartTime;
            set => _CurrentActivityStartTime = value;
        }
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [ProtoMember(5, IsRequired = false, Name = @"ApplicationFinished", DataFormat = DataFormat.Default)]
        public bool ApplicationFinished
        {
            get => _ApplicationFinished;
            set => _ApplicationFinished = value;
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoMember(6, IsRequired = false, Name = @"CurrentActivityId", DataFormat = DataFormat.TwosComplement)]
        public int CurrentActivityId
        {
            get => _CurrentActivityId;
            set => _CurrentActivityId = value;
        }
        [ProtoMember(7, Name = @"PlayerList", DataFormat = DataFormat.Default)]
        public List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo> PlayerList
        {
            get => _PlayerList;
        }

        [global::System.ComponentModel.DefaultValue(default(long))]
        [ProtoMember(8, IsRequired = false, Name = @"SuperBuffEndTime", DataFormat = DataFormat.TwosComplement)]
        public long SuperBuffEndTime
        {
            get => _SuperBuffEndTime;
            set => _SuperBuffEndTime = value;
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoMember(9, IsRequired = false, Name = @"ReleaseChallengeCount", DataFormat = DataFormat.TwosComplement)]
        public int ReleaseChallengeCount
        {
            get => _ReleaseChallengeCount;
            set => _ReleaseChallengeCount = value;
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoMember(10, IsRequired = false, Name = @"ChallengeCountPurchaseCount", DataFormat = DataFormat.TwosComplement)]
        public int ChallengeCountPurchaseCount
        {
            get => _ChallengeCountPurchaseCount;
            set => _ChallengeCountPurchaseCount = value;
        }
        [global::System.ComponentModel.DefaultValue(default(long))]
        [ProtoMember(11, IsRequired = false, Name = @"ChallengeCountRecoverTime", DataFormat = DataFormat.TwosComplement)]
        public long ChallengeCountRecoverTime
        {
            get => _ChallengeCountRecoverTime;
            set => _ChallengeCountRecoverTime = value;
        }
        [ProtoMember(12, Name = @"DiamondRankList", DataFormat = DataFormat.Default)]
        public List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo> DiamondRankList
        {
            get => _DiamondRankList;
        }

        [ProtoMember(13, Name = @"GoldRankList", DataFormat = DataFormat.Default)]
        public List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo> GoldRankList
        {
            get => _GoldRankList;
        }

        [ProtoMember(14, Name = @"SilverRankList", DataFormat = DataFormat.Default)]
        public List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo> SilverRankList
        {
            get => _SilverRankList;
        }

        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoMember(15, IsRequired = false, Name = @"GroupId", DataFormat = DataFormat.TwosComplement)]
        public int GroupId
        {
            get => _GroupId;
            set => _GroupId = value;
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoMember(16, IsRequired = false, Name = @"GradeId", DataFormat = DataFormat.TwosComplement)]
        public int GradeId
        {
            get => _GradeId;
            set => _GradeId = value;
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoMember(17, IsRequired = false, Name = @"TeamIndex", DataFormat = DataFormat.TwosComplement)]
        public int TeamIndex
        {
            get => _TeamIndex;
            set => _TeamIndex = value;
        }
        [ProtoMember(18, Name = @"TeamUserIdList", DataFormat = DataFormat.Default)]
        public List<string> TeamUserIdList
        {
            get => _TeamUserIdList;
        }
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoMember(19, IsRequired = false, Name = @"ChallengeCount", DataFormat = DataFormat.TwosComplement)]
        public int ChallengeCount
        {
            get => _ChallengeCount;
            set => _ChallengeCount = value;
        }
        /// <summary>
        /// Fields under tags this class does not declare, such as 20 or higher, are kept here and
        /// re-emitted on the next serialize.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"DaoChangApplicationReq")]
    [global::System.Serializable]
    public partial class DaoChangApplicationReq : IExtensible
    {
        /// <summary>
        /// Empty contract: its default instance serializes to no bytes.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"DaoChangApplicationAck")]
    [global::System.Serializable]
    public partial class DaoChangApplicationAck : IExtensible
    {
        private int _Result;

        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get => _Result;
            set => _Result = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"DaoChangChallengeCountPurchaseReq")]
    [global::System.Serializable]
    public partial class DaoChangChallengeCountPurchaseReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"DaoChangChallengeCountPurchaseAck")]
    [global::System.Serializable]
    public partial class DaoChangChallengeCountPurchaseAck : IExtensible
    {
        /// <summary>
        /// Result is required and always written, even when 0.
        /// </summary>
        private int _Result;
        private int _ChallengeCountPurchaseCount;

        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get => _Result;
            set => _Result = value;
        }
        /// <summary>
        /// Optional, so a count of 0 is omitted, and a receiver reads 0 both for an explicit zero
        /// and for a sender that left it out.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [ProtoMember(2, IsRequired = false, Name = @"ChallengeCountPurchaseCount", DataFormat = DataFormat.TwosComplement)]
        public int ChallengeCountPurchaseCount
        {
            get => _ChallengeCountPurchaseCount;
            set => _ChallengeCountPurchaseCount = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"DaoChangPVPFightResultVerifyReq")]
    [global::System.Serializable]
    public partial class DaoChangPVPFightResultVerifyReq : IExtensible
    {
        /// <summary>
        /// Required string field 1, written as UTF-8 with a length prefix; a UserId of "ab" becomes
        /// 0A 02 61 62.
        /// </summary>
        private string _UserId;
        /// <summary>
        /// Required bool field 2, so false is still written, as 10 00.
        /// </summary>
        private bool _UseCurrentBattleTeam;

        [ProtoMember(1, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.Default)]
        public string UserId
        {
            get => _UserId;
            set => _UserId = value;
        }
        [ProtoMember(2, IsRequired = true, Name = @"UseCurrentBattleTeam", DataFormat = DataFormat.Default)]
        public bool UseCurrentBattleTeam
        {
            get => _UseCurrentBattleTeam;
            set => _UseCurrentBattleTeam = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"DaoChangPVPFightResultVerifyAck")]
    [global::System.Serializable]
    public partial class DaoChangPVPFightResultVerifyAck : IExtensible
    {
        private int _Result;
        /// <summary>
        /// Nested submessages start as null; being optional with DefaultValue(null), a null
        /// FightInfo or DropInfo is omitted and stays null after reading.
        /// </summary>
        private global::Quaterex.ProjectM.Protocol.ProPVPFightInfo _FightInfo = null;
        private global::Quaterex.ProjectM.Protocol.ProPVPFightDropInfo _DropInfo = null;
        /// <summary>
        /// PlayerList carries tag 6 though it is declared third; protobuf-net orders by tag, so it
        /// sits between ChallengeNumLeft (5) and SuperBuffOpen (7) on the wire.
        /// </summary>
        private readonly List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo> _PlayerList = new List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo>();
        private long _SuperBuffEndTime;
        /// <summary>
        /// An unsigned varint at field 5: values above int.MaxValue encode directly (3000000000
        /// takes five bytes), and 0 is omitted as the default.
        /// </summary>
        private uint _ChallengeNumLeft;
        /// <summary>
        /// Optional bool at field 7: only true is written, as 38 01.
        /// </summary>
        private bool _SuperBuffOpen;

        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get => _Result;
            set => _Result = value;
        }
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoMember(2, IsRequired = false, Name = @"FightInfo", DataFormat = DataFormat.Default)]
        public global::Quaterex.ProjectM.Protocol.ProPVPFightInfo FightInfo
        {
            get => _FightInfo;
            set => _FightInfo = value;
        }
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoMember(3, IsRequired = false, Name = @"DropInfo", DataFormat = DataFormat.Default)]
        public global::Quaterex.ProjectM.Protocol.ProPVPFightDropInfo DropInfo
        {
            get => _DropInfo;
            set => _DropInfo = value;
        }
        [ProtoMember(6, Name = @"PlayerList", DataFormat = DataFormat.Default)]
        public List<global::Quaterex.ProjectM.Protocol.ProDaoChangPlayerRankInfo> PlayerList
        {
            get => _PlayerList;
        }

        [global::System.ComponentModel.DefaultValue(default(long))]
        [ProtoMember(4, IsRequired = false, Name = @"SuperBuffEndTime", DataFormat = DataFormat.TwosComplement)]
        public long SuperBuffEndTime
        {
            get => _SuperBuffEndTime;
            set => _SuperBuffEndTime = value;
        }
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [ProtoMember(5, IsRequired = false, Name = @"ChallengeNumLeft", DataFormat = DataFormat.TwosComplement)]
        public uint ChallengeNumLeft
        {
            get => _ChallengeNumLeft;
            set => _ChallengeNumLeft = value;
        }
        [global::System.ComponentModel.DefaultValue(default(bool))]
        [ProtoMember(7, IsRequired = false, Name = @"SuperBuffOpen", DataFormat = DataFormat.Default)]
        public bool SuperBuffOpen
        {
            get => _SuperBuffOpen;
            set => _SuperBuffOpen = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006, CA1707
