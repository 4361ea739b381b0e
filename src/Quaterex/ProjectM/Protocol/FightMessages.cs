/*
 * Defines the protobuf-net message contracts for the fight exchanges: starting a PVE level,
 * verifying a PVE result in its common and active forms, starting a PVP demo fight, notifying a
 * PVP result, and choosing drop items afterwards. Each class is a plain data holder with no logic
 * of its own. The serializer reads the ProtoMember tags to write and read fields, and the
 * ProtoContract names label the messages in any generated schema. The Req, Ack and Ntf classes are
 * separate types, so any pairing between them is made by code outside these classes. Five of the
 * classes declare no fields at all.
 */
using System;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Carries a single level id. IsRequired makes protobuf-net write the field even when it holds
    /// 0, so a zero id still appears on the wire.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PVECommonFightStartReq")]
    public class PVECommonFightStartReq : IExtensible
    {
        public PVECommonFightStartReq() { }

        private int _LevelId;
        /// <summary>
        /// TwosComplement writes the int as a plain varint. Values from 0 to 127 take one byte,
        /// while a negative value such as -1 takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"LevelId", DataFormat = DataFormat.TwosComplement)]
        public int LevelId
        {
            get { return _LevelId; }
            set { _LevelId = value; }
        }
        /// <summary>
        /// Keeps any fields the contract does not declare. Extensible.GetExtensionObject creates
        /// the object only when createIfMissing is true, so unknown tags read from a newer peer
        /// survive a read-then-write round trip instead of being dropped.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Declares no fields, so an instance serializes to an empty payload unless extension data was
    /// kept from an earlier read.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PVECommonFightStartAck")]
    public class PVECommonFightStartAck : IExtensible
    {
        public PVECommonFightStartAck() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Its tag layout differs from PVEActiveFightResultVerifyReq: InstanceDifficulty sits at tag 3,
    /// which moves RandomSeed to tag 4 and SimCtx to tag 5. Bytes written for one of the two
    /// classes cannot be read as the other.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PVECommonFightResultVerifyReq")]
    public class PVECommonFightResultVerifyReq : IExtensible
    {
        public PVECommonFightResultVerifyReq() { }

        private int _PveInstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"PveInstanceId", DataFormat = DataFormat.TwosComplement)]
        public int PveInstanceId
        {
            get { return _PveInstanceId; }
            set { _PveInstanceId = value; }
        }

        private int _PveLevelId;
        [ProtoMember(2, IsRequired = true, Name = @"PveLevelId", DataFormat = DataFormat.TwosComplement)]
        public int PveLevelId
        {
            get { return _PveLevelId; }
            set { _PveLevelId = value; }
        }

        private uint _InstanceDifficulty;
        /// <summary>
        /// For a uint, TwosComplement is an unsigned varint, so the largest value, 4294967295,
        /// takes five bytes.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"InstanceDifficulty", DataFormat = DataFormat.TwosComplement)]
        public uint InstanceDifficulty
        {
            get { return _InstanceDifficulty; }
            set { _InstanceDifficulty = value; }
        }

        private int _RandomSeed;
        [ProtoMember(4, IsRequired = true, Name = @"RandomSeed", DataFormat = DataFormat.TwosComplement)]
        public int RandomSeed
        {
            get { return _RandomSeed; }
            set { _RandomSeed = value; }
        }

        private ProPveBattleSimCtx _SimCtx;
        /// <summary>
        /// DataFormat.Default writes the nested message as a length-prefixed sub-message under tag
        /// 5, encoded by its own contract.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"SimCtx", DataFormat = DataFormat.Default)]
        public ProPveBattleSimCtx SimCtx
        {
            get { return _SimCtx; }
            set { _SimCtx = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"PVECommonFightResultVerifyAck")]
    public class PVECommonFightResultVerifyAck : IExtensible
    {
        public PVECommonFightResultVerifyAck() { }

        private int _Result;
        /// <summary>
        /// A plain int that this class does not interpret; its meaning comes from whatever code
        /// reads it.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private uint _StarNum;
        [ProtoMember(2, IsRequired = true, Name = @"StarNum", DataFormat = DataFormat.TwosComplement)]
        public uint StarNum
        {
            get { return _StarNum; }
            set { _StarNum = value; }
        }

        private ProFightDropInfo _DropInfo;
        [ProtoMember(3, IsRequired = true, Name = @"DropInfo", DataFormat = DataFormat.Default)]
        public ProFightDropInfo DropInfo
        {
            get { return _DropInfo; }
            set { _DropInfo = value; }
        }

        /// <summary>
        /// A long written as a varint, taking up to ten bytes; negative values always take the full
        /// ten.
        /// </summary>
        private long _MysteryBussinessmanLeaveTime;
        [ProtoMember(4, IsRequired = true, Name = @"MysteryBussinessmanLeaveTime", DataFormat = DataFormat.TwosComplement)]
        public long MysteryBussinessmanLeaveTime
        {
            get { return _MysteryBussinessmanLeaveTime; }
            set { _MysteryBussinessmanLeaveTime = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds the same data as the common verify request except InstanceDifficulty, so RandomSeed is
    /// at tag 3 and SimCtx at tag 4. Renumbering either class to match the other would break peers
    /// built against the current tags.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PVEActiveFightResultVerifyReq")]
    public class PVEActiveFightResultVerifyReq : IExtensible
    {
        public PVEActiveFightResultVerifyReq() { }

        private int _PveInstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"PveInstanceId", DataFormat = DataFormat.TwosComplement)]
        public int PveInstanceId
        {
            get { return _PveInstanceId; }
            set { _PveInstanceId = value; }
        }

        private int _PveLevelId;
        [ProtoMember(2, IsRequired = true, Name = @"PveLevelId", DataFormat = DataFormat.TwosComplement)]
        public int PveLevelId
        {
            get { return _PveLevelId; }
            set { _PveLevelId = value; }
        }

        private int _RandomSeed;
        [ProtoMember(3, IsRequired = true, Name = @"RandomSeed", DataFormat = DataFormat.TwosComplement)]
        public int RandomSeed
        {
            get { return _RandomSeed; }
            set { _RandomSeed = value; }
        }

        private ProPveBattleSimCtx _SimCtx;
        [ProtoMember(4, IsRequired = true, Name = @"SimCtx", DataFormat = DataFormat.Default)]
        public ProPveBattleSimCtx SimCtx
        {
            get { return _SimCtx; }
            set { _SimCtx = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries only the demo enemy id at tag 1, and it is written even when it is 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PVPDemoFightStartReq")]
    public class PVPDemoFightStartReq : IExtensible
    {
        public PVPDemoFightStartReq() { }

        private int _DemoEnemyId;
        [ProtoMember(1, IsRequired = true, Name = @"DemoEnemyId", DataFormat = DataFormat.TwosComplement)]
        public int DemoEnemyId
        {
            get { return _DemoEnemyId; }
            set { _DemoEnemyId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Wraps one ProPVPFightDropInfo at tag 1, which is written as a length-prefixed nested
    /// message.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PVPFightResultNtf")]
    public class PVPFightResultNtf : IExtensible
    {
        public PVPFightResultNtf() { }

        private ProPVPFightDropInfo _DropInfo;
        [ProtoMember(1, IsRequired = true, Name = @"DropInfo", DataFormat = DataFormat.Default)]
        public ProPVPFightDropInfo DropInfo
        {
            get { return _DropInfo; }
            set { _DropInfo = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"PVPFightChooseDropItemReq")]
    public class PVPFightChooseDropItemReq : IExtensible
    {
        public PVPFightChooseDropItemReq() { }

        /// <summary>
        /// No range check exists here, so any int, including a negative one or one past the end of
        /// a drop list, serializes unchanged.
        /// </summary>
        private int _Index;
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Declares no fields, so an instance serializes to zero bytes unless extension data was kept.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PVPFightChooseDropItemAck")]
    public class PVPFightChooseDropItemAck : IExtensible
    {
        public PVPFightChooseDropItemAck() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Declares no fields, so an instance serializes to zero bytes unless extension data was kept.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PVPFightContinueChooseDropItemReq")]
    public class PVPFightContinueChooseDropItemReq : IExtensible
    {
        public PVPFightContinueChooseDropItemReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Declares no fields, so an instance serializes to zero bytes unless extension data was kept.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PVPFightContinueChooseDropItemAck")]
    public class PVPFightContinueChooseDropItemAck : IExtensible
    {
        public PVPFightContinueChooseDropItemAck() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
