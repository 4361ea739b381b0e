/*
 * Declares protobuf-net message contracts, named as request and acknowledgement pairs plus two
 * notifications that carry equipment lists. Requests identify items by ulong instance ids and by
 * battle-team, equip or Kongfu slot indexes. Acknowledgements return an int Result, sometimes with
 * an instance id, level, money amount, count, property sub-message or drop list. No class holds
 * logic: each is a bag of properties whose tag numbers fix the wire layout, so renumbering a tag
 * breaks every peer built with the old numbers. Every class also keeps an extension object, so
 * fields unknown to this side survive a read-and-rewrite.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Carries ProEquipInfo sub-messages under tag 1. Each element is written as its own
    /// length-prefixed entry, so a notification with three items repeats key 0x0A three times.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipGetNtf")]
    public class EquipGetNtf : IExtensible
    {
        /// <summary>
        /// protobuf-net calls this parameterless constructor to create the instance before it fills
        /// members while reading a message.
        /// </summary>
        public EquipGetNtf() { }

        /// <summary>
        /// The field is readonly and initialized inline, so the list is never null. An empty list
        /// writes no bytes, and reading an absent field leaves it empty.
        /// </summary>
        private readonly List<ProEquipInfo> _Equips = new List<ProEquipInfo>();
        [ProtoMember(1, Name = @"Equips", DataFormat = DataFormat.Default)]
        public List<ProEquipInfo> Equips { get { return _Equips; } }
        /// <summary>
        /// Holds data for tags this contract does not declare, created lazily through
        /// GetExtensionObject. Unknown fields read from a peer are kept here and written out again
        /// when the message is serialized.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// This is an explicit interface implementation. The ref to the field lets the library
        /// allocate the store on first need when createIfMissing is true and return null otherwise,
        /// so messages without unknown fields carry no extra object.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Lists instance ids under tag 1. Without IsPacked, each ulong gets its own key byte, so ids 5
    /// and 7 encode as 0x08 0x05 0x08 0x07.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipRemoveNtf")]
    public class EquipRemoveNtf : IExtensible
    {
        public EquipRemoveNtf() { }

        /// <summary>
        /// ulong values are written as unsigned varints without sign conversion, so ids of 2^63 and
        /// above take ten bytes, not a negative interpretation.
        /// </summary>
        private readonly List<ulong> _EquipInstanceId = new List<ulong>();
        [ProtoMember(1, Name = @"EquipInstanceId", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> EquipInstanceId { get { return _EquipInstanceId; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Has the same shape as EquipDecomposeReq: a repeated ulong id list at tag 1. For the same
    /// ids, the two requests therefore produce identical bytes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipSellReq")]
    public class EquipSellReq : IExtensible
    {
        public EquipSellReq() { }

        /// <summary>
        /// Duplicate ids are not filtered here; the list keeps whatever order and repetitions the
        /// caller adds, and they are encoded as given.
        /// </summary>
        private readonly List<ulong> _EquipInsIdList = new List<ulong>();
        [ProtoMember(1, Name = @"EquipInsIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> EquipInsIdList { get { return _EquipInsIdList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Returns the items obtained as ProDropItemInfo sub-messages. With no Result field, an
    /// instance with an empty ItemGet and no extension data serializes to zero bytes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipSellAck")]
    public class EquipSellAck : IExtensible
    {
        public EquipSellAck() { }

        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        [ProtoMember(1, Name = @"ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet { get { return _ItemGet; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"EquipDecomposeReq")]
    public class EquipDecomposeReq : IExtensible
    {
        public EquipDecomposeReq() { }

        private readonly List<ulong> _EquipInsIdList = new List<ulong>();
        [ProtoMember(1, Name = @"EquipInsIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> EquipInsIdList { get { return _EquipInsIdList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result at tag 1 is required, so it is always written even at 0 (bytes 0x08 0x00). ItemGet at
    /// tag 2 appears only when the list has items.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipDecomposeAck")]
    public class EquipDecomposeAck : IExtensible
    {
        public EquipDecomposeAck() { }

        /// <summary>
        /// A negative Result is sign-extended to 64 bits under TwosComplement. For example, -1
        /// encodes as 0xFF nine times and then 0x01, ten bytes after its key.
        /// </summary>
        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        [ProtoMember(2, Name = @"ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet { get { return _ItemGet; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Names one item by instance id and carries an IsAuto flag. Both fields are required, so both
    /// keys are always emitted.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipEnhanceReq")]
    public class EquipEnhanceReq : IExtensible
    {
        public EquipEnhanceReq() { }

        private ulong _EquipInsId;
        [ProtoMember(1, IsRequired = true, Name = @"EquipInsId", DataFormat = DataFormat.TwosComplement)]
        public ulong EquipInsId
        {
            get { return _EquipInsId; }
            set { _EquipInsId = value; }
        }

        /// <summary>
        /// A bool is written as a varint 0 or 1. Because IsRequired is set, false still produces
        /// the two bytes 0x10 0x00.
        /// </summary>
        private bool _IsAuto;
        [ProtoMember(2, IsRequired = true, Name = @"IsAuto", DataFormat = DataFormat.Default)]
        public bool IsAuto
        {
            get { return _IsAuto; }
            set { _IsAuto = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reports Result with an instance id, a level and an amount. All four fields are required, so
    /// even a default-valued acknowledgement encodes every key with a zero value.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipEnhanceAck")]
    public class EquipEnhanceAck : IExtensible
    {
        public EquipEnhanceAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private ulong _EquipInstanceId;
        [ProtoMember(2, IsRequired = true, Name = @"EquipInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong EquipInstanceId
        {
            get { return _EquipInstanceId; }
            set { _EquipInstanceId = value; }
        }

        /// <summary>
        /// A uint under TwosComplement is a plain varint of one to five bytes. 127 fits in one
        /// byte, while 128 needs two (0x80 0x01).
        /// </summary>
        private uint _EnhanceLevel;
        [ProtoMember(3, IsRequired = true, Name = @"EnhanceLevel", DataFormat = DataFormat.TwosComplement)]
        public uint EnhanceLevel
        {
            get { return _EnhanceLevel; }
            set { _EnhanceLevel = value; }
        }

        private uint _EnhanceGameMoney;
        [ProtoMember(4, IsRequired = true, Name = @"EnhanceGameMoney", DataFormat = DataFormat.TwosComplement)]
        public uint EnhanceGameMoney
        {
            get { return _EnhanceGameMoney; }
            set { _EnhanceGameMoney = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// ReformType is a signed int and ReformCount is unsigned. This class enforces no range on
    /// either, so any value the caller sets is sent unchanged.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipReformReq")]
    public class EquipReformReq : IExtensible
    {
        public EquipReformReq() { }

        private ulong _EquipInsId;
        [ProtoMember(1, IsRequired = true, Name = @"EquipInsId", DataFormat = DataFormat.TwosComplement)]
        public ulong EquipInsId
        {
            get { return _EquipInsId; }
            set { _EquipInsId = value; }
        }

        private int _ReformType;
        [ProtoMember(2, IsRequired = true, Name = @"ReformType", DataFormat = DataFormat.TwosComplement)]
        public int ReformType
        {
            get { return _ReformType; }
            set { _ReformType = value; }
        }

        private uint _ReformCount;
        [ProtoMember(3, IsRequired = true, Name = @"ReformCount", DataFormat = DataFormat.TwosComplement)]
        public uint ReformCount
        {
            get { return _ReformCount; }
            set { _ReformCount = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Returns Result and one ProEquipReformProperty sub-message at tag 2. The sub-message is
    /// length-prefixed under key 0x12, so a reader can skip it without knowing its layout.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipReformAck")]
    public class EquipReformAck : IExtensible
    {
        public EquipReformAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private ProEquipReformProperty _ReformProperty;
        [ProtoMember(2, IsRequired = true, Name = @"ReformProperty", DataFormat = DataFormat.Default)]
        public ProEquipReformProperty ReformProperty
        {
            get { return _ReformProperty; }
            set { _ReformProperty = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Declares no members, so an instance serializes to zero bytes unless extension data was read
    /// into it. Its contract type is its whole content.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipReformSaveResultReq")]
    public class EquipReformSaveResultReq : IExtensible
    {
        public EquipReformSaveResultReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries an instance id, a count and a ProEquipReformProperty at tags 1 to 3. In
    /// EquipReformAck, the same property type sits at tag 2 after a Result, so each message must be
    /// decoded with its own type.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipReformSaveResultAck")]
    public class EquipReformSaveResultAck : IExtensible
    {
        public EquipReformSaveResultAck() { }

        private ulong _EquipInstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"EquipInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong EquipInstanceId
        {
            get { return _EquipInstanceId; }
            set { _EquipInstanceId = value; }
        }

        private uint _ReformCount;
        [ProtoMember(2, IsRequired = true, Name = @"ReformCount", DataFormat = DataFormat.TwosComplement)]
        public uint ReformCount
        {
            get { return _ReformCount; }
            set { _ReformCount = value; }
        }

        private ProEquipReformProperty _ReformProperty;
        [ProtoMember(3, IsRequired = true, Name = @"ReformProperty", DataFormat = DataFormat.Default)]
        public ProEquipReformProperty ReformProperty
        {
            get { return _ReformProperty; }
            set { _ReformProperty = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Addresses a slot by two uint indexes, battle team then equip slot, plus the instance id to
    /// place there. protobuf-net writes the fields in tag order, 1 to 3.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipSetReq")]
    public class EquipSetReq : IExtensible
    {
        public EquipSetReq() { }

        /// <summary>
        /// Index 0 is written like any other value because the field is required. A reader
        /// therefore cannot tell an unset index from slot 0.
        /// </summary>
        private uint _BattleTeamSlotIndex;
        [ProtoMember(1, IsRequired = true, Name = @"BattleTeamSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint BattleTeamSlotIndex
        {
            get { return _BattleTeamSlotIndex; }
            set { _BattleTeamSlotIndex = value; }
        }

        private uint _EquipSlotIndex;
        [ProtoMember(2, IsRequired = true, Name = @"EquipSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint EquipSlotIndex
        {
            get { return _EquipSlotIndex; }
            set { _EquipSlotIndex = value; }
        }

        private ulong _EquipInsId;
        [ProtoMember(3, IsRequired = true, Name = @"EquipInsId", DataFormat = DataFormat.TwosComplement)]
        public ulong EquipInsId
        {
            get { return _EquipInsId; }
            set { _EquipInsId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries only Result, so its encoding is at least two bytes, for example 0x08 0x00 for a
    /// result of 0, plus any extension data.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipSetAck")]
    public class EquipSetAck : IExtensible
    {
        public EquipSetAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Mirrors EquipSetReq without the instance id, with tags 1 and 2 in the same places. Bytes
    /// from an EquipSetReq would also decode as this type, with tag 3 kept as an unknown field in
    /// the extension object.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipUnSetReq")]
    public class EquipUnSetReq : IExtensible
    {
        public EquipUnSetReq() { }

        private uint _BattleTeamSlotIndex;
        [ProtoMember(1, IsRequired = true, Name = @"BattleTeamSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint BattleTeamSlotIndex
        {
            get { return _BattleTeamSlotIndex; }
            set { _BattleTeamSlotIndex = value; }
        }

        private uint _EquipSlotIndex;
        [ProtoMember(2, IsRequired = true, Name = @"EquipSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint EquipSlotIndex
        {
            get { return _EquipSlotIndex; }
            set { _EquipSlotIndex = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"EquipUnSetAck")]
    public class EquipUnSetAck : IExtensible
    {
        public EquipUnSetAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Takes only a battle-team slot index. Which items are chosen is not part of the message.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AutoEquipReq")]
    public class AutoEquipReq : IExtensible
    {
        public AutoEquipReq() { }

        private uint _BattleTeamSlotIndex;
        [ProtoMember(1, IsRequired = true, Name = @"BattleTeamSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint BattleTeamSlotIndex
        {
            get { return _BattleTeamSlotIndex; }
            set { _BattleTeamSlotIndex = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds a single required Result field and nothing else.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AutoEquipAck")]
    public class AutoEquipAck : IExtensible
    {
        public AutoEquipAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Has the same three fields and tags as EquipSetReq; only the contract type differs. The two
    /// encode identically for equal values.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyEquipSetReq")]
    public class AccompanyEquipSetReq : IExtensible
    {
        public AccompanyEquipSetReq() { }

        private uint _BattleTeamSlotIndex;
        [ProtoMember(1, IsRequired = true, Name = @"BattleTeamSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint BattleTeamSlotIndex
        {
            get { return _BattleTeamSlotIndex; }
            set { _BattleTeamSlotIndex = value; }
        }

        private uint _EquipSlotIndex;
        [ProtoMember(2, IsRequired = true, Name = @"EquipSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint EquipSlotIndex
        {
            get { return _EquipSlotIndex; }
            set { _EquipSlotIndex = value; }
        }

        private ulong _EquipInsId;
        [ProtoMember(3, IsRequired = true, Name = @"EquipInsId", DataFormat = DataFormat.TwosComplement)]
        public ulong EquipInsId
        {
            get { return _EquipInsId; }
            set { _EquipInsId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds a single required Result at tag 1, like the other acknowledgements in this group.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyEquipSetAck")]
    public class AccompanyEquipSetAck : IExtensible
    {
        public AccompanyEquipSetAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same two-index layout as EquipUnSetReq: battle-team slot at tag 1 and equip slot at tag 2.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyEquipUnSetReq")]
    public class AccompanyEquipUnSetReq : IExtensible
    {
        public AccompanyEquipUnSetReq() { }

        private uint _BattleTeamSlotIndex;
        [ProtoMember(1, IsRequired = true, Name = @"BattleTeamSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint BattleTeamSlotIndex
        {
            get { return _BattleTeamSlotIndex; }
            set { _BattleTeamSlotIndex = value; }
        }

        private uint _EquipSlotIndex;
        [ProtoMember(2, IsRequired = true, Name = @"EquipSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint EquipSlotIndex
        {
            get { return _EquipSlotIndex; }
            set { _EquipSlotIndex = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds only the required Result, written even when zero.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyEquipUnSetAck")]
    public class AccompanyEquipUnSetAck : IExtensible
    {
        public AccompanyEquipUnSetAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same single-field layout as AutoEquipReq, with the battle-team slot index at tag 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyAutoEquipReq")]
    public class AccompanyAutoEquipReq : IExtensible
    {
        public AccompanyAutoEquipReq() { }

        private uint _BattleTeamSlotIndex;
        [ProtoMember(1, IsRequired = true, Name = @"BattleTeamSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint BattleTeamSlotIndex
        {
            get { return _BattleTeamSlotIndex; }
            set { _BattleTeamSlotIndex = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds only the required Result at tag 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyAutoEquipAck")]
    public class AccompanyAutoEquipAck : IExtensible
    {
        public AccompanyAutoEquipAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Uses KongfuSlotIndex and KongfuInsId in place of the equip fields, at the same tags 2 and 3
    /// that EquipSetReq uses for its slot and instance id.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyKongfuSetReq")]
    public class AccompanyKongfuSetReq : IExtensible
    {
        public AccompanyKongfuSetReq() { }

        private uint _BattleTeamSlotIndex;
        [ProtoMember(1, IsRequired = true, Name = @"BattleTeamSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint BattleTeamSlotIndex
        {
            get { return _BattleTeamSlotIndex; }
            set { _BattleTeamSlotIndex = value; }
        }

        private uint _KongfuSlotIndex;
        [ProtoMember(2, IsRequired = true, Name = @"KongfuSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint KongfuSlotIndex
        {
            get { return _KongfuSlotIndex; }
            set { _KongfuSlotIndex = value; }
        }

        /// <summary>
        /// A ulong id under TwosComplement takes one byte for values up to 127 and ten bytes for
        /// the largest ulong.
        /// </summary>
        private ulong _KongfuInsId;
        [ProtoMember(3, IsRequired = true, Name = @"KongfuInsId", DataFormat = DataFormat.TwosComplement)]
        public ulong KongfuInsId
        {
            get { return _KongfuInsId; }
            set { _KongfuInsId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AccompanyKongfuSetAck")]
    public class AccompanyKongfuSetAck : IExtensible
    {
        public AccompanyKongfuSetAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Has the same two-index shape as AccompanyEquipUnSetReq, with the second index naming a
    /// Kongfu slot.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyKongfuUnSetReq")]
    public class AccompanyKongfuUnSetReq : IExtensible
    {
        public AccompanyKongfuUnSetReq() { }

        private uint _BattleTeamSlotIndex;
        [ProtoMember(1, IsRequired = true, Name = @"BattleTeamSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint BattleTeamSlotIndex
        {
            get { return _BattleTeamSlotIndex; }
            set { _BattleTeamSlotIndex = value; }
        }

        private uint _KongfuSlotIndex;
        [ProtoMember(2, IsRequired = true, Name = @"KongfuSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint KongfuSlotIndex
        {
            get { return _KongfuSlotIndex; }
            set { _KongfuSlotIndex = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds only the required Result at tag 1, always emitted even at 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyKongfuUnSetAck")]
    public class AccompanyKongfuUnSetAck : IExtensible
    {
        public AccompanyKongfuUnSetAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
