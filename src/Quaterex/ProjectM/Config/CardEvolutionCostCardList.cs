/*
 * Pairs a card id with a count as one entry of a card evolution cost list; protobuf-net maps
 * CardId to tag 1 and Num to tag 2.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"CardEvolutionCostCardList")]
    public class CardEvolutionCostCardList : IExtensible
    {
        private int _CardId;
        [ProtoMember(1, IsRequired = true, Name=@"CardId", DataFormat = DataFormat.TwosComplement)]
        public int CardId
        {
            get { return _CardId; }
            set { _CardId = value; }
        }
        private uint _Num;
        /// <summary>
        /// Num is unsigned, so a count read from the data can never come out negative.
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
