/*
 * Carries one player-level row for protobuf-net: a required level key plus three unsigned amounts
 * tied to that level, all encoded as varints. Unknown tags are preserved through the extension
 * object.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfPlayerLevelInfo")]
    public class ConfPlayerLevelInfo : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _Level;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        /// <summary>
        /// Unsigned, so values run from 0 to 4294967295. The largest takes five varint bytes, and a
        /// negative number cannot be stored here.
        /// </summary>
        private uint _LevelUpExp;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"LevelUpExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint LevelUpExp
        {
            get { return _LevelUpExp; }
            set { _LevelUpExp = value; }
        }
        /// <summary>
        /// RecoverStrength and RecoverEnergy share the same uint encoding. As required members they
        /// are written even when 0, so a reader always sees the tag.
        /// </summary>
        private uint _RecoverStrength;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"RecoverStrength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint RecoverStrength
        {
            get { return _RecoverStrength; }
            set { _RecoverStrength = value; }
        }
        private uint _RecoverEnergy;

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"RecoverEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint RecoverEnergy
        {
            get { return _RecoverEnergy; }
            set { _RecoverEnergy = value; }
        }

        /// <summary>
        /// Filled by protobuf-net with any tag other than 1 to 5 found while reading, and written
        /// back out on the next serialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
