/*
 * Defines the protobuf-net message contracts for item and drop entries, kongfu progress, currency
 * pairs, 2D vectors, recorded player input, fight rewards, PvE instance progress and arena ranking
 * rows. Each class only holds data: the ProtoMember numbers, not the property names, fix the wire
 * layout, so every peer reading these bytes must use the same numbers. Messages nest by reference:
 * ProPveBattleSimCtx holds ProPlayerInputCmd entries, which hold up to two ProVector2D; both drop
 * classes hold ProDropItemInfo lists; ProPveInstanceInfo holds three ProPveInstanceLevelInfo
 * lists. Every class implements IExtensible, so fields with tags it does not declare are kept in a
 * per-instance extension store rather than dropped.
 */
namespace Quaterex.ProjectM.Protocol {
  
  /// <summary>
  /// Worked size: Type=1, Id=1001, Num=5 and KongfuIndex=0 encode as 08 01, 10 E9 07, 18 05, which
  /// is 7 bytes; 1001 needs two varint bytes, and KongfuIndex is left out because it equals its
  /// default.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProDropItemInfo")]
  public class ProDropItemInfo : global::ProtoBuf.IExtensible {
    private int _Type;
    private int _Id;
    private uint _Num;
    private int _KongfuIndex;
    /// <summary>
    /// Holds wire fields whose tags this contract does not declare; it stays null until
    /// GetExtensionObject is called with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The serializer builds instances through this constructor before filling fields, so field
    /// initializers decide what an absent optional field reads back as.
    /// </summary>
    public ProDropItemInfo() {}
    
