/*
 * Declares protobuf-net message contracts that only hold values for serialization. Each class
 * pairs private backing fields with [ProtoMember] properties, and protobuf-net reads and writes
 * them by field number. Peers therefore depend on the numbers and wire types staying fixed, while
 * the C# names can change freely. Collections are get-only lists created with the object, so
 * callers add to them instead of assigning, and deserialization fills them by appending. Shared
 * element types such as ProKongfuInfo, ProKongfuFragmentInfo and ProDropItemInfo travel as nested
 * length-delimited messages, and every class keeps a store for fields it does not declare.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// With no ProtoMember fields, an instance serializes to an empty body unless unknown fields
    /// were captured into its extension store while it was being read.
    /// </summary>
    [Serializable, ProtoContract(Name = @"KongfuListReq")]
    public class KongfuListReq : IExtensible
    {
        public KongfuListReq() { }
        /// <summary>
        /// Holds fields whose numbers this class does not declare; protobuf-net captures them
        /// during deserialization and writes them back on serialization, so data from a peer with a
        /// newer contract survives a read-then-rewrite.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Delegates to protobuf-net's helper, which allocates the store on first use only when
        /// createIfMissing is true and otherwise returns whatever is held, possibly null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuListAck")]
    public class KongfuListAck : IExtensible
    {
        public KongfuListAck() { }

        /// <summary>
        /// Readonly with no setter: deserialization appends one element per field 1 record, and an
        /// empty list writes nothing, so a reader gets an empty list rather than null.
        /// </summary>
        private readonly List<ProKongfuInfo> _Kongfu = new List<ProKongfuInfo>();
        /// <summary>
        /// Each element is written as its own record: tag byte (1 &lt;&lt; 3) | 2 = 0x0A, then a
        /// length, then the nested message bytes.
        /// </summary>
        [ProtoMember(1, Name = @"Kongfu", DataFormat = DataFormat.Default)]
        public List<ProKongfuInfo> Kongfu { get { return _Kongfu; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuFragmentListReq")]
    public class KongfuFragmentListReq : IExtensible
    {
        public KongfuFragmentListReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuFragmentListAck")]
    public class KongfuFragmentListAck : IExtensible
    {
        public KongfuFragmentListAck() { }

        /// <summary>
        /// Same get-only pattern as KongfuListAck, but this reply also carries a scalar at field 2,
        /// so the list and the number are written independently of each other.
        /// </summary>
        private readonly List<ProKongfuFragmentInfo> _Fragment = new List<ProKongfuFragmentInfo>();
        [ProtoMember(1, Name = @"Fragment", DataFormat = DataFormat.Default)]
        public List<ProKongfuFragmentInfo> Fragment { get { return _Fragment; } }

        private long _AvoidFightEndTime;
        /// <summary>
        /// IsRequired puts field 2 on the wire even when it is 0, costing tag byte 0x10 plus one
        /// 0x00 byte; as a plain varint, a negative value such as -1 takes ten bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"AvoidFightEndTime", DataFormat = DataFormat.TwosComplement)]
        public long AvoidFightEndTime
        {
            get { return _AvoidFightEndTime; }
            set { _AvoidFightEndTime = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuFragmentUpdateNtf")]
    public class KongfuFragmentUpdateNtf : IExtensible
    {
        public KongfuFragmentUpdateNtf() { }

        /// <summary>
        /// Nothing initializes this reference, so a newly constructed instance holds null until a
        /// caller assigns it; deserialization creates an instance only when field 1 is present.
        /// </summary>
        private ProKongfuFragmentInfo _Fragment;
        [ProtoMember(1, IsRequired = true, Name = @"Fragment", DataFormat = DataFormat.Default)]
        public ProKongfuFragmentInfo Fragment
        {
            get { return _Fragment; }
            set { _Fragment = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuFragmentCombineReq")]
    public class KongfuFragmentCombineReq : IExtensible
    {
        public KongfuFragmentCombineReq() { }

        private int _KongfuId;
        /// <summary>
        /// Encoded as a varint, so small ids are cheap: 300 becomes 0xAC 0x02 after tag byte 0x08.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"KongfuId", DataFormat = DataFormat.TwosComplement)]
        public int KongfuId
        {
            get { return _KongfuId; }
            set { _KongfuId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuFragmentCombineAck")]
    public class KongfuFragmentCombineAck : IExtensible
    {
        public KongfuFragmentCombineAck() { }

        private int _Result;
        /// <summary>
        /// A signed int: 0 costs one byte after the tag, while any negative code is sign-extended
        /// to 64 bits and takes ten bytes.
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

    [Serializable, ProtoContract(Name = @"KongfuEnhanceReq")]
    public class KongfuEnhanceReq : IExtensible
    {
        public KongfuEnhanceReq() { }

        private ulong _KongfuInsId;
        /// <summary>
        /// A ulong with TwosComplement is written as an unsigned varint with no zigzag mapping, so
        /// an id at or above 2^63 takes the full ten bytes and stays positive.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"KongfuInsId", DataFormat = DataFormat.TwosComplement)]
        public ulong KongfuInsId
        {
            get { return _KongfuInsId; }
            set { _KongfuInsId = value; }
        }

        private readonly List<ulong> _MaterialInsId = new List<ulong>();
        /// <summary>
        /// Not packed, so each id is its own record with tag 0x10: three ids cost three tag bytes
        /// plus their varints, and an empty list writes nothing.
        /// </summary>
        [ProtoMember(2, Name = @"MaterialInsId", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> MaterialInsId { get { return _MaterialInsId; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuEnhanceAck")]
    public class KongfuEnhanceAck : IExtensible
    {
        public KongfuEnhanceAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private ProKongfuInfo _Kongfu;
        /// <summary>
        /// Nests a full ProKongfuInfo under tag 0x12 next to the result code, unlike
        /// KongfuFragmentCombineAck, which returns only the code.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Kongfu", DataFormat = DataFormat.Default)]
        public ProKongfuInfo Kongfu
        {
            get { return _Kongfu; }
            set { _Kongfu = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuReformReq")]
    public class KongfuReformReq : IExtensible
    {
        public KongfuReformReq() { }

        private ulong _KongfuInsId;
        [ProtoMember(1, IsRequired = true, Name = @"KongfuInsId", DataFormat = DataFormat.TwosComplement)]
        public ulong KongfuInsId
        {
            get { return _KongfuInsId; }
            set { _KongfuInsId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuDecomposeReq")]
    public class KongfuDecomposeReq : IExtensible
    {
        public KongfuDecomposeReq() { }

        /// <summary>
        /// Deserializing into an instance that already holds ids appends rather than replaces, so
        /// reusing one instance across reads accumulates ids from every read.
        /// </summary>
        private readonly List<ulong> _KongfuInsIdList = new List<ulong>();
        [ProtoMember(1, Name = @"KongfuInsIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> KongfuInsIdList { get { return _KongfuInsIdList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuDecomposeAck")]
    public class KongfuDecomposeAck : IExtensible
    {
        public KongfuDecomposeAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// Filled by appending like the other get-only lists; with zero entries only field 1 is
        /// written, and the receiver sees an empty list.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        [ProtoMember(2, Name = @"ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet { get { return _ItemGet; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
