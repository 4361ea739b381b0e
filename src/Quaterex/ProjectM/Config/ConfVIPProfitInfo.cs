/*
 * Maps a row key to an ActiveId as a two-field protobuf-net message; both are required ints, so
 * they are written even when zero.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"ConfVIPProfitInfo")]
    public class ConfVIPProfitInfo : IExtensible
    {
        private int _PrimaryKey;
        /// <summary>
        /// Tag numbers 1 and 2, not the property names, identify the fields on the wire; changing
        /// them breaks reading of stored data.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ActiveId;
        [ProtoMember(2, IsRequired = true, Name=@"ActiveId", DataFormat = DataFormat.TwosComplement)]
        public int ActiveId
        {
            get { return _ActiveId; }
            set { _ActiveId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
