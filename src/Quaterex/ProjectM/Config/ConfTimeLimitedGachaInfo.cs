/*
 * Defines a protobuf-net message with two required integers, tagged 1 and 2, plus an extension
 * store so undeclared fields round-trip.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name = @"ConfTimeLimitedGachaInfo")]
    public class ConfTimeLimitedGachaInfo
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

        /// <summary>
        /// The number 2 is what goes on the wire. The Name string only labels the field, so
        /// renaming the property leaves the encoding unchanged but renumbering breaks it.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
