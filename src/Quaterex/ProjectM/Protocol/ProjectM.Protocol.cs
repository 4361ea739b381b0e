#pragma warning disable CS1591, CS0612, CS3021
namespace Quaterex.ProjectM.Protocol
{

    /// <summary>
    /// The Name given to ProtoContract only names the message in exported schemas. The encoded
    /// bytes carry field tag numbers and no type name, so renaming the class leaves the wire format
    /// unchanged, while changing any tag number breaks compatibility with every peer.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KongfuReformAck")]
    public class KongfuReformAck : global::ProtoBuf.IExtensible
    {

        private int _Result;
        /// <summary>
        /// TwosComplement writes a plain varint. A negative Result such as -1 is sign-extended to
        /// 64 bits and takes ten bytes. IsRequired forces the field to be written even at its
        /// default, so a Result of 0 still appears on the wire as 08 00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private uint _ReformLevel;
        /// <summary>
        /// A uint varint stores seven bits per byte, low bits first. For example, ReformLevel 300
        /// encodes as tag 10 followed by AC 02: the low seven bits 0x2C get the continuation bit to
        /// become 0xAC, and 300 shifted right by 7 leaves 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ReformLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ReformLevel
        {
            get { return _ReformLevel; }
            set { _ReformLevel = value; }
        }

