/*
 * Defines a protobuf-net message with two required varint integers, tagged 1 and 2, plus an
 * extension store for unrecognised tags.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name = @"ConfTimeLimitedCircleInfo")]
    public class ConfTimeLimitedCircleInfo
        : IExtensible
    {
        private int _PrimaryKey;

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

        private IExtension extensionObject;

        /// <summary>
        /// Unknown tags read from a stream are kept in extensionObject and written back on
        /// serialization, so extra fields in newer data survive this class.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
