/*
 * Defines a protobuf-net message of three required 32-bit integers, tagged 1 to 3, plus an
 * extension store that keeps unknown fields across a read-then-write round trip.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name = @"ConfSuperRareGachaPool")]
    public class ConfSuperRareGachaPool
        : IExtensible
    {
        private int _PrimaryKey;

        /// <summary>
        /// Tag 1 is the wire identity. IsRequired writes the value even when it is 0, and
        /// TwosComplement encodes it as a varint, so a negative key takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _ID;

        [ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private int _CardId;

        [ProtoMember(3, IsRequired = true, Name = @"CardId", DataFormat = DataFormat.TwosComplement)]
        public int CardId
        {
            get { return _CardId; }
            set { _CardId = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
