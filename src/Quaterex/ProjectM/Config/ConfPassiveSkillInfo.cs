/*
 * Holds one row of passive-skill settings as a protobuf-net contract. The serializer reads and
 * writes each property under its tag number and fills the buff-id list in place. Any tag the class
 * does not declare is kept in the extension object, so it survives a read and write round trip.
 * The class carries no logic.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfPassiveSkillInfo")]
    public class ConfPassiveSkillInfo : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        /// <summary>
        /// IsRequired makes the serializer write this value even when it is zero. TwosComplement
        /// means a plain varint, so a negative key takes ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _PassiveSkillId;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PassiveSkillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PassiveSkillId
        {
            get { return _PassiveSkillId; }
            set { _PassiveSkillId = value; }
        }
        private string _SkillName;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"SkillName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string SkillName
        {
            get { return _SkillName; }
            set { _SkillName = value; }
        }
        private string _SkillDesc;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"SkillDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string SkillDesc
        {
            get { return _SkillDesc; }
            set { _SkillDesc = value; }
        }
        /// <summary>
        /// The list is readonly and created up front, so it is never null. With no setter,
        /// deserialization appends each id to this same instance, and an empty list writes nothing.
        /// </summary>
        private readonly List<int> _BufIdList = new List<int>();

        [global::ProtoBuf.ProtoMember(5, Name = @"BufIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> BufIdList
        {
            get
            {
                return _BufIdList;
            }
        }

        private string _SkillLockIcon;

        /// <summary>
        /// Tag numbers jump from 5 to 7 here. A tag 6 present in incoming data has no property, so
        /// it lands in the extension object.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"SkillLockIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string SkillLockIcon
        {
            get { return _SkillLockIcon; }
            set { _SkillLockIcon = value; }
        }
        private string _SkillUnlockIcon;

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"SkillUnlockIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string SkillUnlockIcon
        {
            get { return _SkillUnlockIcon; }
            set { _SkillUnlockIcon = value; }
        }
        private int _FightPowerMulti;

        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"FightPowerMulti", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int FightPowerMulti
        {
            get { return _FightPowerMulti; }
            set { _FightPowerMulti = value; }
        }

        /// <summary>
        /// Stays null for rows that carried no unknown tags, until GetExtensionObject is called
        /// with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
