/*
 * Serializable cost entry pairing an item id at tag 1 with a count at tag 2. Unlike the
 * Type/Id/Num contracts it carries no ItemType, so the id alone names the item. Both fields are
 * always written.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"KongfuReformCostItemList")]
    public class KongfuReformCostItemList : IExtensible
    {
        private int _ItemId;
        [ProtoMember(1, IsRequired = true, Name=@"ItemId", DataFormat = DataFormat.TwosComplement)]
        public int ItemId
        {
            get { return _ItemId; }
            set { _ItemId = value; }
        }
        private uint _Num;
        [ProtoMember(2, IsRequired = true, Name=@"Num", DataFormat = DataFormat.TwosComplement)]
        public uint Num
        {
            get { return _Num; }
            set { _Num = value; }
        }
        /// <summary>
        /// Keeps undeclared fields across a round trip.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
