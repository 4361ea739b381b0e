/*
 * Defines a protobuf-net message with two required integers, tagged 1 and 2, plus an extension
 * store for tags it does not declare.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name = @"ConfTimeLimitedGachaReward")]
    public class ConfTimeLimitedGachaReward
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
        /// Extensible.GetExtensionObject lazily creates the store through the ref field when
        /// createIfMissing is true, sharing it across reads and writes of this instance.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
