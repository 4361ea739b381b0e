/*
 * Defines protobuf-net message contracts: plain data holders whose attributes fix each member's
 * tag number, wire format and required or optional handling. Scalar members are get/set properties
 * over a private backing field. Repeated members are read-only lists created with the object, and
 * the serializer fills them in place. Some classes nest others: lists of ProBattleSlotInfo,
 * ProDropItemInfo and ProJuxianzhuangLevelInfo are written as length-prefixed sub-messages. Every
 * class implements IExtensible, so tags it does not declare are kept and written back out when a
 * read message is serialized again.
 */
namespace Quaterex.ProjectM.Protocol {
    using System;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Result carries tag 1 but is declared last. protobuf-net identifies fields by tag number, not
    /// by declaration order, so reordering members leaves the wire layout unchanged; changing a tag
    /// number breaks it.
    /// </summary>
    [Serializable, ProtoContract(Name="ProPVPRecordListBriefInfo")]
    public class ProPVPRecordListBriefInfo : IExtensible
    {
        /// <summary>
        /// Backing field for Result (tag 1); its attribute sits on the property near the end of the
        /// class.
        /// </summary>
        private int _Result;
        private ulong _InstanceId;
        /// <summary>
        /// IsRequired=true writes the value even when it is zero, so tag 2 is always present.
        /// TwosComplement on a ulong is a plain varint: an id of 300 takes two bytes, and values
        /// near the top of the range take ten.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="InstanceId", DataFormat=DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return this._InstanceId; }
            set { this._InstanceId = value; }
        }

        private int _SelfTeamId;
        /// <summary>
        /// TwosComplement writes an int as a varint without zigzag. A team id of 0 or 1 costs one
        /// byte; a negative value such as -1 is sign-extended and costs ten.
        /// </summary>
        [ProtoMember(3, IsRequired=true, Name="SelfTeamId", DataFormat=DataFormat.TwosComplement)]
        public int SelfTeamId
        {
            get { return this._SelfTeamId; }
            set { this._SelfTeamId = value; }
        }

        private uint _PlayerLevel0;
        /// <summary>
        /// uint as a plain varint: it cannot be negative, and levels below 128 fit in one byte.
        /// </summary>
        [ProtoMember(4, IsRequired=true, Name="PlayerLevel0", DataFormat=DataFormat.TwosComplement)]
        public uint PlayerLevel0
        {
            get { return this._PlayerLevel0; }
            set { this._PlayerLevel0 = value; }
        }

        private string _PlayerName0;
        /// <summary>
        /// DataFormat.Default writes the string as a length-prefixed UTF-8 field.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = "PlayerName0", DataFormat = DataFormat.Default)]
        public string PlayerName0
        {
            get { return this._PlayerName0; }
            set { this._PlayerName0 = value; }
        }

        private int _Team0LeaderCardId;
        [ProtoMember(6, IsRequired=true, Name="Team0LeaderCardId", DataFormat=DataFormat.TwosComplement)]
        public int Team0LeaderCardId
        {
            get { return this._Team0LeaderCardId; }
            set { this._Team0LeaderCardId = value; }
        }

        private uint _PlayerLevel1;
        [ProtoMember(7, IsRequired=true, Name="PlayerLevel1", DataFormat=DataFormat.TwosComplement)]
        public uint PlayerLevel1
        {
            get { return this._PlayerLevel1; }
            set { this._PlayerLevel1 = value; }
        }

        private string _PlayerName1;
        [ProtoMember(8, IsRequired = true, Name = "PlayerName1", DataFormat = DataFormat.Default)]
        public string PlayerName1
        {
            get { return this._PlayerName1; }
            set { this._PlayerName1 = value; }
        }

        private int _Team1LeaderCardId;
        [ProtoMember(9, IsRequired=true, Name="Team1LeaderCardId", DataFormat=DataFormat.TwosComplement)]
        public int Team1LeaderCardId
        {
            get { return this._Team1LeaderCardId; }
            set { this._Team1LeaderCardId = value; }
        }

        private long _FightTime;
        /// <summary>
        /// Required, so a zero time is still written. The class does not check the value's range or
        /// unit.
        /// </summary>
        [ProtoMember(10, IsRequired=true, Name="FightTime", DataFormat=DataFormat.TwosComplement)]
        public long FightTime
        {
            get { return this._FightTime; }
            set { this._FightTime = value; }
        }

