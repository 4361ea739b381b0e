/*
 * Pairs an item id with a count as one entry of an evolution cost list, with ItemId at tag 1 and
 * Num at tag 2.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"CardEvolutionCostItemList")]
    public class CardEvolutionCostItemList : IExtensible
    {
        private int _ItemId;
        [ProtoMember(1, IsRequired = true, Name=@"ItemId", DataFormat = DataFormat.TwosComplement)]
        public int ItemId
        {
            get { return _ItemId; }
            set { _ItemId = value; }
        }
        private uint _Num;
        /// <summary>
        /// Being a uint, Num can hold counts above int.MaxValue but never a negative one.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"Num", DataFormat = DataFormat.TwosComplement)]
        public uint Num
        {
            get { return _Num; }
            set { _Num = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