    /// <summary>
    /// IsRequired true makes the value be written even when it is 0, so an all-zero entry still
    /// costs bytes. TwosComplement is a plain varint: a negative int is sign-extended and takes 10
    /// bytes plus the tag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Type {
      get { return _Type; }
      set { _Type = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Id {
      get { return _Id; }
      set { _Id = value; }
    }
    /// <summary>
    /// Unsigned varint: values below 128 take one byte, and the largest uint takes five.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Num {
      get { return _Num; }
      set { _Num = value; }
    }
    /// <summary>
    /// Optional field: a value equal to DefaultValue is skipped on write, and a missing field
    /// leaves the backing field at its initial 0. The two must agree; if DefaultValue were 5 while
    /// the field starts at 0, a sent 5 would be skipped and read back as 0.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"KongfuIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int KongfuIndex {
      get { return _KongfuIndex; }
      set { _KongfuIndex = value; }
    }
    /// <summary>
    /// Lazily creates the extension store in extensionObject when createIfMissing is true; with
    /// false it returns whatever store exists, which may be null if no unknown field was ever kept.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// Same two-number shape as the Id and Num of ProDropItemInfo, but at tags 1 and 2. Decoding
  /// ProDropItemInfo bytes as this type would put Type into ItemId and Id into ItemNum, and keep
  /// tags 3 and 4 only as extension data.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProItemInfo")]
  public class ProItemInfo : global::ProtoBuf.IExtensible {
    private int _ItemId;
    /// <summary>
    /// Unsigned, so a negative count cannot be carried; casting a negative int into it wraps to a
    /// large value.
    /// </summary>
    private uint _ItemNum;
    private global::ProtoBuf.IExtension extensionObject;
    public ProItemInfo() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ItemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ItemId {
      get { return _ItemId; }
      set { _ItemId = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ItemNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint ItemNum {
      get { return _ItemNum; }
      set { _ItemNum = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// Pairs one kongfu id with a list of nested fragment entries, each an index plus a count.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProKongfuFragmentInfo")]
  public class ProKongfuFragmentInfo : global::ProtoBuf.IExtensible {
    private int _KongfuId;
    /// <summary>
    /// Readonly and created at construction, so the list is never null and has no setter; reading
    /// appends to it. Deserializing into an instance that already has entries merges, adding to
    /// them, so clear the list before reusing an instance.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProKongfuFragmentInfo.KongfuFragment> _Fragment = new global::System.Collections.Generic.List<ProKongfuFragmentInfo.KongfuFragment>();
    private global::ProtoBuf.IExtension extensionObject;
    public ProKongfuFragmentInfo() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"KongfuId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int KongfuId {
      get { return _KongfuId; }
      set { _KongfuId = value; }
    }
    /// <summary>
    /// A repeated field has no IsRequired: an empty list writes nothing, and each element is
    /// written as its own length-prefixed tag-2 entry, so list order survives the round trip.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"Fragment", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProKongfuFragmentInfo.KongfuFragment> Fragment {
      get { return _Fragment; }
    }
  
    /// <summary>
    /// Nested contract named KongfuFragment; both members are required, so each entry costs at
    /// least 4 bytes inside its length prefix.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KongfuFragment")]
    public class KongfuFragment : global::ProtoBuf.IExtensible {
      private int _Index;
      private int _Num;
      private global::ProtoBuf.IExtension extensionObject;
      public KongfuFragment() {}
      
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Index {
        get { return _Index; }
        set { _Index = value; }
      }
      /// <summary>
      /// Signed int here, unlike the uint counts in ProDropItemInfo and ProItemInfo; copying
      /// between them needs a cast, and a negative value takes 10 bytes.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Num {
        get { return _Num; }
        set { _Num = value; }
      }
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        
    }
  
    /// <summary>
    /// This store belongs to the outer message only; unknown fields inside a fragment go to that
    /// fragment's own extensionObject.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Six required members, all written on every send even when zero; the smallest encoding is 12
  /// bytes, one tag byte and one value byte each.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProKongfuInfo")]
  public class ProKongfuInfo : global::ProtoBuf.IExtensible {
    private int _KongfuId;
    /// <summary>
    /// Unsigned 64-bit varint: ids below 128 take one byte, and ids at or above 2^63 take ten.
    /// </summary>
    private ulong _InstanceId;
    private uint _EnhanceLevel;
    private uint _CurrentExp;
    private uint _TotalExp;
    private uint _ReformLevel;
    private global::ProtoBuf.IExtension extensionObject;
    public ProKongfuInfo() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"KongfuId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int KongfuId {
      get { return _KongfuId; }
      set { _KongfuId = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"InstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong InstanceId {
      get { return _InstanceId; }
      set { _InstanceId = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"EnhanceLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint EnhanceLevel {
      get { return _EnhanceLevel; }
      set { _EnhanceLevel = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"CurrentExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint CurrentExp {
      get { return _CurrentExp; }
      set { _CurrentExp = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"TotalExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint TotalExp {
      get { return _TotalExp; }
      set { _TotalExp = value; }
    }
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"ReformLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint ReformLevel {
      get { return _ReformLevel; }
      set { _ReformLevel = value; }
    }
    /// <summary>
    /// Same lazy extension store as the other contracts; it is created only when an unknown tag is
    /// met or the store is asked for with creation on.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// A signed type/value pair; a Value of -1 encodes as tag 0x10 followed by 10 varint bytes, 11
  /// bytes for that field alone.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProCurrencyInfo")]
  public class ProCurrencyInfo : global::ProtoBuf.IExtensible {
    private int _Type;
    private int _Value;
    private global::ProtoBuf.IExtension extensionObject;
    public ProCurrencyInfo() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Type {
      get { return _Type; }
      set { _Type = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Value {
      get { return _Value; }
      set { _Value = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// Worked size: X=3, Y=-1 encodes as 08 03 then 10 plus ten bytes for -1, 13 bytes in all. Both
  /// members are required, so even the zero vector costs 4 bytes: 08 00 10 00.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProVector2D")]
  public class ProVector2D : global::ProtoBuf.IExtensible {
    private int _X;
    private int _Y;
    private global::ProtoBuf.IExtension extensionObject;
    public ProVector2D() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"X", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int X {
      get { return _X; }
      set { _X = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Y {
      get { return _Y; }
      set { _Y = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// Three required members identify the command, actor and time; the two vectors and Param are
  /// optional and can be absent from a given command.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProPlayerInputCmd")]
  public class ProPlayerInputCmd : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Written as a length-prefixed UTF-8 string at tag 1.
    /// </summary>
    private string _CmdType;
    private uint _SrcActor;
    private int _InputTime;
    /// <summary>
    /// The null initializer matches DefaultValue(null): an unset vector is not written and reads
    /// back as null, so readers must null-check both vectors before use.
    /// </summary>
    private ProVector2D _DestGridIndex = null;
    private ProVector2D _DestLocation = null;
    /// <summary>
    /// Initialized to the same 0 that DefaultValue names, so an omitted Param reads back as 0.
    /// </summary>
    private int _Param = default(int);
    private global::ProtoBuf.IExtension extensionObject;
    public ProPlayerInputCmd() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"CmdType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string CmdType {
      get { return _CmdType; }
      set { _CmdType = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"SrcActor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint SrcActor {
      get { return _SrcActor; }
      set { _SrcActor = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"InputTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InputTime {
      get { return _InputTime; }
      set { _InputTime = value; }
    }
    /// <summary>
    /// When set, the vector is written as a nested message; a zero vector still goes out as 22 04
    /// 08 00 10 00, 6 bytes, since only null is skipped.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"DestGridIndex", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ProVector2D DestGridIndex {
      get { return _DestGridIndex; }
      set { _DestGridIndex = value; }
    }
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DestLocation", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ProVector2D DestLocation {
      get { return _DestLocation; }
      set { _DestLocation = value; }
    }
    /// <summary>
    /// A Param of 0 is never written, so a reader cannot tell a sent 0 from an absent one.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Param", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Param {
      get { return _Param; }
      set { _Param = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// Pairs an int Result with the ordered list of input commands carried alongside it.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProPveBattleSimCtx")]
  public class ProPveBattleSimCtx : global::ProtoBuf.IExtensible {
    private int _Result;
    /// <summary>
    /// Same readonly-list rule as the other repeated members: never null, filled by appending, and
    /// merging into a used instance keeps old commands.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProPlayerInputCmd> _PlayerInput = new global::System.Collections.Generic.List<ProPlayerInputCmd>();
    private global::ProtoBuf.IExtension extensionObject;
    public ProPveBattleSimCtx() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value; }
    }
    /// <summary>
    /// Three commands produce three tag-2 entries in list order, and reading rebuilds them in that
    /// order; an empty list leaves the tag out entirely.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"PlayerInput", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProPlayerInputCmd> PlayerInput {
      get { return _PlayerInput; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// All six members are required, so every card entry is written in full even when its counts are
  /// zero.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProFightCardExp")]
  public class ProFightCardExp : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Unsigned 64-bit varint, 1 to 10 bytes depending on size.
    /// </summary>
    private ulong _CardInstanceId;
    private int _FightExp;
    private int _CurrentExp;
    private int _OrgExp;
    private int _OrgLevel;
    /// <summary>
    /// Signed int; a negative value would take 10 bytes on the wire.
    /// </summary>
    private int _LevelupCount;
    private global::ProtoBuf.IExtension extensionObject;
    public ProFightCardExp() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"CardInstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong CardInstanceId {
      get { return _CardInstanceId; }
      set { _CardInstanceId = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"FightExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int FightExp {
      get { return _FightExp; }
      set { _FightExp = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"CurrentExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrentExp {
      get { return _CurrentExp; }
      set { _CurrentExp = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"OrgExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int OrgExp {
      get { return _OrgExp; }
      set { _OrgExp = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"OrgLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int OrgLevel {
      get { return _OrgLevel; }
      set { _OrgLevel = value; }
    }
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"LevelupCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int LevelupCount {
      get { return _LevelupCount; }
      set { _LevelupCount = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// Mixes two repeated lists, four optional scalars and two required levels; an instance with
  /// empty lists and zero optionals still writes tags 7 and 8.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProFightDropInfo")]
  public class ProFightDropInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Both lists are readonly, created here and appended to on read; clear them before reusing an
    /// instance.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProDropItemInfo> _ItemDrop = new global::System.Collections.Generic.List<ProDropItemInfo>();
    private readonly global::System.Collections.Generic.List<ProFightCardExp> _CardExp = new global::System.Collections.Generic.List<ProFightCardExp>();
    /// <summary>
    /// Initializers match each DefaultValue attribute below, so omitted optional fields read back
    /// as 0 or false.
    /// </summary>
    private int _PlayerExp = default(int);
    private bool _IsPlayerLevelUp = false;
    private int _GameMoney = default(int);
    private int _LegacyPoint = default(int);
    /// <summary>
    /// No initializer is needed for the required levels because they are always written; a missing
    /// one would leave its default 0.
    /// </summary>
    private int _OrgPlayerLevel;
    private int _NewPlayerLevel;
    private global::ProtoBuf.IExtension extensionObject;
    public ProFightDropInfo() {}
    
    /// <summary>
    /// Each drop is a separate length-prefixed tag-1 entry, read back in list order.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"ItemDrop", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProDropItemInfo> ItemDrop {
      get { return _ItemDrop; }
    }
  
    [global::ProtoBuf.ProtoMember(2, Name=@"CardExp", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProFightCardExp> CardExp {
      get { return _CardExp; }
    }
  
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"PlayerExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PlayerExp {
      get { return _PlayerExp; }
      set { _PlayerExp = value; }
    }
    /// <summary>
    /// A bool is a one-byte varint: false is not written, and true costs 2 bytes, 20 01.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(false)]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"IsPlayerLevelUp", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsPlayerLevelUp {
      get { return _IsPlayerLevelUp; }
      set { _IsPlayerLevelUp = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"GameMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int GameMoney {
      get { return _GameMoney; }
      set { _GameMoney = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"LegacyPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int LegacyPoint {
      get { return _LegacyPoint; }
      set { _LegacyPoint = value; }
    }
    /// <summary>
    /// Required, so an OrgPlayerLevel of 0 is still sent as 38 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"OrgPlayerLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int OrgPlayerLevel {
      get { return _OrgPlayerLevel; }
      set { _OrgPlayerLevel = value; }
    }
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"NewPlayerLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int NewPlayerLevel {
      get { return _NewPlayerLevel; }
      set { _NewPlayerLevel = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// Similar in shape to ProFightDropInfo but with other tag numbers: PlayerExp is 2 here and 3
  /// there, IsPlayerLevelUp 5 here and 4 there. Bytes of one type decoded as the other fill the
  /// wrong fields.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProPVPFightDropInfo")]
  public class ProPVPFightDropInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// RandomDrop sits at tag 1, the position ItemDrop has in ProFightDropInfo; both hold
    /// ProDropItemInfo entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProDropItemInfo> _RandomDrop = new global::System.Collections.Generic.List<ProDropItemInfo>();
    private int _PlayerExp = default(int);
    private int _GameMoney = default(int);
    private int _LegacyPoint = default(int);
    /// <summary>
    /// default(bool) is false, matching the DefaultValue attribute on IsPlayerLevelUp.
    /// </summary>
    private bool _IsPlayerLevelUp = default(bool);
    private int _OrgPlayerLevel;
    private int _NewPlayerLevel;
    private global::ProtoBuf.IExtension extensionObject;
    public ProPVPFightDropInfo() {}
    
    [global::ProtoBuf.ProtoMember(1, Name=@"RandomDrop", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProDropItemInfo> RandomDrop {
      get { return _RandomDrop; }
    }
  
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PlayerExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PlayerExp {
      get { return _PlayerExp; }
      set { _PlayerExp = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"GameMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int GameMoney {
      get { return _GameMoney; }
      set { _GameMoney = value; }
    }
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"LegacyPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int LegacyPoint {
      get { return _LegacyPoint; }
      set { _LegacyPoint = value; }
    }
    /// <summary>
    /// Omitted when false; a true value writes tag byte 0x28 then 0x01.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(default(bool))]
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"IsPlayerLevelUp", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsPlayerLevelUp {
      get { return _IsPlayerLevelUp; }
      set { _IsPlayerLevelUp = value; }
    }
    /// <summary>
    /// Required tag 6, one lower than OrgPlayerLevel in ProFightDropInfo.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"OrgPlayerLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int OrgPlayerLevel {
      get { return _OrgPlayerLevel; }
      set { _OrgPlayerLevel = value; }
    }
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"NewPlayerLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int NewPlayerLevel {
      get { return _NewPlayerLevel; }
      set { _NewPlayerLevel = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// Six required members; a level with id 0, both flags false and zero counts still encodes as 12
  /// bytes.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProPveInstanceLevelInfo")]
  public class ProPveInstanceLevelInfo : global::ProtoBuf.IExtensible {
    private int _LevelId;
    private bool _IsLock;
    private bool _IsCompleted;
    private uint _StarNum;
    private uint _CompletedCountToday;
    private uint _RefreshCountToday;
    private global::ProtoBuf.IExtension extensionObject;
    public ProPveInstanceLevelInfo() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"LevelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int LevelId {
      get { return _LevelId; }
      set { _LevelId = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"IsLock", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsLock {
      get { return _IsLock; }
      set { _IsLock = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"IsCompleted", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsCompleted {
      get { return _IsCompleted; }
      set { _IsCompleted = value; }
    }
    /// <summary>
    /// Unsigned, so the star count and both daily counters cannot go negative on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"StarNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint StarNum {
      get { return _StarNum; }
      set { _StarNum = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"CompletedCountToday", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint CompletedCountToday {
      get { return _CompletedCountToday; }
      set { _CompletedCountToday = value; }
    }
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"RefreshCountToday", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint RefreshCountToday {
      get { return _RefreshCountToday; }
      set { _RefreshCountToday = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// Holds three lists of level entries, each followed by a required uint; the tags alternate list,
  /// uint: 3 and 4, 5 and 6, 7 and 8.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProPveInstanceInfo")]
  public class ProPveInstanceInfo : global::ProtoBuf.IExtensible {
    private int _InstanceId;
    private bool _IsLock;
    /// <summary>
    /// The three readonly lists are independent, so a level appears only in the list it was added
    /// to; each is appended to on read.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProPveInstanceLevelInfo> _EasyLevelInfo = new global::System.Collections.Generic.List<ProPveInstanceLevelInfo>();
    /// <summary>
    /// Required uint written even when 0; the code stores it as a bare number with no further
    /// meaning attached.
    /// </summary>
    private uint _EasyLevelStarBonusTaken;
    private readonly global::System.Collections.Generic.List<ProPveInstanceLevelInfo> _HardLevelInfo = new global::System.Collections.Generic.List<ProPveInstanceLevelInfo>();
    private uint _HardLevelStarBonusTaken;
    private readonly global::System.Collections.Generic.List<ProPveInstanceLevelInfo> _HellLevelInfo = new global::System.Collections.Generic.List<ProPveInstanceLevelInfo>();
    private uint _HellLevelStarBonusTaken;
    private global::ProtoBuf.IExtension extensionObject;
    public ProPveInstanceInfo() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"InstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InstanceId {
      get { return _InstanceId; }
      set { _InstanceId = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"IsLock", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsLock {
      get { return _IsLock; }
      set { _IsLock = value; }
    }
    /// <summary>
    /// Repeated tag 3: an empty EasyLevelInfo writes nothing while tag 4 after it is still always
    /// written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name=@"EasyLevelInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProPveInstanceLevelInfo> EasyLevelInfo {
      get { return _EasyLevelInfo; }
    }
  
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"EasyLevelStarBonusTaken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint EasyLevelStarBonusTaken {
      get { return _EasyLevelStarBonusTaken; }
      set { _EasyLevelStarBonusTaken = value; }
    }
    [global::ProtoBuf.ProtoMember(5, Name=@"HardLevelInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProPveInstanceLevelInfo> HardLevelInfo {
      get { return _HardLevelInfo; }
    }
  
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"HardLevelStarBonusTaken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint HardLevelStarBonusTaken {
      get { return _HardLevelStarBonusTaken; }
      set { _HardLevelStarBonusTaken = value; }
    }
    [global::ProtoBuf.ProtoMember(7, Name=@"HellLevelInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProPveInstanceLevelInfo> HellLevelInfo {
      get { return _HellLevelInfo; }
    }
  
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"HellLevelStarBonusTaken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint HellLevelStarBonusTaken {
      get { return _HellLevelStarBonusTaken; }
      set { _HellLevelStarBonusTaken = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
  /// <summary>
  /// One arena row: a user id, a signed rank, a level, a display name and a repeated team list.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProArenaPlayerRankInfo")]
  public class ProArenaPlayerRankInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Both strings are required and written as length-prefixed UTF-8.
    /// </summary>
    private string _PlayerUserId;
    /// <summary>
    /// Signed int; a negative Rank encodes in 10 bytes.
    /// </summary>
    private int _Rank;
    private uint _PlayerLevel;
    private string _PlayerName;
    private readonly global::System.Collections.Generic.List<ProBattleSlotInfo> _BattleTeam = new global::System.Collections.Generic.List<ProBattleSlotInfo>();
    private global::ProtoBuf.IExtension extensionObject;
    public ProArenaPlayerRankInfo() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string PlayerUserId {
      get { return _PlayerUserId; }
      set { _PlayerUserId = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Rank {
      get { return _Rank; }
      set { _Rank = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"PlayerLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint PlayerLevel {
      get { return _PlayerLevel; }
      set { _PlayerLevel = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"PlayerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string PlayerName {
      get { return _PlayerName; }
      set { _PlayerName = value; }
    }
    /// <summary>
    /// Repeated tag 5 of ProBattleSlotInfo messages, written one entry per slot in list order and
    /// appended to on read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, Name=@"BattleTeam", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProBattleSlotInfo> BattleTeam {
      get { return _BattleTeam; }
    }
  
    /// <summary>
    /// Keeps unknown tags seen on this row so a read-then-write round trip carries them forward.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
  }
  
}