        private int _PVPFightType;
        [ProtoMember(11, IsRequired=true, Name="PVPFightType", DataFormat=DataFormat.TwosComplement)]
        public int PVPFightType
        {
            get { return this._PVPFightType; }
            set { this._PVPFightType = value; }
        }

        private int _RecordParam;
        /// <summary>
        /// With IsRequired=false and DefaultValue(0), a value of 0 is left out when writing. If the
        /// tag is absent, the backing field keeps its initial 0. Setting 5 writes tag 12; setting 0
        /// writes nothing, and the reader still sees 0.
        /// </summary>
        [ProtoMember(12, IsRequired = false, Name = "RecordParam", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int RecordParam
        {
            get { return this._RecordParam; }
            set { this._RecordParam = value; }
        }

        private int _RecordParam2;
        /// <summary>
        /// Same omit-when-zero rule as RecordParam, under tag 13.
        /// </summary>
        [ProtoMember(13, IsRequired = false, Name = "RecordParam2", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int RecordParam2
        {
            get { return this._RecordParam2; }
            set { this._RecordParam2 = value; }
        }

        private int _RecordParam3;
        /// <summary>
        /// Same omit-when-zero rule, under tag 14. An older message with none of tags 12 to 14
        /// reads back with all three at 0.
        /// </summary>
        [ProtoMember(14, IsRequired = false, Name = "RecordParam3", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int RecordParam3
        {
            get { return this._RecordParam3; }
            set { this._RecordParam3 = value; }
        }

        /// <summary>
        /// The tag number here, not the property's position, is what the serializer uses to place
        /// Result first on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="Result", DataFormat=DataFormat.TwosComplement)]
        public int Result
        {
            get { return this._Result; }
            set { this._Result = value; }
        }

        /// <summary>
        /// Explicit IExtensible implementation. The library calls it to store tags this class does
        /// not declare, so unknown fields read from input are written out again on the next
        /// serialize. With createIfMissing false it can return null when nothing was stored.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // The field is passed by ref so the helper can create the extension store on first use
            // and assign it into this instance.
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Stays null until an unknown field is read or an extension is requested with
        /// createIfMissing true.
        /// </summary>
        private IExtension extensionObject;
    }

    /// <summary>
    /// Both teams travel as separate repeated tags, 4 and 5. Which team an entry belongs to is
    /// carried by the list that holds it.
    /// </summary>
    [Serializable, ProtoContract(Name="ProPVPFightInfo")]
    public class ProPVPFightInfo : IExtensible
    {
        private int _Result;
        private ulong _InstanceId;
        [ProtoMember(2, IsRequired=true, Name="InstanceId", DataFormat=DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return this._InstanceId; }
            set { this._InstanceId = value; }
        }

        private int _RandomSeed;
        /// <summary>
        /// Required int, so a seed of 0 is still written. A negative seed costs ten bytes as a
        /// non-zigzag varint.
        /// </summary>
        [ProtoMember(3, IsRequired=true, Name="RandomSeed", DataFormat=DataFormat.TwosComplement)]
        public int RandomSeed
        {
            get { return this._RandomSeed; }
            set { this._RandomSeed = value; }
        }

        /// <summary>
        /// There is no setter: the list is created here and never replaced, so deserializing
        /// appends into it. Reading into an instance that already holds entries adds to them. Each
        /// entry is written as its own length-prefixed sub-message in list order; an empty list
        /// writes nothing.
        /// </summary>
        private readonly List<ProBattleSlotInfo> _Team0 = new List<ProBattleSlotInfo>();
        [ProtoMember(4, Name="Team0", DataFormat=DataFormat.Default)]
        public List<ProBattleSlotInfo> Team0
        {
            get { return this._Team0; }
        }

        private readonly List<ProBattleSlotInfo> _Team1 = new List<ProBattleSlotInfo>();
        /// <summary>
        /// Same rules as Team0, under tag 5. Entries keep their list order, so index 0 on the
        /// reader is the first entry the writer added.
        /// </summary>
        [ProtoMember(5, Name = "Team1", DataFormat = DataFormat.Default)]
        public List<ProBattleSlotInfo> Team1
        {
            get { return this._Team1; }
        }

        private long _FightTime;
        /// <summary>
        /// Required, so a zero time is still written.
        /// </summary>
        [ProtoMember(6, IsRequired=true, Name="FightTime", DataFormat=DataFormat.TwosComplement)]
        public long FightTime
        {
            get { return this._FightTime; }
            set { this._FightTime = value; }
        }
        /// <summary>
        /// Tag 1 again, declared after tags 2 to 6. Wire position follows the tag, not the
        /// declaration.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="Result", DataFormat=DataFormat.TwosComplement)]
        public int Result
        {
            get { return this._Result; }
            set { this._Result = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    /// <summary>
    /// Fields here are declared in tag order 1 to 7. All are required except BattleTeam, which,
    /// being a list, may be empty.
    /// </summary>
    [Serializable, ProtoContract(Name="ProKongfuRobPlayerInfo")]
    public class ProKongfuRobPlayerInfo : IExtensible
    {
        private string _PlayerUserId;
        /// <summary>
        /// Required string, written as length-prefixed UTF-8.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = "PlayerUserId", DataFormat = DataFormat.Default)]
        public string PlayerUserId
        {
            get { return this._PlayerUserId; }
            set { this._PlayerUserId = value; }
        }

        private uint _Index;
        /// <summary>
        /// Plain varint uint: an index of 0 is written as one byte, because the field is required.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="Index", DataFormat=DataFormat.TwosComplement)]
        public uint Index
        {
            get { return this._Index; }
            set { this._Index = value; }
        }

        private uint _PlayerLevel;
        [ProtoMember(3, IsRequired=true, Name="PlayerLevel", DataFormat=DataFormat.TwosComplement)]
        public uint PlayerLevel
        {
            get { return this._PlayerLevel; }
            set { this._PlayerLevel = value; }
        }

        private string _PlayerName;
        [ProtoMember(4, IsRequired = true, Name = "PlayerName", DataFormat = DataFormat.Default)]
        public string PlayerName
        {
            get { return this._PlayerName; }
            set { this._PlayerName = value; }
        }

        private readonly List<ProBattleSlotInfo> _BattleTeam = new List<ProBattleSlotInfo>();
        /// <summary>
        /// Read-only list filled in place during deserialization. Each slot is a separate tag-5
        /// sub-message, and list order is kept.
        /// </summary>
        [ProtoMember(5, Name = "BattleTeam", DataFormat = DataFormat.Default)]
        public List<ProBattleSlotInfo> BattleTeam
        {
            get { return this._BattleTeam; }
        }

        private bool _IsRobotNpc;
        /// <summary>
        /// A bool with DataFormat.Default is a varint 0 or 1. It is required, so false is still
        /// written.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = "IsRobotNpc", DataFormat = DataFormat.Default)]
        public bool IsRobotNpc
        {
            get { return this._IsRobotNpc; }
            set { this._IsRobotNpc = value; }
        }

        private int _RobSuccessRate;
        /// <summary>
        /// No range check is made in this class; any int round-trips unchanged, and a negative
        /// value costs ten bytes.
        /// </summary>
        [ProtoMember(7, IsRequired = true, Name = "RobSuccessRate", DataFormat = DataFormat.TwosComplement)]
        public int RobSuccessRate
        {
            get { return this._RobSuccessRate; }
            set { this._RobSuccessRate = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    /// <summary>
    /// The repeated tag 5 is declared before tags 3 and 4. Only the tag numbers matter to the
    /// serializer, so this order has no effect on the wire.
    /// </summary>
    [Serializable, ProtoContract(Name="ProPVEActiveInstanceInfo")]
    public class ProPVEActiveInstanceInfo : IExtensible
    {
        private int _ActiveInstanceId;
        /// <summary>
        /// Required int id, written even when zero.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="ActiveInstanceId", DataFormat=DataFormat.TwosComplement)]
        public int ActiveInstanceId
        {
            get { return this._ActiveInstanceId; }
            set { this._ActiveInstanceId = value; }
        }

        private bool _IsOpen;
        [ProtoMember(2, IsRequired=true, Name="IsOpen", DataFormat=DataFormat.Default)]
        public bool IsOpen
        {
            get { return this._IsOpen; }
            set { this._IsOpen = value; }
        }

        private readonly List<bool> _IsLevelPass = new List<bool>();
        /// <summary>
        /// List&lt;bool&gt; without IsPacked: each element is written as its own tag-5 varint of 0
        /// or 1, and the reader appends them in the order received. A list of three entries yields
        /// three tag-5 fields.
        /// </summary>
        [ProtoMember(5, Name = "IsLevelPass", DataFormat = DataFormat.Default)]
        public List<bool> IsLevelPass
        {
            get { return this._IsLevelPass; }
        }

        private int _RewardBonus;
        /// <summary>
        /// Optional with DefaultValue(0): a zero bonus is omitted, and a missing tag leaves the
        /// field at 0.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = "RewardBonus", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int RewardBonus
        {
            get { return this._RewardBonus; }
            set { this._RewardBonus = value; }
        }

        private int _ChallengeCountLeft;
        /// <summary>
        /// Same rule as RewardBonus. A reader cannot tell whether 0 was sent or the field was
        /// absent.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = "ChallengeCountLeft", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int ChallengeCountLeft
        {
            get { return this._ChallengeCountLeft; }
            set { this._ChallengeCountLeft = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    /// <summary>
    /// Two required fields. Both are written even when they are 0 and false.
    /// </summary>
    [Serializable, ProtoContract(Name="ProRechargeInfo")]
    public class ProRechargeInfo : IExtensible
    {
        private int _RechargeConfigId;
        [ProtoMember(1, IsRequired = true, Name = "RechargeConfigId", DataFormat = DataFormat.TwosComplement)]
        public int RechargeConfigId
        {
            get { return this._RechargeConfigId; }
            set { this._RechargeConfigId = value; }
        }

        private bool _HasRecharged;
        [ProtoMember(2, IsRequired = true, Name = "HasRecharged", DataFormat = DataFormat.Default)]
        public bool HasRecharged
        {
            get { return this._HasRecharged; }
            set { this._HasRecharged = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    /// <summary>
    /// Two required fields. SignInDay is written even when zero, and HasSignIn even when false.
    /// </summary>
    [Serializable, ProtoContract(Name="ProSignInInfo")]
    public class ProSignInInfo : IExtensible
    {
        private int _SignInDay;
        [ProtoMember(1, IsRequired = true, Name = "SignInDay", DataFormat = DataFormat.TwosComplement)]
        public int SignInDay
        {
            get { return this._SignInDay; }
            set { this._SignInDay = value; }
        }

        private bool _HasSignIn;
        [ProtoMember(2, IsRequired = true, Name = "HasSignIn", DataFormat = DataFormat.Default)]
        public bool HasSignIn
        {
            get { return this._HasSignIn; }
            set { this._HasSignIn = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    /// <summary>
    /// All three fields are required and are written even at 0 or false.
    /// </summary>
    [Serializable, ProtoContract(Name="ProDailyTaskInfo")]
    public class ProDailyTaskInfo : IExtensible
    {
        private int _Type;
        [ProtoMember(1, IsRequired=true, Name="Type", DataFormat=DataFormat.TwosComplement)]
        public int Type
        {
            get { return this._Type; }
            set { this._Type = value; }
        }

        private int _CompletedNumToday;
        [ProtoMember(2, IsRequired=true, Name="CompletedNumToday", DataFormat=DataFormat.TwosComplement)]
        public int CompletedNumToday
        {
            get { return this._CompletedNumToday; }
            set { this._CompletedNumToday = value; }
        }

        private bool _HasRewarded;
        [ProtoMember(3, IsRequired=true, Name="HasRewarded", DataFormat=DataFormat.Default)]
        public bool HasRewarded
        {
            get { return this._HasRewarded; }
            set { this._HasRewarded = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    /// <summary>
    /// LevelId, InstanceId and IsCompleted are always written. MonsterLevel and FightPower are
    /// optional and omitted when they are zero.
    /// </summary>
    [Serializable, ProtoContract(Name="ProJuxianzhuangLevelInfo")]
    public class ProJuxianzhuangLevelInfo : IExtensible
    {
        private int _LevelId;
        [ProtoMember(1, IsRequired=true, Name="LevelId", DataFormat=DataFormat.TwosComplement)]
        public int LevelId
        {
            get { return this._LevelId; }
            set { this._LevelId = value; }
        }

        private int _InstanceId;
        /// <summary>
        /// Declared int here, so its range is that of int, unlike the ulong InstanceId in the mail
        /// and PVP classes.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="InstanceId", DataFormat=DataFormat.TwosComplement)]
        public int InstanceId
        {
            get { return this._InstanceId; }
            set { this._InstanceId = value; }
        }

        private bool _IsCompleted;
        [ProtoMember(3, IsRequired=true, Name="IsCompleted", DataFormat=DataFormat.Default)]
        public bool IsCompleted
        {
            get { return this._IsCompleted; }
            set { this._IsCompleted = value; }
        }

        private int _MonsterLevel;
        /// <summary>
        /// Omitted when 0. A message without tag 4 reads back as 0 because the field starts at 0.
        /// </summary>
        [ProtoMember(4, IsRequired=false, Name="MonsterLevel", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int MonsterLevel
        {
            get { return this._MonsterLevel; }
            set { this._MonsterLevel = value; }
        }

        private int _FightPower;
        /// <summary>
        /// Same omit-when-zero rule as MonsterLevel, under tag 5.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = "FightPower", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int FightPower
        {
            get { return this._FightPower; }
            set { this._FightPower = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    [Serializable, ProtoContract(Name="ProJuxianzhuangActiveInfo")]
    public class ProJuxianzhuangActiveInfo : IExtensible
    {
        private readonly List<int> _InstanceIdList = new List<int>();
        /// <summary>
        /// Each id is written as its own tag-1 varint, not packed. Negative ids cost ten bytes
        /// each, and the list is appended to in place on read.
        /// </summary>
        [ProtoMember(1, Name="InstanceIdList", DataFormat=DataFormat.TwosComplement)]
        public List<int> InstanceIdList
        {
            get { return this._InstanceIdList; }
        }

        private long _ActiveStartTime;
        /// <summary>
        /// Start and end are independent required longs. The class does not check that the end
        /// comes after the start.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="ActiveStartTime", DataFormat=DataFormat.TwosComplement)]
        public long ActiveStartTime
        {
            get { return this._ActiveStartTime; }
            set { this._ActiveStartTime = value; }
        }

        private long _ActiveEndTime;
        [ProtoMember(3, IsRequired=true, Name="ActiveEndTime", DataFormat=DataFormat.TwosComplement)]
        public long ActiveEndTime
        {
            get { return this._ActiveEndTime; }
            set { this._ActiveEndTime = value; }
        }

        private int _ChallengeNumLeft;
        /// <summary>
        /// Required, so a count of 0 is still written. The class places no floor at zero.
        /// </summary>
        [ProtoMember(4, IsRequired=true, Name="ChallengeNumLeft", DataFormat=DataFormat.TwosComplement)]
        public int ChallengeNumLeft
        {
            get { return this._ChallengeNumLeft; }
            set { this._ChallengeNumLeft = value; }
        }

        private int _ChallengeNumSupply;
        /// <summary>
        /// Required int, written even when zero.
        /// </summary>
        [ProtoMember(5, IsRequired=true, Name="ChallengeNumSupply", DataFormat=DataFormat.TwosComplement)]
        public int ChallengeNumSupply
        {
            get { return this._ChallengeNumSupply; }
            set { this._ChallengeNumSupply = value; }
        }

        private readonly List<ProJuxianzhuangLevelInfo> _LevelInfo = new List<ProJuxianzhuangLevelInfo>();
        /// <summary>
        /// Each level entry is a length-prefixed sub-message under tag 6, read back in the same
        /// order. The list is never replaced, only filled.
        /// </summary>
        [ProtoMember(6, Name = "LevelInfo", DataFormat = DataFormat.Default)]
        public List<ProJuxianzhuangLevelInfo> LevelInfo
        {
            get { return this._LevelInfo; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    /// <summary>
    /// Summary form of a mail. InstanceId, ConfigId and IsRead also appear under the same tags 1 to
    /// 3 in ProMailDetailInfo, while tag 6 here and tag 4 there both hold Title.
    /// </summary>
    [Serializable, ProtoContract(Name="ProMailBriefInfo")]
    public class ProMailBriefInfo : IExtensible
    {
        private ulong _InstanceId;
        /// <summary>
        /// Required ulong id written as a plain varint.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="InstanceId", DataFormat=DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return this._InstanceId; }
            set { this._InstanceId = value; }
        }

        private int _ConfigId;
        [ProtoMember(2, IsRequired=true, Name="ConfigId", DataFormat=DataFormat.TwosComplement)]
        public int ConfigId
        {
            get { return this._ConfigId; }
            set { this._ConfigId = value; }
        }

        private bool _IsRead;
        [ProtoMember(3, IsRequired=true, Name="IsRead", DataFormat=DataFormat.Default)]
        public bool IsRead
        {
            get { return this._IsRead; }
            set { this._IsRead = value; }
        }

        private bool _IsAttach;
        /// <summary>
        /// Required bool, so false is still written as a varint 0.
        /// </summary>
        [ProtoMember(4, IsRequired=true, Name="IsAttach", DataFormat=DataFormat.Default)]
        public bool IsAttach
        {
            get { return this._IsAttach; }
            set { this._IsAttach = value; }
        }

        private long _SendTime;
        /// <summary>
        /// Required long; a send time of 0 is still written.
        /// </summary>
        [ProtoMember(5, IsRequired=true, Name="SendTime", DataFormat=DataFormat.TwosComplement)]
        public long SendTime
        {
            get { return this._SendTime; }
            set { this._SendTime = value; }
        }

        /// <summary>
        /// The initializer matches DefaultValue(""). An empty title is not written, and a message
        /// without tag 6 leaves Title as "" rather than null.
        /// </summary>
        private string _Title=string.Empty;
        [ProtoMember(6, IsRequired = false, Name = "Title", DataFormat = DataFormat.Default), DefaultValue("")]
        public string Title
        {
            get { return this._Title; }
            set { this._Title = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    [Serializable, ProtoContract(Name="ProMailDetailInfo")]
    public class ProMailDetailInfo : IExtensible
    {
        private ulong _InstanceId;
        /// <summary>
        /// Required ulong id, written as a plain varint.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="InstanceId", DataFormat=DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return this._InstanceId; }
            set { this._InstanceId = value; }
        }

        private int _ConfigId;
        [ProtoMember(2, IsRequired=true, Name="ConfigId", DataFormat=DataFormat.TwosComplement)]
        public int ConfigId
        {
            get { return this._ConfigId; }
            set { this._ConfigId = value; }
        }

        private bool _IsRead;
        [ProtoMember(3, IsRequired=true, Name="IsRead", DataFormat=DataFormat.Default)]
        public bool IsRead
        {
            get { return this._IsRead; }
            set { this._IsRead = value; }
        }

        private string _Title=string.Empty;
        /// <summary>
        /// Same empty-string default as in the brief form. An empty title is omitted, and an absent
        /// tag reads back as "".
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = "Title", DataFormat = DataFormat.Default), DefaultValue("")]
        public string Title
        {
            get { return this._Title; }
            set { this._Title = value; }
        }

        private string _Content=string.Empty;
        /// <summary>
        /// Starts as "" to match DefaultValue(""), so an empty body is not sent and a missing tag
        /// yields "" instead of null.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = "Content", DataFormat = DataFormat.Default), DefaultValue("")]
        public string Content
        {
            get { return this._Content; }
            set { this._Content = value; }
        }

        private int _GotoFunction;
        /// <summary>
        /// Optional, with 0 omitted. The class does not check the value against any set of
        /// functions.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = "GotoFunction", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int GotoFunction
        {
            get { return this._GotoFunction; }
            set { this._GotoFunction = value; }
        }

        private readonly List<ProDropItemInfo> _Attachment = new List<ProDropItemInfo>();
        /// <summary>
        /// Attachments are separate tag-7 sub-messages in list order. A mail with none writes no
        /// tag 7, and the list reads back empty.
        /// </summary>
        [ProtoMember(7, Name = "Attachment", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> Attachment
        {
            get { return this._Attachment; }
        }

        private bool _DeleteAfterRead;
        /// <summary>
        /// The default false matches the field's initial value. Only true is written as tag 8;
        /// false or absence reads back as false.
        /// </summary>
        [ProtoMember(8, IsRequired = false, Name = "DeleteAfterRead", DataFormat = DataFormat.Default), DefaultValue(false)]
        public bool DeleteAfterRead
        {
            get { return this._DeleteAfterRead; }
            set { this._DeleteAfterRead = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    /// <summary>
    /// Three required fields. Rank and Score are written even when zero.
    /// </summary>
    [Serializable, ProtoContract(Name="ProScoreRank")]
    public class ProScoreRank : IExtensible
    {
        private int _Rank;
        [ProtoMember(1, IsRequired = true, Name = "Rank", DataFormat = DataFormat.TwosComplement)]
        public int Rank
        {
            get { return this._Rank; }
            set { this._Rank = value; }
        }

        private string _Name;
        [ProtoMember(2, IsRequired = true, Name = "Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        private int _Score;
        [ProtoMember(3, IsRequired = true, Name = "Score", DataFormat = DataFormat.TwosComplement)]
        public int Score
        {
            get { return this._Score; }
            set { this._Score = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
    }

    /// <summary>
    /// State is an int here. The nested Types enum names values for it, and TaskId, CompleteTime
    /// and CompleteStar are optional fields omitted at their zero defaults.
    /// </summary>
    [Serializable, ProtoContract(Name="ProSFExpressTaskSlotInfo")]
    public class ProSFExpressTaskSlotInfo : IExtensible
    {
        private int _Index;
        [ProtoMember(1, IsRequired=true, Name="Index", DataFormat=DataFormat.TwosComplement)]
        public int Index
        {
            get { return this._Index; }
            set { this._Index = value; }
        }

        private int _State;
        /// <summary>
        /// Plain int on the wire. Comparing it with the Types.StateType constants needs a cast,
        /// because no enum type is used for the property.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="State", DataFormat=DataFormat.TwosComplement)]
        public int State
        {
            get { return this._State; }
            set { this._State = value; }
        }

        private int _TaskId;
        /// <summary>
        /// Omitted when 0, so a slot with no task id set sends no tag 3.
        /// </summary>
        [ProtoMember(3, IsRequired=false, Name="TaskId", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int TaskId
        {
            get { return this._TaskId; }
            set { this._TaskId = value; }
        }

        private readonly List<ulong> _CardInsId = new List<ulong>();
        /// <summary>
        /// Each card instance id is written as its own tag-4 varint, not packed, and appended in
        /// order on read.
        /// </summary>
        [ProtoMember(4, Name="CardInsId", DataFormat=DataFormat.TwosComplement)]
        public List<ulong> CardInsId
        {
            get { return this._CardInsId; }
        }

        private long _CompleteTime;
        /// <summary>
        /// The (long) cast picks the long overload of DefaultValueAttribute, so the stored default
        /// is a boxed long matching the property's type. A bare 0 would store a boxed int instead.
        /// </summary>
        [ProtoMember(5, IsRequired=false, Name="CompleteTime", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0)]
        public long CompleteTime
        {
            get { return this._CompleteTime; }
            set { this._CompleteTime = value; }
        }

        private int _CompleteStar;
        /// <summary>
        /// Omitted when 0, as with TaskId.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = "CompleteStar", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int CompleteStar
        {
            get { return this._CompleteStar; }
            set { this._CompleteStar = value; }
        }

        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        /// <summary>
        /// Items are tag-7 sub-messages kept in list order. The list is read-only and filled in
        /// place.
        /// </summary>
        [ProtoMember(7, Name = "ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet
        {
            get { return this._ItemGet; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private IExtension extensionObject;

        /// <summary>
        /// The values of State beyond SFExpressTaskState: a finished slot is Completed, and
        /// TakenReward follows once its items are taken.
        /// </summary>
        public static class Types
        {
            public enum StateType
            {
                /// <summary>
                /// The cast to int lets this member take the value of the config enum's Complete
                /// member. The constant therefore follows whatever value that config enum assigns.
                /// </summary>
                StateType_Completed = (int)Quaterex.ProjectM.Config.SFExpressTaskState.SFExpressTaskState_Complete,
                /// <summary>
                /// A literal rather than a config value. It must differ from the Completed value
                /// above for the two states to be told apart when State is compared against them.
                /// </summary>
                StateType_TakenReward = 4,
            }
        }
    }
}
