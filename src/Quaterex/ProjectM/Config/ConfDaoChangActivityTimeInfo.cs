/*
 * Holds one protobuf row of schedule data for an activity: a key, a TimeDataId, an application
 * start time kept as text, integer fight start and end values, and integer lengths for the
 * application, fight and settlement periods. All eight members are required, so each is written
 * even at its default value. protobuf-net fills them through their setters after calling the empty
 * constructor.
 */
namespace Quaterex.ProjectM.Config
{
    using System;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfDaoChangActivityTimeInfo")]
    public class ConfDaoChangActivityTimeInfo : ProtoBuf.IExtensible
    {
        public ConfDaoChangActivityTimeInfo() { }
        
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _TimeDataId;
        [ProtoMember(2, IsRequired = true, Name=@"TimeDataId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TimeDataId
        {
            get { return _TimeDataId; }
            set { _TimeDataId = value; }
        }
        /// <summary>
        /// ApplicationStartTime is the only string member. It is stored as given and stays null
        /// when tag 3 is absent, and nothing in this class parses it into a date.
        /// </summary>
        private string _ApplicationStartTime;
        [ProtoMember(3, IsRequired = true, Name=@"ApplicationStartTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ApplicationStartTime
        {
            get { return _ApplicationStartTime; }
            set { _ApplicationStartTime = value; }
        }
        /// <summary>
        /// The period lengths are plain ints with no range check. A zero or negative value
        /// round-trips unchanged, and a negative one costs ten bytes as a varint.
        /// </summary>
        private int _ApplicationPeriodDays;
        [ProtoMember(4, IsRequired = true, Name=@"ApplicationPeriodDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ApplicationPeriodDays
        {
            get { return _ApplicationPeriodDays; }
            set { _ApplicationPeriodDays = value; }
        }
        /// <summary>
        /// FightStartTime and FightEndTime are plain ints, unlike the string start time. Nothing
        /// here checks that the end comes after the start.
        /// </summary>
        private int _FightStartTime;
        [ProtoMember(5, IsRequired = true, Name=@"FightStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int FightStartTime
        {
            get { return _FightStartTime; }
            set { _FightStartTime = value; }
        }
        private int _FightEndTime;
        [ProtoMember(6, IsRequired = true, Name=@"FightEndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int FightEndTime
        {
            get { return _FightEndTime; }
            set { _FightEndTime = value; }
        }
        private int _FightPeriodDays;
        [ProtoMember(7, IsRequired = true, Name=@"FightPeriodDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int FightPeriodDays
        {
            get { return _FightPeriodDays; }
            set { _FightPeriodDays = value; }
        }
        private int _SettlementPeriodDays;
        [ProtoMember(8, IsRequired = true, Name=@"SettlementPeriodDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SettlementPeriodDays
        {
            get { return _SettlementPeriodDays; }
            set { _SettlementPeriodDays = value; }
        }
        /// <summary>
        /// Keeps undeclared tags so they are written back unchanged.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
