/*
 * Pairs an item id with a star count as one reward entry, under tags 1 and 2 of a protobuf-net
 * message.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"PveLevelListInfoReward")]
    public class PveLevelListInfoReward : IExtensible
    {
        private int _ItemId;
        [ProtoMember(1, IsRequired = true, Name=@"ItemId", DataFormat = DataFormat.TwosComplement)]
        public int ItemId
        {
            get { return _ItemId; }
            set { _ItemId = value; }
        }
        private uint _StarNum;
        /// <summary>
        /// StarNum is unsigned, so a star count read from the data cannot be negative.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"StarNum", DataFormat = DataFormat.TwosComplement)]
        public uint StarNum
        {
            get { return _StarNum; }
            set { _StarNum = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
