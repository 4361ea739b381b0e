/*
 * Defines the protobuf-net contracts for guild data: a brief guild summary, a detailed guild
 * record that nests its member entries, a single member's entry, an event-log entry, and two
 * prayer ranking rows, one per guild and one world-wide. The types share no base class, so values
 * flow between them only through field-by-field copies made by other code. ProGuildDetailInfo is
 * the only composite: its MemberList carries ProGuildMemberInfo messages as a repeated tag 9.
 * Every scalar field is marked IsRequired and written even at its default value. Strings use
 * DataFormat.Default and go on the wire as length-prefixed UTF-8.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Several of its fields hold the same kinds of values as ProGuildDetailInfo, but under
    /// different names and tags. GuildName is tag 2 here and Name is tag 2 there, while
    /// GuildFightPower is tag 4 here and TotalFightPower is tag 8 there. Copying between the two
    /// classes has to map each field by name, not by tag.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProGuildBriefInfo")]
    public class ProGuildBriefInfo : IExtensible
    {
        public ProGuildBriefInfo() { }

        private string _GuildId;
        /// <summary>
        /// The guild id is a string rather than an int, so comparing or looking up ids depends on
        /// exact text matching.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"GuildId", DataFormat = DataFormat.Default)]
        public string GuildId
        {
            get { return _GuildId; }
            set { _GuildId = value; }
        }

        private string _GuildName;
        [ProtoMember(2, IsRequired = true, Name = @"GuildName", DataFormat = DataFormat.Default)]
        public string GuildName
        {
            get { return _GuildName; }
            set { _GuildName = value; }
        }

        private int _GuildLevel;
        [ProtoMember(3, IsRequired = true, Name = @"GuildLevel", DataFormat = DataFormat.TwosComplement)]
        public int GuildLevel
        {
            get { return _GuildLevel; }
            set { _GuildLevel = value; }
        }

        private int _GuildFightPower;
        [ProtoMember(4, IsRequired = true, Name = @"GuildFightPower", DataFormat = DataFormat.TwosComplement)]
        public int GuildFightPower
        {
            get { return _GuildFightPower; }
            set { _GuildFightPower = value; }
        }

        private int _GuildMemberCount;
        /// <summary>
        /// Nothing in this class ties GuildMemberCount to GuildMemberMax. Each is set on its own,
        /// so a count above the max passes through serialization unchanged.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"GuildMemberCount", DataFormat = DataFormat.TwosComplement)]
        public int GuildMemberCount
        {
            get { return _GuildMemberCount; }
            set { _GuildMemberCount = value; }
        }

        private int _GuildMemberMax;
        [ProtoMember(6, IsRequired = true, Name = @"GuildMemberMax", DataFormat = DataFormat.TwosComplement)]
        public int GuildMemberMax
        {
            get { return _GuildMemberMax; }
            set { _GuildMemberMax = value; }
        }

        private string _CEOName;
        /// <summary>
        /// Both CEO fields are stored flat in this record rather than as a nested
        /// ProGuildMemberInfo, so they are written as tags 7 and 8 of this message.
        /// </summary>
        [ProtoMember(7, IsRequired = true, Name = @"CEOName", DataFormat = DataFormat.Default)]
        public string CEOName
        {
            get { return _CEOName; }
            set { _CEOName = value; }
        }

        private int _CEOLevel;
        [ProtoMember(8, IsRequired = true, Name = @"CEOLevel", DataFormat = DataFormat.TwosComplement)]
        public int CEOLevel
        {
            get { return _CEOLevel; }
            set { _CEOLevel = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The fuller guild record, and the only one that embeds members. Level, Exp, Notice and the
    /// counts are independent values that this class does not derive or check against each other.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProGuildDetailInfo")]
    public class ProGuildDetailInfo : IExtensible
    {
        public ProGuildDetailInfo() { }

        private string _GuildId;
        [ProtoMember(1, IsRequired = true, Name = @"GuildId", DataFormat = DataFormat.Default)]
        public string GuildId
        {
            get { return _GuildId; }
            set { _GuildId = value; }
        }

        private string _Name;
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private int _Level;
        [ProtoMember(3, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        private int _Exp;
        [ProtoMember(4, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.TwosComplement)]
        public int Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }

        private string _Notice;
        [ProtoMember(5, IsRequired = true, Name = @"Notice", DataFormat = DataFormat.Default)]
        public string Notice
        {
            get { return _Notice; }
            set { _Notice = value; }
        }

        /// <summary>
        /// MemberCount is a separate int and is not computed from MemberList.Count. A record with
        /// MemberCount 20 and three entries in the list serializes just as it was filled.
        /// </summary>
        private int _MemberCount;
        [ProtoMember(6, IsRequired = true, Name = @"MemberCount", DataFormat = DataFormat.TwosComplement)]
        public int MemberCount
        {
            get { return _MemberCount; }
            set { _MemberCount = value; }
        }

        private int _MemberMax;
        [ProtoMember(7, IsRequired = true, Name = @"MemberMax", DataFormat = DataFormat.TwosComplement)]
        public int MemberMax
        {
            get { return _MemberMax; }
            set { _MemberMax = value; }
        }

        private int _TotalFightPower;
        [ProtoMember(8, IsRequired = true, Name = @"TotalFightPower", DataFormat = DataFormat.TwosComplement)]
        public int TotalFightPower
        {
            get { return _TotalFightPower; }
            set { _TotalFightPower = value; }
        }

        /// <summary>
        /// The list is readonly and created with the instance, so callers add to it rather than
        /// assign it. Because it is not IsRequired, an empty list writes nothing. Deserializing
        /// into an instance that already holds members appends the incoming entries, so reusing an
        /// instance keeps the old members.
        /// </summary>
        private readonly List<ProGuildMemberInfo> _MemberList = new List<ProGuildMemberInfo>();
        [ProtoMember(9, Name = @"MemberList", DataFormat = DataFormat.Default)]
        public List<ProGuildMemberInfo> MemberList { get { return _MemberList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One member entry, sent either on its own or as an element of ProGuildDetailInfo.MemberList.
    /// The user id is a string at tag 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProGuildMemberInfo")]
    public class ProGuildMemberInfo : IExtensible
    {
        public ProGuildMemberInfo() { }

        private string _UserId;
        [ProtoMember(1, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.Default)]
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        private string _Name;
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private int _Level;
        [ProtoMember(3, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        private int _TitleId;
        /// <summary>
        /// An int stored as given; the set of valid title ids is not defined here.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"TitleId", DataFormat = DataFormat.TwosComplement)]
        public int TitleId
        {
            get { return _TitleId; }
            set { _TitleId = value; }
        }

        private int _FightPower;
        [ProtoMember(5, IsRequired = true, Name = @"FightPower", DataFormat = DataFormat.TwosComplement)]
        public int FightPower
        {
            get { return _FightPower; }
            set { _FightPower = value; }
        }

        private int _BattleTeamCardId;
        [ProtoMember(6, IsRequired = true, Name = @"BattleTeamCardId", DataFormat = DataFormat.TwosComplement)]
        public int BattleTeamCardId
        {
            get { return _BattleTeamCardId; }
            set { _BattleTeamCardId = value; }
        }

        private int _TotalProvideExp;
        /// <summary>
        /// Holds two separate totals, TotalProvideExp at tag 7 and SevenDayProvideExp at tag 8.
        /// Nothing here keeps the seven-day value at or below the total.
        /// </summary>
        [ProtoMember(7, IsRequired = true, Name = @"TotalProvideExp", DataFormat = DataFormat.TwosComplement)]
        public int TotalProvideExp
        {
            get { return _TotalProvideExp; }
            set { _TotalProvideExp = value; }
        }

        private int _SevenDayProvideExp;
        [ProtoMember(8, IsRequired = true, Name = @"SevenDayProvideExp", DataFormat = DataFormat.TwosComplement)]
        public int SevenDayProvideExp
        {
            get { return _SevenDayProvideExp; }
            set { _SevenDayProvideExp = value; }
        }

        private long _LastOnlineTime;
        /// <summary>
        /// A long varint whose unit and epoch this class does not fix; readers must agree on them
        /// elsewhere.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"LastOnlineTime", DataFormat = DataFormat.TwosComplement)]
        public long LastOnlineTime
        {
            get { return _LastOnlineTime; }
            set { _LastOnlineTime = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One guild log entry. EventType is a bare int, and which of the other fields apply to a given
    /// type is not encoded, so every field is always written.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProGuildEventInfo")]
    public class ProGuildEventInfo : IExtensible
    {
        public ProGuildEventInfo() { }

        private int _EventType;
        [ProtoMember(1, IsRequired = true, Name = @"EventType", DataFormat = DataFormat.TwosComplement)]
        public int EventType
        {
            get { return _EventType; }
            set { _EventType = value; }
        }

        private long _Time;
        [ProtoMember(2, IsRequired = true, Name = @"Time", DataFormat = DataFormat.TwosComplement)]
        public long Time
        {
            get { return _Time; }
            set { _Time = value; }
        }

        private string _OperatorName;
        [ProtoMember(3, IsRequired = true, Name = @"OperatorName", DataFormat = DataFormat.Default)]
        public string OperatorName
        {
            get { return _OperatorName; }
            set { _OperatorName = value; }
        }

        private int _OperatorTitle;
        [ProtoMember(4, IsRequired = true, Name = @"OperatorTitle", DataFormat = DataFormat.TwosComplement)]
        public int OperatorTitle
        {
            get { return _OperatorTitle; }
            set { _OperatorTitle = value; }
        }

        private string _DestName;
        /// <summary>
        /// A second name next to OperatorName. An empty or null value is not rejected by this
        /// class.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"DestName", DataFormat = DataFormat.Default)]
        public string DestName
        {
            get { return _DestName; }
            set { _DestName = value; }
        }

        private int _GuildLevel;
        /// <summary>
        /// The guild level is copied into each event, so it records the value at the time the event
        /// was built, independently of ProGuildDetailInfo.Level.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"GuildLevel", DataFormat = DataFormat.TwosComplement)]
        public int GuildLevel
        {
            get { return _GuildLevel; }
            set { _GuildLevel = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A guild ranking row. Unlike ProWorldPrayRankInfo, it includes TitleId at tag 3, which pushes
    /// PrayPoint to tag 4.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProGuildPrayRankInfo")]
    public class ProGuildPrayRankInfo : IExtensible
    {
        public ProGuildPrayRankInfo() { }

        private int _Rank;
        [ProtoMember(1, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
        public int Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }

        private string _Name;
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private int _TitleId;
        [ProtoMember(3, IsRequired = true, Name = @"TitleId", DataFormat = DataFormat.TwosComplement)]
        public int TitleId
        {
            get { return _TitleId; }
            set { _TitleId = value; }
        }

        private string _PrayPoint;
        /// <summary>
        /// Prayer points are kept as a string rather than a number, so any arithmetic or numeric
        /// sort by readers needs parsing first. Compared as text, "9" would sort after "10".
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"PrayPoint", DataFormat = DataFormat.Default)]
        public string PrayPoint
        {
            get { return _PrayPoint; }
            set { _PrayPoint = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A world ranking row with no title, so PrayPoint is at tag 3 here. Guild and world rows
    /// therefore cannot be read with each other's contract.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProWorldPrayRankInfo")]
    public class ProWorldPrayRankInfo : IExtensible
    {
        public ProWorldPrayRankInfo() { }

        private int _Rank;
        [ProtoMember(1, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
        public int Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }

        private string _Name;
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _PrayPoint;
        /// <summary>
        /// Also held as a string, for the same reason as the guild row: numeric ordering must be
        /// done by the reader after parsing.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"PrayPoint", DataFormat = DataFormat.Default)]
        public string PrayPoint
        {
            get { return _PrayPoint; }
            set { _PrayPoint = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
