/*
 * Describes one drop entry with the same three fields as the boss drop entry: an item kind, an id
 * and a Weight at tags 1 to 3.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"PveLevelInfoItemDropList")]
    public class PveLevelInfoItemDropList : IExtensible
    {
        private ItemType _Type;
        /// <summary>
        /// ItemType goes on the wire as a number, so that enum's values must stay fixed for stored
        /// data to keep its meaning.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"Type", DataFormat = DataFormat.TwosComplement)]
        public ItemType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        private int _Id;
        [ProtoMember(2, IsRequired = true, Name=@"Id", DataFormat = DataFormat.TwosComplement)]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private int _Weight;
        [ProtoMember(3, IsRequired = true, Name=@"Weight", DataFormat = DataFormat.TwosComplement)]
        public int Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }
        private IExtension extensionObject;
        /// <summary>
        /// Unknown fields read from newer data are kept in this store and written again on output.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