        /// <summary>
        /// Starts null. protobuf-net creates it only when unknown fields turn up during a read or
        /// when asked with createIfMissing, and it writes those retained fields back out when the
        /// object is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Implemented explicitly, so it is reachable only through the IExtensible interface and
        /// not as a public member of the class. With createIfMissing false it returns whatever is
        /// stored, which is null if nothing unknown was ever read.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KongfuRemoveNtf")]
    public class KongfuRemoveNtf : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// The list is created once and has no setter, so the deserializer appends decoded values
        /// to this same instance. An empty list writes nothing, which means an empty field and an
        /// absent field read back the same. The field is not packed, so each id gets its own tag:
        /// ids 7 and 9 encode as 08 07 08 09.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ulong> _KongfuInstanceId = new global::System.Collections.Generic.List<ulong>();
        [global::ProtoBuf.ProtoMember(1, Name=@"KongfuInstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<ulong> KongfuInstanceId
        {
            get { return _KongfuInstanceId; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Each message class keeps a separate extension store, so unknown data read into one
        /// message never leaks into another.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"KongfuGetNtf")]
    public class KongfuGetNtf : global::ProtoBuf.IExtensible
    {

        private readonly global::System.Collections.Generic.List<ProKongfuInfo> _Kongfus = new global::System.Collections.Generic.List<ProKongfuInfo>();
        /// <summary>
        /// DataFormat.Default makes each ProKongfuInfo element a length-prefixed sub-message under
        /// tag 1, one entry per list item, in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"Kongfus", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProKongfuInfo> Kongfus
        {
            get { return _Kongfus; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"KongfuSetReq")]
    public class KongfuSetReq : global::ProtoBuf.IExtensible
    {

        private uint _BattleTeamSlotIndex;
        /// <summary>
        /// All three fields are required, so a freshly constructed request still serializes as slot
        /// 0, slot 0 and instance id 0 rather than as an empty message. A receiver therefore always
        /// sees explicit values for all three.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"BattleTeamSlotIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint BattleTeamSlotIndex
        {
            get { return _BattleTeamSlotIndex; }
            set { _BattleTeamSlotIndex = value; }
        }
        private uint _KongfuSlotIndex;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"KongfuSlotIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint KongfuSlotIndex
        {
            get { return _KongfuSlotIndex; }
            set { _KongfuSlotIndex = value; }
        }
        private ulong _KongfuInsId;
        /// <summary>
        /// A ulong varint can take up to ten bytes. It has the same element type as the ids in
        /// KongfuRemoveNtf.KongfuInstanceId, so values from one can be passed into the other
        /// without conversion.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"KongfuInsId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong KongfuInsId
        {
            get { return _KongfuInsId; }
            set { _KongfuInsId = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"KongfuSetAck")]
    public class KongfuSetAck : global::ProtoBuf.IExtensible
    {

        private int _Result;
        /// <summary>
        /// Same encoding as the other Result fields: required, always written, and ten bytes when
        /// negative.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"KongfuUnSetReq")]
    public class KongfuUnSetReq : global::ProtoBuf.IExtensible
    {

        private uint _BattleTeamSlotIndex;
        /// <summary>
        /// Carries the same two indices at the same tags 1 and 2 as KongfuSetReq, but has no
        /// instance id at tag 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"BattleTeamSlotIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint BattleTeamSlotIndex
        {
            get { return _BattleTeamSlotIndex; }
            set { _BattleTeamSlotIndex = value; }
        }
        private uint _KongfuSlotIndex;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"KongfuSlotIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint KongfuSlotIndex
        {
            get { return _KongfuSlotIndex; }
            set { _KongfuSlotIndex = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"KongfuUnSetAck")]
    public class KongfuUnSetAck : global::ProtoBuf.IExtensible
    {

        private int _Result;
        /// <summary>
        /// The encoding is identical to KongfuSetAck.Result, so the bytes of the two acks cannot be
        /// told apart. Which one was received must be known from outside the message body.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"PlayerSignInfoReq")]
    public class PlayerSignInfoReq : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// PlayerSignInfoReq declares no fields, so it serializes to zero bytes unless unknown
        /// fields were retained here from an earlier read.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"PlayerSignInfoAck")]
    public class PlayerSignInfoAck : global::ProtoBuf.IExtensible
    {

        private readonly global::System.Collections.Generic.List<ProSignInInfo> _SignInfo = new global::System.Collections.Generic.List<ProSignInInfo>();
        /// <summary>
        /// Each ProSignInInfo becomes its own length-prefixed entry under tag 1. The getter-only
        /// list is filled in place during deserialization.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"SignInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProSignInInfo> SignInfo
        {
            get { return _SignInfo; }
        }

        private bool _HasSignInToday;
        /// <summary>
        /// A required bool is written as a 0 or 1 varint even when false. With HasSignInToday
        /// false, this field adds 10 00 to the output.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"HasSignInToday", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool HasSignInToday
        {
            get { return _HasSignInToday; }
            set { _HasSignInToday = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"PlayerSignInRewardReq")]
    public class PlayerSignInRewardReq : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Declares no fields either, so it encodes to the same empty byte sequence as the other
        /// field-less requests in this namespace.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"PlayerSignInRewardAck")]
    public class PlayerSignInRewardAck : global::ProtoBuf.IExtensible
    {

        private int _Result;
        /// <summary>
        /// Result is required and at tag 1, as in every other ack here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        /// <summary>
        /// The backing field and the wire Name are lowercase while the property is DropInfo. Only
        /// tag 2 matters on the wire, so the case difference affects schema export only and not the
        /// encoded bytes.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ProDropItemInfo> _dropInfo = new global::System.Collections.Generic.List<ProDropItemInfo>();
        [global::ProtoBuf.ProtoMember(2, Name=@"dropInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProDropItemInfo> DropInfo
        {
            get { return _dropInfo; }
        }

        private readonly global::System.Collections.Generic.List<ProSignInInfo> _SignInfo = new global::System.Collections.Generic.List<ProSignInInfo>();
        /// <summary>
        /// Uses the same element type as PlayerSignInfoAck.SignInfo, but sits at tag 3 here and at
        /// tag 1 there. Bytes from one ack therefore do not decode into the other's SignInfo list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"SignInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProSignInInfo> SignInfo
        {
            get { return _SignInfo; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"DailyTaskInfoReq")]
    public class DailyTaskInfoReq : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// No fields: an empty request body on the wire.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"DailyTaskInfoAck")]
    public class DailyTaskInfoAck : global::ProtoBuf.IExtensible
    {

        private readonly global::System.Collections.Generic.List<ProDailyTaskInfo> _TaskInfo = new global::System.Collections.Generic.List<ProDailyTaskInfo>();
        /// <summary>
        /// Each ProDailyTaskInfo is a separate sub-message under tag 1. An empty list produces no
        /// bytes for this field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"TaskInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProDailyTaskInfo> TaskInfo
        {
            get { return _TaskInfo; }
        }

        private int _BonusTaken;
        /// <summary>
        /// Required int. It is written even at 0, and a negative value would take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"BonusTaken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BonusTaken
        {
            get { return _BonusTaken; }
            set { _BonusTaken = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"DailyTaskSingleRewardReq")]
    public class DailyTaskSingleRewardReq : global::ProtoBuf.IExtensible
    {

        private int _Type;
        /// <summary>
        /// Type is required, so it is always written, including when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"DailyTaskSingleRewardAck")]
    public class DailyTaskSingleRewardAck : global::ProtoBuf.IExtensible
    {

        private int _Result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private readonly global::System.Collections.Generic.List<ProDropItemInfo> _DropItem = new global::System.Collections.Generic.List<ProDropItemInfo>();
        /// <summary>
        /// Drop items are repeated sub-messages at tag 2. A receiver reading into a new instance
        /// starts from an empty list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"DropItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProDropItemInfo> DropItem
        {
            get { return _DropItem; }
        }

        private ProDailyTaskInfo _TaskInfo;
        /// <summary>
        /// Optional with DefaultValue(null): a null TaskInfo writes nothing for tag 3, and a reader
        /// that finds no tag 3 leaves the property null. Code that reads this ack must therefore
        /// allow for a missing task entry.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"TaskInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ProDailyTaskInfo TaskInfo
        {
            get { return _TaskInfo; }
            set { _TaskInfo = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"DailyTaskBonusBoxReq")]
    public class DailyTaskBonusBoxReq : global::ProtoBuf.IExtensible
    {

        private int _BoxIndex;
        /// <summary>
        /// Required int, always written. An index of -1 would encode as ten bytes rather than one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"BoxIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BoxIndex
        {
            get { return _BoxIndex; }
            set { _BoxIndex = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"DailyTaskBonusBoxAck")]
    public class DailyTaskBonusBoxAck : global::ProtoBuf.IExtensible
    {

        private int _Result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private readonly global::System.Collections.Generic.List<ProDropItemInfo> _DropItem = new global::System.Collections.Generic.List<ProDropItemInfo>();
        [global::ProtoBuf.ProtoMember(2, Name=@"DropItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProDropItemInfo> DropItem
        {
            get { return _DropItem; }
        }

        private int _BonusTaken;
        /// <summary>
        /// The same quantity appears in DailyTaskInfoAck at tag 2, but here it sits at tag 3, after
        /// the DropItem list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"BonusTaken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BonusTaken
        {
            get { return _BonusTaken; }
            set { _BonusTaken = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"GalleryInfoReq")]
    public class GalleryInfoReq : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// No fields: encodes as zero bytes.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"GalleryInfoAck")]
    public class GalleryInfoAck : global::ProtoBuf.IExtensible
    {

        private readonly global::System.Collections.Generic.List<int> _Cards = new global::System.Collections.Generic.List<int>();
        /// <summary>
        /// The three int lists are not packed, so every element carries its own tag. The value 5
        /// encodes as 08 05 in Cards, 10 05 in Equips and 18 05 in Kongfu.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"Cards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> Cards
        {
            get { return _Cards; }
        }

        private readonly global::System.Collections.Generic.List<int> _Equips = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(2, Name=@"Equips", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> Equips
        {
            get { return _Equips; }
        }

        private readonly global::System.Collections.Generic.List<int> _Kongfu = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(3, Name=@"Kongfu", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> Kongfu
        {
            get { return _Kongfu; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"MesshallInfoReq")]
    public class MesshallInfoReq : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// No fields: encodes as zero bytes.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"MesshallInfoAck")]
    public class MesshallInfoAck : global::ProtoBuf.IExtensible
    {

        private bool _FinishedLunch;
        /// <summary>
        /// Both flags are required and always written. An instance with both false still encodes as
        /// 08 00 10 00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"FinishedLunch", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool FinishedLunch
        {
            get { return _FinishedLunch; }
            set { _FinishedLunch = value; }
        }
        private bool _FinishedSupper;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"FinishedSupper", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool FinishedSupper
        {
            get { return _FinishedSupper; }
            set { _FinishedSupper = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"MesshallMealReq")]
    public class MesshallMealReq : global::ProtoBuf.IExtensible
    {

        private bool _IsLunch;
        /// <summary>
        /// Required here, so false is sent explicitly as 08 00. In MesshallMealAck the field of the
        /// same name is optional instead.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"IsLunch", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsLunch
        {
            get { return _IsLunch; }
            set { _IsLunch = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"MesshallMealAck")]
    public class MesshallMealAck : global::ProtoBuf.IExtensible
    {

        private int _Result;
        /// <summary>
        /// Always written, even when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private bool _IsLunch;
        /// <summary>
        /// The three bool flags are optional with default false, and protobuf-net skips a member
        /// whose value equals its DefaultValue. An ack with Result 0 and all three flags false
        /// therefore encodes as just 08 00, and the reader sees false for each absent flag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"IsLunch", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsLunch
        {
            get { return _IsLunch; }
            set { _IsLunch = value; }
        }
        private bool _IsSupper;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"IsSupper", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsSupper
        {
            get { return _IsSupper; }
            set { _IsSupper = value; }
        }
        private bool _IsPacked;
        /// <summary>
        /// IsPacked is an ordinary boolean data field at tag 4. It has no connection to the packing
        /// option of ProtoMember, which is left unset on every member here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"IsPacked", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsPacked
        {
            get { return _IsPacked; }
            set { _IsPacked = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"RechargeActiveInfoReq")]
    public class RechargeActiveInfoReq : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// No fields: encodes as zero bytes.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"RechargeActiveInfoAck")]
    public class RechargeActiveInfoAck : global::ProtoBuf.IExtensible
    {

        private int _ActiveId;
        /// <summary>
        /// Required, so ActiveId is written even when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ActiveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ActiveId
        {
            get { return _ActiveId; }
            set { _ActiveId = value; }
        }
        private long _StartTime = default(long);
        /// <summary>
        /// The initializer and DefaultValue agree at 0, so a StartTime of 0 is not written, and an
        /// absent field reads back as 0. The receiver cannot tell a zero time from a missing one.
        /// The same holds for EndTime.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"StartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        private long _EndTime = default(long);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        private readonly global::System.Collections.Generic.List<RechargeActiveInfoAck.GiftBoxInfo> _GiftBoxList = new global::System.Collections.Generic.List<RechargeActiveInfoAck.GiftBoxInfo>();
        /// <summary>
        /// Each GiftBoxInfo element is encoded as a length-prefixed sub-message under tag 4, using
        /// the nested contract's own tags inside it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"GiftBoxList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<RechargeActiveInfoAck.GiftBoxInfo> GiftBoxList
        {
            get { return _GiftBoxList; }
        }

        private int _RechargeTotalNum = default(int);
        /// <summary>
        /// Optional with default 0, so a total of 0 is omitted from the output and read back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"RechargeTotalNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int RechargeTotalNum
        {
            get { return _RechargeTotalNum; }
            set { _RechargeTotalNum = value; }
        }

        /// <summary>
        /// A nested contract whose tags 1 to 4 are numbered within its own message. They do not
        /// clash with the outer message's tags 1 to 5, because each element sits inside the tag 4
        /// wrapper.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"GiftBoxInfo")]
        public class GiftBoxInfo : global::ProtoBuf.IExtensible
        {

            private string _BoxName;
            /// <summary>
            /// A required string is written as a length prefix followed by UTF-8 bytes. An empty
            /// BoxName still emits its tag and a zero length.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"BoxName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string BoxName
            {
                get { return _BoxName; }
                set { _BoxName = value; }
            }
            private int _AchieveNum;
            /// <summary>
            /// Has the same name and int type as the AchieveNum carried by
            /// RechargeActiveGiftBoxOpenReq and RechargeActiveGiftBoxOpenAck.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"AchieveNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int AchieveNum
            {
                get { return _AchieveNum; }
                set { _AchieveNum = value; }
            }
            private readonly global::System.Collections.Generic.List<ProDropItemInfo> _BoxContent = new global::System.Collections.Generic.List<ProDropItemInfo>();
            [global::ProtoBuf.ProtoMember(3, Name=@"BoxContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<ProDropItemInfo> BoxContent
            {
                get { return _BoxContent; }
            }

            private bool _IsOpen;
            /// <summary>
            /// Required, so a closed box is sent explicitly as false rather than omitted.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"IsOpen", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool IsOpen
            {
                get { return _IsOpen; }
                set { _IsOpen = value; }
            }

            /// <summary>
            /// Unknown fields found inside a gift box element are stored on that element here, not
            /// in the outer message's extension store.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Holds only unknown fields found at the outer message level. Unknown fields from the
        /// nested gift boxes are kept in each GiftBoxInfo instance.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"RechargeActiveGiftBoxOpenReq")]
    public class RechargeActiveGiftBoxOpenReq : global::ProtoBuf.IExtensible
    {

        private int _AchieveNum;
        /// <summary>
        /// Required in the request, so an AchieveNum of 0 is sent explicitly as 08 00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"AchieveNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AchieveNum
        {
            get { return _AchieveNum; }
            set { _AchieveNum = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"RechargeActiveGiftBoxOpenAck")]
    public class RechargeActiveGiftBoxOpenAck : global::ProtoBuf.IExtensible
    {

        private int _Result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private int _AchieveNum = default(int);
        /// <summary>
        /// Optional in the ack with default 0. An ack carrying AchieveNum 0 omits tag 2, so the
        /// reader gets 0 back only through the default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"AchieveNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int AchieveNum
        {
            get { return _AchieveNum; }
            set { _AchieveNum = value; }
        }
        private readonly global::System.Collections.Generic.List<ProDropItemInfo> _BoxContent = new global::System.Collections.Generic.List<ProDropItemInfo>();
        /// <summary>
        /// Same element type and list behaviour as GiftBoxInfo.BoxContent, but at tag 3 of this
        /// ack.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"BoxContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ProDropItemInfo> BoxContent
        {
            get { return _BoxContent; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"ShortTermRechargeActiveInfoReq")]
    public class ShortTermRechargeActiveInfoReq : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Like RechargeActiveInfoReq, this has no fields and encodes as zero bytes, so the two
        /// requests are indistinguishable by body alone. The message kind has to be carried outside
        /// the serialized payload.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021
