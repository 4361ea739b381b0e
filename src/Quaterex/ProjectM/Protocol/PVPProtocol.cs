namespace Quaterex.ProjectM.Protocol
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::ProtoBuf;

    
    /// <summary>
    /// This request has no fields, so it serializes to an empty payload and the message type alone
    /// carries its meaning. The extension object keeps any fields a newer peer sends so they
    /// survive a read and rewrite.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="ArenaInfoReq")]
    [global::System.Serializable]
    public class ArenaInfoReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds unknown fields read from the wire so they are written back out unchanged. Every
        /// message here keeps one for that reason.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        public ArenaInfoReq() {}
        
        /// <summary>
        /// Explicit interface implementation, so the extension data is reachable only through
        /// IExtensible and not as a public member.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// The Name in the contract attribute, not the class name, is the message name. The tag numbers
    /// below are the wire identity of each field, so renumbering breaks compatibility with any peer
    /// built from the same schema.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="ArenaInfoAck")]
    [global::System.Serializable]
    public class ArenaInfoAck : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A uint with TwosComplement is sent as a plain varint, so values stay non-negative and
        /// small counts take one byte.
        /// </summary>
        private uint _ChallengeNumLeft;
        /// <summary>
        /// The list is readonly and has no setter, so protobuf-net adds decoded items to this
        /// existing instance. Decoding into a reused object appends rather than replaces, and a
        /// message with no entries leaves it empty, never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ProArenaPlayerRankInfo> _PlayerNearby = new global::System.Collections.Generic.List<ProArenaPlayerRankInfo>();
        /// <summary>
        /// IsRequired makes protobuf-net always write this field, even when it is zero, so the
        /// receiver can tell zero from a missing value.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="ChallengeNumLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ChallengeNumLeft
        {
            get { return this._ChallengeNumLeft; }
            set { this._ChallengeNumLeft = value; }
        }
        /// <summary>
        /// A repeated field with no IsRequired. Zero entries put nothing on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, Name="PlayerNearby", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProArenaPlayerRankInfo> PlayerNearby
        {
            get { return this._PlayerNearby; }
        }
  
        private int _CurrentRank;
        /// <summary>
        /// A signed int with TwosComplement; a negative value is sign-extended and takes ten bytes
        /// as a varint.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name="CurrentRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentRank
        {
            get { return this._CurrentRank; }
            set { this._CurrentRank = value; }
        }
        private int _ChallengeNumSupply;
        /// <summary>
        /// Signed, unlike ChallengeNumLeft, so the two counters do not share a range.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = true, Name="ChallengeNumSupply", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ChallengeNumSupply
        {
            get { return this._ChallengeNumSupply; }
            set { this._ChallengeNumSupply = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
  
    [global::ProtoBuf.ProtoContractAttribute(Name="ArenaPVPFightReq")]
    [global::System.Serializable]
    public class ArenaPVPFightReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, so a null string here cannot be serialized; set it before sending.
        /// </summary>
        private string _PlayerUserId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="PlayerUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string PlayerUserId
        {
            get { return this._PlayerUserId; }
            set { this._PlayerUserId = value; }
        }
        private int _Rank;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name="Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Rank
        {
            get { return this._Rank; }
            set { this._Rank = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
  
    [global::ProtoBuf.ProtoContractAttribute(Name="ArenaPVPFightAck")]
    [global::System.Serializable]
    public class ArenaPVPFightAck : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required result code. It is always present, while the optional fields after it may all
        /// be absent.
        /// </summary>
        private int _Result;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return this._Result; }
            set { this._Result = value; }
        }
        /// <summary>
        /// Optional with DefaultValue 0, so a value of 0 is never written and reads back as 0. A
        /// receiver cannot tell "rank 0" from "not sent".
        /// </summary>
        private int _OldRank = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name="OldRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int OldRank
        {
            get { return this._OldRank; }
            set { this._OldRank = value; }
        }
        /// <summary>
        /// Same rule as OldRank: 0 is omitted on the wire.
        /// </summary>
        private int _OldHighestRank = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name="OldHighestRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int OldHighestRank
        {
            get { return this._OldHighestRank; }
            set { this._OldHighestRank = value; }
        }
        /// <summary>
        /// Same rule as OldRank: 0 is omitted on the wire.
        /// </summary>
        private int _NewRank = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name="NewRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int NewRank
        {
            get { return this._NewRank; }
            set { this._NewRank = value; }
        }
        /// <summary>
        /// Optional here but required in ArenaInfoAck, so code reading this reply must accept 0 as
        /// possibly absent.
        /// </summary>
        private uint _ChallengeNumLeft = default(uint);
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name="ChallengeNumLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ChallengeNumLeft
        {
            get { return this._ChallengeNumLeft; }
            set { this._ChallengeNumLeft = value; }
        }
        /// <summary>
        /// Optional sub-message with default null. When null it is skipped on write, and after a
        /// read it stays null unless the sender included it, so check it before use.
        /// </summary>
        private ProPVPFightInfo _FightInfo = null;
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name="FightInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ProPVPFightInfo FightInfo
        {
            get { return this._FightInfo; }
            set { this._FightInfo = value; }
        }
        /// <summary>
        /// Null when the sender leaves it out. Handle it the same way as FightInfo.
        /// </summary>
        private ProPVPFightDropInfo _DropInfo = null;
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name="DropInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ProPVPFightDropInfo DropInfo
        {
            get { return this._DropInfo; }
            set { this._DropInfo = value; }
        }
        /// <summary>
        /// Optional; 0 is not sent, so 0 and "no award" read the same.
        /// </summary>
        private int _HighestRankAward = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name="HighestRankAward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int HighestRankAward
        {
            get { return this._HighestRankAward; }
            set { this._HighestRankAward = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Empty request; only the message type matters.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="ArenaTopRankReq")]
    [global::System.Serializable]
    public class ArenaTopRankReq : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        public ArenaTopRankReq() {}
        
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContractAttribute(Name="ArenaTopRankAck")]
    [global::System.Serializable]
    public class ArenaTopRankAck : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly list filled in place on read. It is empty, not null, when no players are sent.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ProArenaPlayerRankInfo> _TopPlayers = new global::System.Collections.Generic.List<ProArenaPlayerRankInfo>();
        [global::ProtoBuf.ProtoMemberAttribute(1, Name="TopPlayers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProArenaPlayerRankInfo> TopPlayers
        {
            get { return this._TopPlayers; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
  
    [global::ProtoBuf.ProtoContractAttribute(Name="PVPRecordListReq")]
    [global::System.Serializable]
    public class PVPRecordListReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, so the fight type is always sent even when it is 0.
        /// </summary>
        private int _PVPFightType;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="PVPFightType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PVPFightType
        {
            get { return this._PVPFightType; }
            set { this._PVPFightType = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContractAttribute(Name="PVPRecordListAck")]
    [global::System.Serializable]
    public class PVPRecordListAck : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly list filled in place on read. It is empty when there are no records.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ProPVPRecordListBriefInfo> _RecordList = new global::System.Collections.Generic.List<ProPVPRecordListBriefInfo>();
        [global::ProtoBuf.ProtoMemberAttribute(1, Name="RecordList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProPVPRecordListBriefInfo> RecordList
        {
            get { return this._RecordList; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
  
    [global::ProtoBuf.ProtoContractAttribute(Name="PVPRecordReplayReq")]
    [global::System.Serializable]
    public class PVPRecordReplayReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A ulong sent as a varint; values of 2^63 and above take ten bytes.
        /// </summary>
        private ulong _InstanceId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="InstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return this._InstanceId; }
            set { this._InstanceId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContractAttribute(Name="PVPRecordReplayAck")]
    [global::System.Serializable]
    public class PVPRecordReplayAck : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required sub-message. Serializing with it null cannot produce a valid message, so always
        /// assign it.
        /// </summary>
        private ProPVPFightInfo _Record;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="Record", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public ProPVPFightInfo Record
        {
            get { return this._Record; }
            set { this._Record = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Server-sent notice with a single required field and no reply type.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="PVPFightNewRecordNtf")]
    [global::System.Serializable]
    public class PVPFightNewRecordNtf : global::ProtoBuf.IExtensible
    {
        private int _PVPFightType;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="PVPFightType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PVPFightType
        {
            get { return this._PVPFightType; }
            set { this._PVPFightType = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Empty request; only the message type matters.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="ArenaChallengeNumRefreshReq")]
    [global::System.Serializable]
    public class ArenaChallengeNumRefreshReq : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        public ArenaChallengeNumRefreshReq() {}
        
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContractAttribute(Name="ArenaChallengeNumRefreshAck")]
    [global::System.Serializable]
    public class ArenaChallengeNumRefreshAck : global::ProtoBuf.IExtensible
    {
        private int _Result;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return this._Result; }
            set { this._Result = value; }
        }
        /// <summary>
        /// Optional, so a supply of 0 is not written and reads back as 0.
        /// </summary>
        private int _ChallengeNumSupply = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name="ChallengeNumSupply", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ChallengeNumSupply
        {
            get { return this._ChallengeNumSupply; }
            set { this._ChallengeNumSupply = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContractAttribute(Name="PVPRecordShareReq")]
    [global::System.Serializable]
    public class PVPRecordShareReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Same identifier form as PVPRecordReplayReq.InstanceId.
        /// </summary>
        private ulong _InstanceId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="InstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return this._InstanceId; }
            set { this._InstanceId = value; }
        }
        /// <summary>
        /// Both share flags are required, so each is written even when false.
        /// </summary>
        private bool _ShareToWorld;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name="ShareToWorld", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ShareToWorld
        {
            get { return this._ShareToWorld; }
            set { this._ShareToWorld = value; }
        }
        private bool _ShareToGuild;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name="ShareToGuild", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ShareToGuild
        {
            get { return this._ShareToGuild; }
            set { this._ShareToGuild = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContractAttribute(Name="PVPRecordShareAck")]
    [global::System.Serializable]
    public class PVPRecordShareAck : global::ProtoBuf.IExtensible
    {
        private int _Result;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return this._Result; }
            set { this._Result = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Both fields are required and are always sent, including 0.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="KongfuRobPlayerListReq")]
    [global::System.Serializable]
    public class KongfuRobPlayerListReq : global::ProtoBuf.IExtensible
    {
        private int _KongfuId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="KongfuId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int KongfuId
        {
            get { return this._KongfuId; }
            set { this._KongfuId = value; }
        }
        private int _KongfuFragmentIndex;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name="KongfuFragmentIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int KongfuFragmentIndex
        {
            get { return this._KongfuFragmentIndex; }
            set { this._KongfuFragmentIndex = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContractAttribute(Name="KongfuRobPlayerListAck")]
    [global::System.Serializable]
    public class KongfuRobPlayerListAck : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly list filled in place. It is empty when no players are sent.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ProKongfuRobPlayerInfo> _PlayerList = new global::System.Collections.Generic.List<ProKongfuRobPlayerInfo>();
        [global::ProtoBuf.ProtoMemberAttribute(1, Name="PlayerList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProKongfuRobPlayerInfo> PlayerList
        {
            get { return this._PlayerList; }
        }
    
        /// <summary>
        /// Required uint, always written. Its form matches the optional BonusTaken in
        /// KongfuRobWinningStreakBonusAck.
        /// </summary>
        private uint _BonusTaken;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name="BonusTaken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint BonusTaken
        {
            get { return this._BonusTaken; }
            set { this._BonusTaken = value; }
        }
        /// <summary>
        /// Required here but optional in KognfuRobPVPFightAck, where 0 is not sent.
        /// </summary>
        private int _WinningStreakCount;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name="WinningStreakCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int WinningStreakCount
        {
            get { return this._WinningStreakCount; }
            set { this._WinningStreakCount = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Empty request; only the message type matters.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="KongfuRobRefreshReq")]
    [global::System.Serializable]
    public class KongfuRobRefreshReq : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        public KongfuRobRefreshReq() {}
  
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// The contract Name is spelled as it stands and must match the peer, so keep it when renaming
    /// the class.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="KognfuRobPVPFightReq")]
    [global::System.Serializable]
    public class KognfuRobPVPFightReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This message's only field uses tag 2. The wire form depends on that number, not on the
        /// field's position, so keep it as is.
        /// </summary>
        private uint _Index;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name="Index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Index
        {
            get { return this._Index; }
            set { this._Index = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Every field after Result is optional and is null or 0 when not sent.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="KognfuRobPVPFightAck")]
    [global::System.Serializable]
    public class KognfuRobPVPFightAck : global::ProtoBuf.IExtensible
    {
        private int _Result;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return this._Result; }
            set { this._Result = value; }
        }
        private ProPVPFightInfo _FightInfo = null;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name="FightInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ProPVPFightInfo FightInfo
        {
            get { return this._FightInfo; }
            set { this._FightInfo = value; }
        }
        private ProPVPFightDropInfo _DropInfo = null;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name="DropInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ProPVPFightDropInfo DropInfo
        {
            get { return this._DropInfo; }
            set { this._DropInfo = value; }
        }
        /// <summary>
        /// Null unless the sender included a fragment.
        /// </summary>
        private ProDropItemInfo _KongfuFragment = null;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name="KongfuFragment", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ProDropItemInfo KongfuFragment
        {
            get { return this._KongfuFragment; }
            set { this._KongfuFragment = value; }
        }
        private int _WinningStreakCount = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name="WinningStreakCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int WinningStreakCount
        {
            get { return this._WinningStreakCount; }
            set { this._WinningStreakCount = value; }
        }
        /// <summary>
        /// A long sent as a varint. Because the default is 0, a value of 0 is never written and
        /// reads as 0.
        /// </summary>
        private long _AvoidFightEndTime = default(long);
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name="AvoidFightEndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long AvoidFightEndTime
        {
            get { return this._AvoidFightEndTime; }
            set { this._AvoidFightEndTime = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Unlike KognfuRobPVPFightReq, Index here uses tag 1. The two requests are not wire-compatible
    /// with each other.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="KognfuContinueRobPVPFightReq")]
    [global::System.Serializable]
    public class KognfuContinueRobPVPFightReq : global::ProtoBuf.IExtensible
    {
        private uint _Index;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="Index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Index
        {
            get { return this._Index; }
            set { this._Index = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContractAttribute(Name="KognfuContinueRobPVPFightAck")]
    [global::System.Serializable]
    public class KognfuContinueRobPVPFightAck : global::ProtoBuf.IExtensible
    {
        private int _Result;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return this._Result; }
            set { this._Result = value; }
        }
        /// <summary>
        /// Readonly list of nested RobResultInfo, filled in place on read. It is empty when nothing
        /// is sent.
        /// </summary>
        private readonly global::System.Collections.Generic.List<RobResultInfo> _FightDropInfo = new global::System.Collections.Generic.List<RobResultInfo>();
        [global::ProtoBuf.ProtoMemberAttribute(2, Name="FightDropInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<RobResultInfo> FightDropInfo
        {
            get { return this._FightDropInfo; }
        }

        /// <summary>
        /// Nested contract. Its contract Name is what protobuf-net records, not the enclosing class
        /// path.
        /// </summary>
        [global::ProtoBuf.ProtoContractAttribute(Name="RobResultInfo")]
        [global::System.Serializable]
        public class RobResultInfo : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Each entry's sub-messages are optional and may be null independently of each other.
            /// </summary>
            private ProPVPFightDropInfo _DropInfo = null;
            [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name="DropInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public ProPVPFightDropInfo DropInfo
            {
                get { return this._DropInfo; }
                set { this._DropInfo = value; }
            }
            private ProDropItemInfo _KongfuFragment = null;
            [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name="KongfuFragment", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public ProDropItemInfo KongfuFragment
            {
                get { return this._KongfuFragment; }
                set { this._KongfuFragment = value; }
            }
            /// <summary>
            /// Optional; index 0 is never written and reads back as 0, the same as absent.
            /// </summary>
            private int _RandomDropChooseIndex = default(int);
            [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name="RandomDropChooseIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int RandomDropChooseIndex
            {
                get { return this._RandomDropChooseIndex; }
                set { this._RandomDropChooseIndex = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContractAttribute(Name="KongfuRobWinningStreakBonusReq")]
    [global::System.Serializable]
    public class KongfuRobWinningStreakBonusReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required uint, always sent, including 0.
        /// </summary>
        private uint _BonusIndex;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="BonusIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint BonusIndex
        {
            get { return this._BonusIndex; }
            set { this._BonusIndex = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    [global::ProtoBuf.ProtoContractAttribute(Name="KongfuRobWinningStreakBonusAck")]
    [global::System.Serializable]
    public class KongfuRobWinningStreakBonusAck : global::ProtoBuf.IExtensible
    {
        private int _Result;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name="Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return this._Result; }
            set { this._Result = value; }
        }
        /// <summary>
        /// Readonly list filled in place. It is empty when nothing is sent.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ProDropItemInfo> _ItemList = new global::System.Collections.Generic.List<ProDropItemInfo>();
        [global::ProtoBuf.ProtoMemberAttribute(2, Name="ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProDropItemInfo> ItemList
        {
            get { return this._ItemList; }
        }
    
        /// <summary>
        /// Optional here while required in KongfuRobPlayerListAck, so 0 may mean absent.
        /// </summary>
        private uint _BonusTaken = default(uint);
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name="BonusTaken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint BonusTaken
        {
            get { return this._BonusTaken; }
            set { this._BonusTaken = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Empty request with no explicit constructor. The compiler's default constructor serves
    /// protobuf-net.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="KongfuRobAvoidingFightReq")]
    [global::System.Serializable]
    public class KongfuRobAvoidingFightReq : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
