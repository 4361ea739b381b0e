/*
 * Holds one protobuf row for a first-recharge gift box entry: a key, an ID, and an item described
 * by ItemType, ItemId and an unsigned ItemNum. All five members are required scalars, written even
 * at their default values and set through their setters after the empty constructor.
 */
namespace Quaterex.ProjectM.Config
{
    using System;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfFirstRechargeGiftBox")]
    public class ConfFirstRechargeGiftBox : ProtoBuf.IExtensible
    {
        public ConfFirstRechargeGiftBox() { }
        
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ID;
        [ProtoMember(2, IsRequired = true, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// ItemType is an enum written as its integer varint. Renumbering its members would change
        /// which type stored rows decode to.
        /// </summary>
        private ItemType _ItemType;
        [ProtoMember(3, IsRequired = true, Name=@"ItemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ItemType ItemType
        {
            get { return _ItemType; }
            set { _ItemType = value; }
        }
        private int _ItemId;
        [ProtoMember(4, IsRequired = true, Name=@"ItemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ItemId
        {
            get { return _ItemId; }
            set { _ItemId = value; }
        }
        /// <summary>
        /// ItemNum is unsigned, so it ranges from 0 to 4294967295. A count of 0 is still written
        /// because the field is required.
        /// </summary>
        private uint _ItemNum;
        [ProtoMember(5, IsRequired = true, Name=@"ItemNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ItemNum
        {
            get { return _ItemNum; }
            set { _ItemNum = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
