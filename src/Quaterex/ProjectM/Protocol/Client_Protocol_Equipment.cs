/*
 * Defines protobuf-net message contracts for equipment and equipment-fragment traffic. The list
 * requests carry no fields, and their acks carry repeated info records. A combine request is keyed
 * by an equipment id and answered by an integer result, and a notification carries a single
 * fragment record. Every field is identified on the wire by its ProtoMember tag, so renaming a
 * property leaves the encoding unchanged while changing a tag number does not. Each class keeps an
 * extension object so that tags it does not declare survive a read-and-rewrite.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Carries no fields, so its encoded body is empty and the message type alone makes up the
    /// request.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipListReq")]
    public class EquipListReq : IExtensible
    {
        public EquipListReq() { }
        /// <summary>
        /// Holds fields the contract does not declare; it starts null and the library creates it
        /// only when asked with createIfMissing set to true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"EquipListAck")]
    public class EquipListAck : IExtensible
    {
        public EquipListAck() { }
        /// <summary>
        /// Read-only and pre-created, so the list is never null; decoded entries are added to it,
        /// and an empty list writes nothing for tag 1.
        /// </summary>
        private readonly List<ProEquipInfo> _Equip = new List<ProEquipInfo>();
        [ProtoMember(1, Name = @"Equip", DataFormat = DataFormat.Default)]
        public List<ProEquipInfo> Equip { get { return _Equip; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"EquipFragmentListReq")]
    public class EquipFragmentListReq : IExtensible
    {
        public EquipFragmentListReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"EquipFragmentListAck")]
    public class EquipFragmentListAck : IExtensible
    {
        public EquipFragmentListAck() { }
        private readonly List<ProEquipFragmentInfo> _Fragment = new List<ProEquipFragmentInfo>();
        [ProtoMember(1, Name = @"Fragment", DataFormat = DataFormat.Default)]
        public List<ProEquipFragmentInfo> Fragment { get { return _Fragment; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name = @"EquipFragmentCombineReq")]
    public class EquipFragmentCombineReq : IExtensible
    {
        public EquipFragmentCombineReq() { }

        private int _EquipId;
        /// <summary>
        /// Required, so the id is written even when it is 0; TwosComplement encodes it as a plain
        /// varint, where a negative id takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"EquipId", DataFormat = DataFormat.TwosComplement)]
        public int EquipId
        {
            get { return _EquipId; }
            set { _EquipId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"EquipFragmentCombineAck")]
    public class EquipFragmentCombineAck : IExtensible
    {
        public EquipFragmentCombineAck() { }

        private int _Result;
        /// <summary>
        /// Result is always written, including 0, so the field is present on the wire whatever the
        /// code.
        /// </summary>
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

    [Serializable, ProtoContract(Name = @"EquipFragmentUpdateNtf")]
    public class EquipFragmentUpdateNtf : IExtensible
    {
        public EquipFragmentUpdateNtf() { }
        /// <summary>
        /// The fragment record is nested as a length-delimited sub-message under tag 1.
        /// </summary>
        private ProEquipFragmentInfo _Fragment = null;

        [ProtoMember(1, IsRequired = true, Name = @"Fragment", DataFormat = DataFormat.Default)]
        public ProEquipFragmentInfo Fragment
        {
            get { return _Fragment; }
            set { _Fragment = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
