/*
 * Declares protobuf-net message contracts that carry data and contain no logic. Each class maps
 * its properties to numbered protobuf fields, and protobuf-net reads and writes them by those tag
 * numbers, not by property names or the Name text. Scalar fields sit behind a private backing
 * field with a get/set property. Repeated fields are readonly lists exposed by a getter only, so
 * deserialization appends into the list the object already holds. Every class also implements
 * IExtensible through a lazily created extension object, and the classes refer to one another only
 * through nested message types.
 */
namespace Quaterex.ProjectM.Protocol {
  /// <summary>
  /// Three of the four fields are optional and carry a DefaultValue attribute, so a zero or null
  /// value is left off the wire entirely. Only Result is always written, which keeps the smallest
  /// encoded message at two bytes.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PVEActiveFightResultVerifyAck")]
  public class PVEActiveFightResultVerifyAck : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Required, so a Result of 0 is still written, as key byte 0x08 followed by 0x00. With
    /// TwosComplement a negative value such as -1 is sign-extended to 64 bits and takes a 10-byte
    /// varint.
    /// </summary>
    private int _Result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value; }
    }

    /// <summary>
    /// Optional with DefaultValue 0, so protobuf-net skips writing it when it equals 0, and a
    /// reader cannot tell an explicit 0 from an absent field. A value of 5 is sent as 0x10 0x05,
    /// which is tag 2 with the varint wire type.
    /// </summary>
    private int _PveInstanceId = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PveInstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int PveInstanceId {
      get { return _PveInstanceId; }
      set { _PveInstanceId = value; }
    }

    /// <summary>
    /// Null is the default and is not written. When the field is absent on read, the initializer
    /// leaves it null, so consumers must check for null before using it. When set, the nested
    /// message is written length-prefixed under key 0x22 (tag 3, wire type 2).
    /// </summary>
    private ProFightDropInfo _DropInfo = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"DropInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ProFightDropInfo DropInfo {
      get { return _DropInfo; }
      set { _DropInfo = value; }
    }

    /// <summary>
    /// Tag 4 gives key byte 0x20. The field names and tags here differ from the similar count in
    /// JuxianzhuangFightResultVerifyAck, so the two acks cannot be decoded as each other.
    /// </summary>
    private int _ChallengeCountLeft = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ChallengeCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ChallengeCountLeft {
      get { return _ChallengeCountLeft; }
      set { _ChallengeCountLeft = value; }
    }
    /// <summary>
    /// Starts null. Protobuf-net calls GetExtensionObject with createIfMissing true when it meets
    /// tags the class does not declare, stores those raw fields here and writes them back out.
    /// Fields from a peer with a wider schema therefore survive a read-then-write round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Implemented explicitly, so it can only be reached through an IExtensible reference, not on
    /// the class itself. Extensible.GetExtensionObject takes the field by ref so that it can store
    /// the object it creates on first use.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// All five fields are required, so each one is written even when it holds its default value. A
  /// freshly constructed instance serializes its false and zero values as real entries, not as
  /// absent ones.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JuxianzhuangFightResultVerifyReq")]
  public class JuxianzhuangFightResultVerifyReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// A required bool is encoded as a one-byte varint: false becomes 0x08 0x00 and true becomes
    /// 0x08 0x01.
    /// </summary>
    private bool _IsDefaultActive;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"IsDefaultActive", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsDefaultActive {
      get { return _IsDefaultActive; }
      set { _IsDefaultActive = value; }
    }
    private int _JuxianzhuangInstanceId;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"JuxianzhuangInstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int JuxianzhuangInstanceId {
      get { return _JuxianzhuangInstanceId; }
      set { _JuxianzhuangInstanceId = value; }
    }
    private int _PveLevelId;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"PveLevelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PveLevelId {
      get { return _PveLevelId; }
      set { _PveLevelId = value; }
    }
    /// <summary>
    /// Encoded with TwosComplement, so a negative seed costs 10 bytes on the wire, while 0 to 127
    /// fits in one byte after the 0x20 key.
    /// </summary>
    private int _RandomSeed;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"RandomSeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RandomSeed {
      get { return _RandomSeed; }
      set { _RandomSeed = value; }
    }
    /// <summary>
    /// A nested message with no initializer, so it stays null until it is assigned. On the wire it
    /// is length-delimited under key 0x2A, which is 5 shifted left three bits, or'd with wire type
    /// 2.
    /// </summary>
    private ProPveBattleSimCtx _SimCtx;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"SimCtx", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ProPveBattleSimCtx SimCtx {
      get { return _SimCtx; }
      set { _SimCtx = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Has the same shape as PVEActiveFightResultVerifyAck without the instance id, so DropInfo moves
  /// to tag 2 and the count moves to tag 3. A payload from one ack therefore does not map
  /// field-for-field onto the other.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JuxianzhuangFightResultVerifyAck")]
  public class JuxianzhuangFightResultVerifyAck : global::ProtoBuf.IExtensible {
    private int _Result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value; }
    }

    /// <summary>
    /// Optional nested message under key 0x12. It stays null when absent and is not written while
    /// null.
    /// </summary>
    private ProFightDropInfo _DropInfo = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"DropInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ProFightDropInfo DropInfo {
      get { return _DropInfo; }
      set { _DropInfo = value; }
    }

    /// <summary>
    /// Tag 3 with default 0, so a count of zero is omitted and reads back as zero from the
    /// initializer.
    /// </summary>
    private int _ChallengeNumLeft = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ChallengeNumLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ChallengeNumLeft {
      get { return _ChallengeNumLeft; }
      set { _ChallengeNumLeft = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Both ids are required and plain varints. The class does not check their ranges, so any int,
  /// negative values included, is carried as is.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveInstanceSweepReq")]
  public class ActiveInstanceSweepReq : global::ProtoBuf.IExtensible {
    private int _PveInstanceId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PveInstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PveInstanceId {
      get { return _PveInstanceId; }
      set { _PveInstanceId = value; }
    }
    private int _PveLevelId;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"PveLevelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PveLevelId {
      get { return _PveLevelId; }
      set { _PveLevelId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Unlike the other acks, DropInfo here is a repeated field, so it can carry any number of drop
  /// entries, including none.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveInstanceSweepAck")]
  public class ActiveInstanceSweepAck : global::ProtoBuf.IExtensible {
    private int _Result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value; }
    }
    /// <summary>
    /// Repeated and not packed: each entry is its own length-delimited record under key 0x12, so
    /// three drops produce three 0x12 keys. The list is never null, and an empty list writes
    /// nothing. With no setter, protobuf-net adds to this existing instance, so merging into a
    /// reused object appends to whatever it already holds unless Clear is called first.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProFightDropInfo> _DropInfo = new global::System.Collections.Generic.List<ProFightDropInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"DropInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProFightDropInfo> DropInfo {
      get { return _DropInfo; }
    }
  
    /// <summary>
    /// Optional with default 0. A zero value is omitted on write and comes back as 0 on read.
    /// </summary>
    private int _ChallengeNumLeft = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ChallengeNumLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ChallengeNumLeft {
      get { return _ChallengeNumLeft; }
      set { _ChallengeNumLeft = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Declares no fields, so a new instance serializes to zero bytes. It only produces output if
  /// unknown fields were kept in its extension object.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdventrueInfoReq")]
  public class AdventrueInfoReq : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// The widest message here, with twenty tags. Tags 1 to 15 use one-byte keys and tags 16 to 20
  /// need two-byte keys, because the key value reaches 128 or more.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdventrueInfoAck")]
  public class AdventrueInfoAck : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Required, so it is written even when no refreshes are left. 0 becomes 0x08 0x00.
    /// </summary>
    private int _RefreshCountLeftNum;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RefreshCountLeftNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RefreshCountLeftNum {
      get { return _RefreshCountLeftNum; }
      set { _RefreshCountLeftNum = value; }
    }
    private int _RebornCountLeftNum;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"RebornCountLeftNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RebornCountLeftNum {
      get { return _RebornCountLeftNum; }
      set { _RebornCountLeftNum = value; }
    }
    private int _Honour;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Honour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Honour {
      get { return _Honour; }
      set { _Honour = value; }
    }
    private int _CurrentLevel;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"CurrentLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrentLevel {
      get { return _CurrentLevel; }
      set { _CurrentLevel = value; }
    }
    private int _State;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"State", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int State {
      get { return _State; }
      set { _State = value; }
    }
    /// <summary>
    /// Repeated int with no packing, so each element carries its own key. For example, [1, 2, 3]
    /// under tag 6 encodes as 30 01 30 02 30 03, six bytes in all.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _RoadTypeList = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(6, Name=@"RoadTypeList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> RoadTypeList {
      get { return _RoadTypeList; }
    }

    /// <summary>
    /// A separate list under tag 7. Nothing in the class keeps its length equal to RoadTypeList, so
    /// any pairing between the two is up to the code that fills them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _EventTypeList = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(7, Name=@"EventTypeList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> EventTypeList {
      get { return _EventTypeList; }
    }

    private int _CurrentEvent;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"CurrentEvent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrentEvent {
      get { return _CurrentEvent; }
      set { _CurrentEvent = value; }
    }
    /// <summary>
    /// Optional with default 0. A level id of 0 is not sent, and a reader sees 0 from the
    /// initializer either way.
    /// </summary>
    private int _PveLevelId = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"PveLevelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int PveLevelId {
      get { return _PveLevelId; }
      set { _PveLevelId = value; }
    }
    /// <summary>
    /// Optional under tag 10, key 0x50. It is omitted when 0.
    /// </summary>
    private int _PveMonsterLevel = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"PveMonsterLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int PveMonsterLevel {
      get { return _PveMonsterLevel; }
      set { _PveMonsterLevel = value; }
    }
    /// <summary>
    /// Repeated int under tag 11, key 0x58 per element. An empty list adds no bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _PveExtraBuf = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(11, Name=@"PveExtraBuf", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> PveExtraBuf {
      get { return _PveExtraBuf; }
    }

    /// <summary>
    /// Repeated nested messages under tag 12. Each item is written with key 0x62 and its own length
    /// prefix, in list order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProDropItemInfo> _RewardItemList = new global::System.Collections.Generic.List<ProDropItemInfo>();
    [global::ProtoBuf.ProtoMember(12, Name=@"RewardItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProDropItemInfo> RewardItemList {
      get { return _RewardItemList; }
    }
  
    /// <summary>
    /// Optional under tag 13, key 0x68. An id of 0 is omitted.
    /// </summary>
    private int _RewardBufId = default(int);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"RewardBufId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int RewardBufId {
      get { return _RewardBufId; }
      set { _RewardBufId = value; }
    }
    private int _RewardHonour = default(int);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"RewardHonour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int RewardHonour {
      get { return _RewardHonour; }
      set { _RewardHonour = value; }
    }
    private int _FightHonour = default(int);
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"FightHonour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int FightHonour {
      get { return _FightHonour; }
      set { _FightHonour = value; }
    }
    /// <summary>
    /// Tag 16 is the first field whose key needs two bytes: 16 shifted left three bits is 128,
    /// which encodes as 0x80 0x01 before the value.
    /// </summary>
    private int _FightStar = default(int);
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"FightStar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int FightStar {
      get { return _FightStar; }
      set { _FightStar = value; }
    }
    /// <summary>
    /// Repeated int under tag 17. Each element gets the two-byte key 0x88 0x01, so a list of three
    /// small ints takes nine bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _HonourExchangeBufList = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(17, Name=@"HonourExchangeBufList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> HonourExchangeBufList {
      get { return _HonourExchangeBufList; }
    }

    /// <summary>
    /// The wire uses only tag 18, with key 0x90 0x01. The lowercase Name and backing field, unlike
    /// the property name, affect only schema or text output and not the binary encoding.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _honourBufList = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(18, Name=@"honourBufList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> HonourBufList {
      get { return _honourBufList; }
    }

    /// <summary>
    /// The only 64-bit field in these messages. It is required and encoded as a varint, so small
    /// values take one byte after the 0x98 0x01 key and negative values take 10 bytes.
    /// </summary>
    private long _BonusTaken;
    [global::ProtoBuf.ProtoMember(19, IsRequired = true, Name=@"BonusTaken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long BonusTaken {
      get { return _BonusTaken; }
      set { _BonusTaken = value; }
    }
    /// <summary>
    /// The highest tag in the class. Its key is 160, which encodes as 0xA0 0x01. It is required, so
    /// it is written even when 0.
    /// </summary>
    private int _PveDifficulty;
    [global::ProtoBuf.ProtoMember(20, IsRequired = true, Name=@"PveDifficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PveDifficulty {
      get { return _PveDifficulty; }
      set { _PveDifficulty = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Has no fields, so its encoded form is empty unless extension data was retained.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdventureRoadListReq")]
  public class AdventureRoadListReq : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// State is required, while RebornCountLeftNum is optional here. The two road lists are repeated
  /// and may be empty.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdventureRoadListAck")]
  public class AdventureRoadListAck : global::ProtoBuf.IExtensible {
    private int _Result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value; }
    }
    /// <summary>
    /// Same tag-2 repeated-int layout as RoadTypeList in AdventrueInfoAck uses at tag 6, but the
    /// tag differs, so the two messages cannot be parsed as each other.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _RoadTypeList = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"RoadTypeList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> RoadTypeList {
      get { return _RoadTypeList; }
    }

    private readonly global::System.Collections.Generic.List<int> _EventTypeList = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"EventTypeList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> EventTypeList {
      get { return _EventTypeList; }
    }

    private int _State;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"State", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int State {
      get { return _State; }
      set { _State = value; }
    }
    /// <summary>
    /// Optional here, so a value of 0 is dropped on write. In AdventrueInfoAck the same name is
    /// required at tag 2 and is always written.
    /// </summary>
    private int _RebornCountLeftNum = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"RebornCountLeftNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int RebornCountLeftNum {
      get { return _RebornCountLeftNum; }
      set { _RebornCountLeftNum = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Carries a single required int. The class applies no bounds, so an out-of-range or negative
  /// index is serialized unchanged, the negative case as a 10-byte varint.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdventureRoadChoooseReq")]
  public class AdventureRoadChoooseReq : global::ProtoBuf.IExtensible {
    private int _RoadIndex;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RoadIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RoadIndex {
      get { return _RoadIndex; }
      set { _RoadIndex = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// CurrentEvent, NeedFight, State and PveDifficulty are required and always written. The level,
  /// monster level and extra-buf fields are omitted when they are zero or empty.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdventureRoadChoooseAck")]
  public class AdventureRoadChoooseAck : global::ProtoBuf.IExtensible {
    private int _CurrentEvent;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"CurrentEvent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrentEvent {
      get { return _CurrentEvent; }
      set { _CurrentEvent = value; }
    }
    /// <summary>
    /// Required bool, encoded as key 0x10 followed by 0x00 or 0x01.
    /// </summary>
    private bool _NeedFight;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"NeedFight", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool NeedFight {
      get { return _NeedFight; }
      set { _NeedFight = value; }
    }
    /// <summary>
    /// Optional with default 0, so a response without a level id reads back as 0, the same value as
    /// a level id explicitly set to 0.
    /// </summary>
    private int _PveLevelId = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"PveLevelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int PveLevelId {
      get { return _PveLevelId; }
      set { _PveLevelId = value; }
    }
    private int _PveMonsterLevel = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"PveMonsterLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int PveMonsterLevel {
      get { return _PveMonsterLevel; }
      set { _PveMonsterLevel = value; }
    }
    /// <summary>
    /// Repeated int under tag 5, key 0x28 per element. It is filled by appending on read.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _PveExtraBuf = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(5, Name=@"PveExtraBuf", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> PveExtraBuf {
      get { return _PveExtraBuf; }
    }

    private int _State;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"State", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int State {
      get { return _State; }
      set { _State = value; }
    }
    /// <summary>
    /// Required under tag 7, key 0x38. It is written even when 0.
    /// </summary>
    private int _PveDifficulty;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"PveDifficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PveDifficulty {
      get { return _PveDifficulty; }
      set { _PveDifficulty = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Holds the last three fields of JuxianzhuangFightResultVerifyReq, renumbered as tags 1 to 3,
  /// and all three are required. The nested SimCtx here is length-delimited under key 0x1A.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdventurePVEFightResultVerifyReq")]
  public class AdventurePVEFightResultVerifyReq : global::ProtoBuf.IExtensible {
    private int _PveLevelId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PveLevelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PveLevelId {
      get { return _PveLevelId; }
      set { _PveLevelId = value; }
    }
    /// <summary>
    /// Tag 2 varint. Negative seeds take 10 bytes, as elsewhere under TwosComplement.
    /// </summary>
    private int _RandomSeed;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"RandomSeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RandomSeed {
      get { return _RandomSeed; }
      set { _RandomSeed = value; }
    }
    private ProPveBattleSimCtx _SimCtx;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"SimCtx", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ProPveBattleSimCtx SimCtx {
      get { return _SimCtx; }
      set { _SimCtx = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Result, CurrentEvent and State are required. DropInfo, StarNum and the two honour values are
  /// optional and are omitted at their null or zero defaults.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdventurePVEFightResultVerifyAck")]
  public class AdventurePVEFightResultVerifyAck : global::ProtoBuf.IExtensible {
    private int _Result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value; }
    }

    private ProFightDropInfo _DropInfo = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"DropInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ProFightDropInfo DropInfo {
      get { return _DropInfo; }
      set { _DropInfo = value; }
    }

    /// <summary>
    /// The only unsigned field in these messages. TwosComplement for uint is a plain varint, so 3
    /// encodes as 0x18 0x03 and the maximum value 4294967295 takes five bytes after the key.
    /// </summary>
    private uint _StarNum = default(uint);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"StarNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint StarNum {
      get { return _StarNum; }
      set { _StarNum = value; }
    }

    /// <summary>
    /// Required under tag 4, key 0x20. It appears in every encoded ack of this type.
    /// </summary>
    private int _CurrentEvent;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"CurrentEvent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrentEvent {
      get { return _CurrentEvent; }
      set { _CurrentEvent = value; }
    }
    /// <summary>
    /// Optional under tag 5. Zero honour is omitted and reads back as 0.
    /// </summary>
    private int _RewardHonour = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"RewardHonour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int RewardHonour {
      get { return _RewardHonour; }
      set { _RewardHonour = value; }
    }
    /// <summary>
    /// Optional under tag 6, key 0x30. It is omitted when 0.
    /// </summary>
    private int _FightHonour = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"FightHonour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int FightHonour {
      get { return _FightHonour; }
      set { _FightHonour = value; }
    }
    /// <summary>
    /// Required under tag 7, key 0x38. It is written even when 0.
    /// </summary>
    private int _State;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"State", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int State {
      get { return _State; }
      set { _State = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Has no fields and encodes to zero bytes apart from any retained extension data.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdventureGetRewardReq")]
  public class AdventureGetRewardReq : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Has four required ints: CurrentEvent, CurrentLevel, Honour and State. RewardBufId and the two
  /// lists are optional and add no bytes when zero or empty.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdventureGetRewardAck")]
  public class AdventureGetRewardAck : global::ProtoBuf.IExtensible {
    private int _CurrentEvent;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"CurrentEvent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrentEvent {
      get { return _CurrentEvent; }
      set { _CurrentEvent = value; }
    }
    /// <summary>
    /// Repeated nested messages under key 0x12. Each item is prefixed with its own length, and list
    /// order is kept on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProDropItemInfo> _RewardItemList = new global::System.Collections.Generic.List<ProDropItemInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"RewardItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProDropItemInfo> RewardItemList {
      get { return _RewardItemList; }
    }
  
    /// <summary>
    /// Optional under tag 3, key 0x18. An id of 0 is omitted.
    /// </summary>
    private int _RewardBufId = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"RewardBufId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int RewardBufId {
      get { return _RewardBufId; }
      set { _RewardBufId = value; }
    }
    private int _CurrentLevel;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"CurrentLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrentLevel {
      get { return _CurrentLevel; }
      set { _CurrentLevel = value; }
    }
    private int _Honour;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Honour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Honour {
      get { return _Honour; }
      set { _Honour = value; }
    }
    /// <summary>
    /// Repeated int under tag 6, written as one 0x30 key per element. This is a different tag from
    /// the same-named list in AdventrueInfoAck, which uses tag 17.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _HonourExchangeBufList = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(6, Name=@"HonourExchangeBufList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> HonourExchangeBufList {
      get { return _HonourExchangeBufList; }
    }

    /// <summary>
    /// Required under tag 7, key 0x38. It closes the message in tag order.
    /// </summary>
    private int _State;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"State", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int State {
      get { return _State; }
      set { _State = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
