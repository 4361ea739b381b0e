/*
 * Defines protobuf-net messages for items. They are a field-less list request and an update
 * notification carrying a type code and repeated items. A sell request carries the items to sell
 * and gets an empty ack. A use request has an optional count and selection index and is answered
 * by a result and a list of dropped items. Fields travel by tag number, and each class keeps
 * unknown tags in its extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    [Serializable, ProtoContract(Name = @"ItemListReq")]
    public class ItemListReq : IExtensible
    {
        public ItemListReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ItemUpdateNtf")]
    public class ItemUpdateNtf : IExtensible
    {
        public ItemUpdateNtf() { }
        /// <summary>
        /// ItemList is declared before Type but uses tag 2; tag numbers, not declaration order,
        /// identify fields on the wire, so reordering these members changes nothing.
        /// </summary>
        private readonly List<ProItemInfo> _ItemList = new List<ProItemInfo>();
        [ProtoMember(2, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProItemInfo> ItemList { get { return _ItemList; } }

        /// <summary>
        /// Required tag 1: the update type code is always written, even when it is 0.
        /// </summary>
        private int _Type;
        [ProtoMember(1, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ItemSellReq")]
    public class ItemSellReq : IExtensible
    {
        public ItemSellReq() { }
        /// <summary>
        /// The items to sell; the list is never null, and an empty list encodes to an empty message
        /// body, the same as ItemListReq.
        /// </summary>
        private readonly List<ProItemInfo> _ItemList = new List<ProItemInfo>();
        [ProtoMember(1, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProItemInfo> ItemList { get { return _ItemList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Field-less ack, so a reply of this type carries no data of its own.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ItemSellAck")]
    public class ItemSellAck : IExtensible
    {
        public ItemSellAck() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ItemUseReq")]
    public class ItemUseReq : IExtensible
    {
        public ItemUseReq() { }
        /// <summary>
        /// Initialized to 0 and paired with DefaultValue(0) on ItemNum, so a count of 0 is not sent
        /// and the receiver sees 0 either way.
        /// </summary>
        private uint _ItemNum = default(uint);

        private int _ItemId;
        [ProtoMember(1, IsRequired = true, Name = @"ItemId", DataFormat = DataFormat.TwosComplement)]
        public int ItemId
        {
            get { return _ItemId; }
            set { _ItemId = value; }
        }

        [DefaultValue(default(uint))]
        [ProtoMember(2, IsRequired = false, Name = @"ItemNum", DataFormat = DataFormat.TwosComplement)]
        public uint ItemNum
        {
            get { return _ItemNum; }
            set { _ItemNum = value; }
        }
        /// <summary>
        /// Same rule as ItemNum: a SelectIndex of 0 is omitted, so on the wire index 0 and an unset
        /// index look identical.
        /// </summary>
        private uint _SelectIndex = default(uint);

        [DefaultValue(default(uint))]
        [ProtoMember(3, IsRequired = false, Name = @"SelectIndex", DataFormat = DataFormat.TwosComplement)]
        public uint SelectIndex
        {
            get { return _SelectIndex; }
            set { _SelectIndex = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ItemUseAck")]
    public class ItemUseAck : IExtensible
    {
        public ItemUseAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        /// <summary>
        /// Items produced by the use, appended in wire order into a list that is never null; an
        /// empty list means none were sent.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemList = new List<ProDropItemInfo>();
        [ProtoMember(2, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemList { get { return _ItemList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
