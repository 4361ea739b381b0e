/*
 * Defines a protobuf-net message of three required 32-bit integers, tagged 1 to 3, plus an
 * extension store so unrecognised fields are carried through a read and rewrite.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name = @"ConfTimeLimitedGachaPool")]
    public class ConfTimeLimitedGachaPool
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

        private int _CardId;

        /// <summary>
        /// Because IsRequired is set, CardId is written even when it is 0, so a reader cannot tell
        /// "unset" from zero.
        /// </summary>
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
