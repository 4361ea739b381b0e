/*
 * Defines the protobuf-net contracts for five SFExpress request/ack pairs: slot info, task list,
 * refresh, slot start and slot end. Each class keeps its data in private backing fields behind
 * properties whose ProtoMember tag numbers, not names, identify the field on the wire, so a tag
 * must never change or be reused. Each class also implements IExtensible, so fields with tags it
 * does not know are stored in its extension object and written back out instead of being lost.
 * SFExpressRefreshAck repeats SFExpressTaskListAck's three fields one tag higher, after a leading
 * Result.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Has no members, so its encoded body is empty unless it holds extension data; the
    /// [Serializable] attribute concerns .NET serialization only and does not affect the protobuf
    /// encoding.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressInfoReq")]
    public class SFExpressInfoReq : IExtensible
    {
        public SFExpressInfoReq() { }
        /// <summary>
        /// Stays null until the deserializer meets an unknown tag or GetExtensionObject is called
        /// with createIfMissing true; every class below repeats this field and method.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Implemented explicitly, so it is reachable only through IExtensible; passing the field
        /// by ref lets Extensible.GetExtensionObject create and store the object on first use.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"SFExpressInfoAck")]
    public class SFExpressInfoAck : IExtensible
    {
        public SFExpressInfoAck() { }

        /// <summary>
        /// Read-only and created here, so the list is never null. The deserializer appends to this
        /// instance, and an empty list writes no bytes and reads back as empty.
        /// </summary>
        private readonly List<ProSFExpressTaskSlotInfo> _TaskSlotList = new List<ProSFExpressTaskSlotInfo>();
        /// <summary>
        /// With DataFormat.Default on a class element, each entry is written under tag 1 as its own
        /// length-prefixed nested message.
        /// </summary>
        [ProtoMember(1, Name = @"TaskSlotList", DataFormat = DataFormat.Default)]
        public List<ProSFExpressTaskSlotInfo> TaskSlotList { get { return _TaskSlotList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"SFExpressTaskListReq")]
    public class SFExpressTaskListReq : IExtensible
    {
        public SFExpressTaskListReq() { }

        private int _Index;
        /// <summary>
        /// IsRequired makes protobuf-net write Index even when it is 0, which it would otherwise
        /// omit. TwosComplement is the plain varint form, so a negative value takes ten bytes.
        /// </summary>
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

    [Serializable, ProtoContract(Name = @"SFExpressTaskListAck")]
    public class SFExpressTaskListAck : IExtensible
    {
        public SFExpressTaskListAck() { }

        /// <summary>
        /// Not marked IsPacked, so every int is written with its own tag-1 key; for example, three
        /// ids produce three key/value pairs.
        /// </summary>
        private readonly List<int> _TaskList = new List<int>();
        [ProtoMember(1, Name = @"TaskList", DataFormat = DataFormat.TwosComplement)]
        public List<int> TaskList { get { return _TaskList; } }

        private int _FreeRefreshNumLeft;
        /// <summary>
        /// Because it is required, a value of 0 still appears on the wire, so the receiver can tell
        /// "none left" apart from an absent field.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"FreeRefreshNumLeft", DataFormat = DataFormat.TwosComplement)]
        public int FreeRefreshNumLeft
        {
            get { return _FreeRefreshNumLeft; }
            set { _FreeRefreshNumLeft = value; }
        }

        private int _GoldRefreshNum;
        [ProtoMember(3, IsRequired = true, Name = @"GoldRefreshNum", DataFormat = DataFormat.TwosComplement)]
        public int GoldRefreshNum
        {
            get { return _GoldRefreshNum; }
            set { _GoldRefreshNum = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"SFExpressRefreshReq")]
    public class SFExpressRefreshReq : IExtensible
    {
        public SFExpressRefreshReq() { }

        /// <summary>
        /// Required, so false is still sent, encoded as varint 0.
        /// </summary>
        private bool _IsGoldRefresh;
        [ProtoMember(1, IsRequired = true, Name = @"IsGoldRefresh", DataFormat = DataFormat.Default)]
        public bool IsGoldRefresh
        {
            get { return _IsGoldRefresh; }
            set { _IsGoldRefresh = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"SFExpressRefreshAck")]
    public class SFExpressRefreshAck : IExtensible
    {
        public SFExpressRefreshAck() { }

        /// <summary>
        /// Result takes tag 1 here, which pushes TaskList, FreeRefreshNumLeft and GoldRefreshNum to
        /// tags 2 to 4 instead of 1 to 3 as in SFExpressTaskListAck; the two messages cannot be
        /// decoded as each other.
        /// </summary>
        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private readonly List<int> _TaskList = new List<int>();
        [ProtoMember(2, Name = @"TaskList", DataFormat = DataFormat.TwosComplement)]
        public List<int> TaskList { get { return _TaskList; } }

        private int _FreeRefreshNumLeft;
        [ProtoMember(3, IsRequired = true, Name = @"FreeRefreshNumLeft", DataFormat = DataFormat.TwosComplement)]
        public int FreeRefreshNumLeft
        {
            get { return _FreeRefreshNumLeft; }
            set { _FreeRefreshNumLeft = value; }
        }

        private int _GoldRefreshNum;
        [ProtoMember(4, IsRequired = true, Name = @"GoldRefreshNum", DataFormat = DataFormat.TwosComplement)]
        public int GoldRefreshNum
        {
            get { return _GoldRefreshNum; }
            set { _GoldRefreshNum = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"SFExpressTaskSlotStartReq")]
    public class SFExpressTaskSlotStartReq : IExtensible
    {
        public SFExpressTaskSlotStartReq() { }

        private int _Index;
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        private int _TaskId;
        [ProtoMember(2, IsRequired = true, Name = @"TaskId", DataFormat = DataFormat.TwosComplement)]
        public int TaskId
        {
            get { return _TaskId; }
            set { _TaskId = value; }
        }

        /// <summary>
        /// Each ulong is written as an unsigned varint under its own tag 3; an empty list sends no
        /// ids.
        /// </summary>
        private readonly List<ulong> _CardInsId = new List<ulong>();
        [ProtoMember(3, Name = @"CardInsId", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> CardInsId { get { return _CardInsId; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"SFExpressTaskSlotStartAck")]
    public class SFExpressTaskSlotStartAck : IExtensible
    {
        public SFExpressTaskSlotStartAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private ProSFExpressTaskSlotInfo _Info;
        /// <summary>
        /// The Info value is encoded as a nested message under tag 2, after Result.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Info", DataFormat = DataFormat.Default)]
        public ProSFExpressTaskSlotInfo Info
        {
            get { return _Info; }
            set { _Info = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"SFExpressTaskSlotEndReq")]
    public class SFExpressTaskSlotEndReq : IExtensible
    {
        public SFExpressTaskSlotEndReq() { }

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

    [Serializable, ProtoContract(Name = @"SFExpressTaskSlotEndAck")]
    public class SFExpressTaskSlotEndAck : IExtensible
    {
        public SFExpressTaskSlotEndAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private int _Index;
        /// <summary>
        /// Tag 2 of the ack, unlike tag 1 in SFExpressTaskSlotEndReq, because Result comes first.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// Repeated nested messages under tag 3; the list may be empty, and it is never null.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        [ProtoMember(3, Name = @"ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet { get { return _ItemGet; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
