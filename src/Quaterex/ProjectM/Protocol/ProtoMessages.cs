/*
 * Defines the data contracts that protobuf-net serializes for a group of messages: player stat
 * notices, guide and chat requests with their acknowledgements, money updates, and card, equipment
 * and battle-slot records. Each class is a plain property bag, and the serializer reads the
 * ProtoMember attributes to map each property to a numbered wire field, so those numbers, not the
 * property names or Name strings, fix the binary layout. Records nest by reference:
 * ProBattleSlotInfo holds a ProCardDetailInfo, which holds ProCardInfo and lists of ProEquipInfo,
 * and ProEquipInfo may carry a ProEquipReformProperty. Every class implements IExtensible through
 * a private extension field, so fields a reader does not know are kept rather than dropped. No
 * class has logic or shared state; code fills the properties and passes the object to the
 * serializer, or gets a filled one back.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
using global::System;
using global::System.Collections.Generic;
namespace Quaterex.ProjectM.Protocol {
  #region Messages

  /// <summary>
  /// Carries two paired counters with matching countdown and supplement-count fields. Fields 1, 2,
  /// 5 and 6 are required, so protobuf-net writes them even when they hold zero; fields 3 and 4 are
  /// optional and are left out when zero.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerStrengthEnergyNtf")]
  public class PlayerStrengthEnergyNtf : global::ProtoBuf.IExtensible {
    private int _Strength;
    /// <summary>
    /// TwosComplement selects a plain varint of the two's-complement value: Strength = 100 goes out
    /// as key byte 0x08 ((1 &lt;&lt; 3) | wire type 0) followed by 0x64, two bytes in all, while
    /// any negative int is sign-extended and always takes ten varint bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Strength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Strength {
      get { return _Strength; }
      set { _Strength = value; }
    }
    private int _Energy;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Energy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Energy {
      get { return _Energy; }
      set { _Energy = value; }
    }
    private int _StrengthCountdown = default(int);
    /// <summary>
    /// The DefaultValue of zero matches the field initializer, so a zero countdown is not written
    /// and a reader that finds field 3 absent keeps the initializer's zero; the attribute and the
    /// initializer have to stay equal or a round trip could change the value.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"StrengthCountdown", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int StrengthCountdown {
      get { return _StrengthCountdown; }
      set { _StrengthCountdown = value; }
    }
    private int _EnergyCountdown = default(int);
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EnergyCountdown", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int EnergyCountdown {
      get { return _EnergyCountdown; }
      set { _EnergyCountdown = value; }
    }
    /// <summary>
    /// Field numbers here jump from the optional 3 and 4 back to required fields 5 and 6; the wire
    /// order follows field number, not whether a field is required.
    /// </summary>
    private int _StrengthSupplementCount;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"StrengthSupplementCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int StrengthSupplementCount {
      get { return _StrengthSupplementCount; }
      set { _StrengthSupplementCount = value; }
    }
    private int _EnergySupplementCount;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"EnergySupplementCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int EnergySupplementCount {
      get { return _EnergySupplementCount; }
      set { _EnergySupplementCount = value; }
    }
    /// <summary>
    /// Backing store for fields that arrive on the wire with numbers this class does not map; it
    /// stays null until protobuf-net first asks for it with createIfMissing set.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit IExtensible implementation that hands the serializer the extension store by
    /// reference, so the library can create it lazily on the first unknown field and write its
    /// contents back out on re-serialization, keeping unknown data through a read-modify-write
    /// cycle.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Only Type is required; Id, Content and the ExtraParam list may all be missing, and a reader
  /// then sees zero, the empty-string initializer and an empty list respectively.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerAnnouncementNtf")]
  public class PlayerAnnouncementNtf : global::ProtoBuf.IExtensible {
    private int _Type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Type {
      get { return _Type; }
      set { _Type = value; }
    }
    private int _Id = default(int);
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Id {
      get { return _Id; }
      set { _Id = value; }
    }
    /// <summary>
    /// Unlike the required strings further down, this optional string starts from a non-null
    /// initializer equal to its DefaultValue, so an unset Content is both non-null in memory and
    /// absent on the wire.
    /// </summary>
    private string _Content = "";
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Content", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Content {
      get { return _Content; }
      set { _Content = value; }
    }
    /// <summary>
    /// Repeated string field: the list is created once and exposed without a setter, so
    /// protobuf-net fills it by appending during deserialization and callers add items rather than
    /// replacing it. Each element is written as its own field-4 entry, and an empty list writes
    /// nothing at all.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _ExtraParam = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(4, Name=@"ExtraParam", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> ExtraParam {
      get { return _ExtraParam; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Request holding a single required id; its reply shape is UserGuideAck, which carries only a
  /// required Result code.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserGuideReq")]
  public class UserGuideReq : global::ProtoBuf.IExtensible {
    private int _UserGuideId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"UserGuideId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int UserGuideId {
      get { return _UserGuideId; }
      set { _UserGuideId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Result is required, so even a zero result is written; a reader therefore can tell an explicit
  /// zero from a message built by an older sender only through the extension store, not through
  /// this property.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserGuideAck")]
  public class UserGuideAck : global::ProtoBuf.IExtensible {
    private int _Result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// All four fields are required, so every instance writes the flag, the reason string and both
  /// numbers regardless of their values.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GoldMoneyGetConsumeNtf")]
  public class GoldMoneyGetConsumeNtf : global::ProtoBuf.IExtensible {
    /// <summary>
    /// DataFormat.Default on a bool encodes it as a one-byte varint, 0 or 1.
    /// </summary>
    private bool _IsGetMoney;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"IsGetMoney", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsGetMoney {
      get { return _IsGetMoney; }
      set { _IsGetMoney = value; }
    }
    /// <summary>
    /// Starts null rather than empty because it has no initializer; the code that builds this
    /// message assigns it along with the other required fields.
    /// </summary>
    private string _Reason;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Reason", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Reason {
      get { return _Reason; }
      set { _Reason = value; }
    }
    private int _Num;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Num {
      get { return _Num; }
      set { _Num = value; }
    }
    private int _Left;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Left", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Left {
      get { return _Left; }
      set { _Left = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Pairs with UserChatAck; DestUserId is the only optional member and is left off the wire when
  /// it equals its default.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserChatReq")]
  public class UserChatReq : global::ProtoBuf.IExtensible {
    private int _Type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Type {
      get { return _Type; }
      set { _Type = value; }
    }
    /// <summary>
    /// Here the ProtoMember attribute comes before DefaultValue, the reverse of the order used
    /// elsewhere in this file; attribute order has no effect on serialization.
    /// </summary>
    private string _DestUserId = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"DestUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string DestUserId {
      get { return _DestUserId; }
      set { _DestUserId = value; }
    }
    /// <summary>
    /// Required and without an initializer, so it is null until assigned, unlike the optional
    /// DestUserId above it.
    /// </summary>
    private string _Content;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Content", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Content {
      get { return _Content; }
      set { _Content = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserChatAck")]
  public class UserChatAck : global::ProtoBuf.IExtensible {
    private int _Result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Largest message in this group: nine required fields describe the sender and the text, then
  /// three optional fields (10 to 12) add a fight type, a nested fight record and the sender's
  /// fight power. Field numbers 1 to 12 all fit in one-byte keys, since one-byte keys cover numbers
  /// up to 15.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserChatInfoNtf")]
  public class UserChatInfoNtf : global::ProtoBuf.IExtensible {
    private int _Type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Type {
      get { return _Type; }
      set { _Type = value; }
    }
    private string _FromUserId;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"FromUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string FromUserId {
      get { return _FromUserId; }
      set { _FromUserId = value; }
    }
    private string _FromUserName;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"FromUserName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string FromUserName {
      get { return _FromUserName; }
      set { _FromUserName = value; }
    }
    private int _FromUserLevel;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"FromUserLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int FromUserLevel {
      get { return _FromUserLevel; }
      set { _FromUserLevel = value; }
    }
    private string _FromGuildId;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"FromGuildId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string FromGuildId {
      get { return _FromGuildId; }
      set { _FromGuildId = value; }
    }
    private string _FromGuildName;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"FromGuildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string FromGuildName {
      get { return _FromGuildName; }
      set { _FromGuildName = value; }
    }
    private string _Content;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"Content", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Content {
      get { return _Content; }
      set { _Content = value; }
    }
    /// <summary>
    /// A 64-bit integer with TwosComplement, so positive values take up to ten varint bytes,
    /// growing with magnitude; the unit of the value is not fixed by this class.
    /// </summary>
    private long _Time;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"Time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long Time {
      get { return _Time; }
      set { _Time = value; }
    }
    private int _FromGuildTitleId;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"FromGuildTitleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int FromGuildTitleId {
      get { return _FromGuildTitleId; }
      set { _FromGuildTitleId = value; }
    }
    /// <summary>
    /// Optional with a zero default, so a zero PVPFightType is never written and is
    /// indistinguishable on read from a message that did not set it.
    /// </summary>
    private int _PVPFightType = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"PVPFightType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int PVPFightType {
      get { return _PVPFightType; }
      set { _PVPFightType = value; }
    }
    /// <summary>
    /// Optional nested message whose default is null: when it is null nothing is written, and when
    /// it is set it goes out as a length-delimited field with key 0x5A ((11 &lt;&lt; 3) | 2)
    /// followed by the nested bytes.
    /// </summary>
    private global::Quaterex.ProjectM.Protocol.ProPVPFightInfo _FightRecord = null;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"FightRecord", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public global::Quaterex.ProjectM.Protocol.ProPVPFightInfo FightRecord {
      get { return _FightRecord; }
      set { _FightRecord = value; }
    }
    /// <summary>
    /// Written only when non-zero, like the other optional ints; field 12 comes after the nested
    /// record, and readers rely on the number, not the position.
    /// </summary>
    private int _FromUserFightPower = default(int);
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"FromUserFightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int FromUserFightPower {
      get { return _FromUserFightPower; }
      set { _FromUserFightPower = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Request with no fields of its own: serialized it is empty unless the extension store holds
  /// unknown fields picked up from an earlier read.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameMoneySupplementReq")]
  public class GameMoneySupplementReq : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Only Result is always sent; the three optional counters follow, and each is left off when
  /// zero, so a reader gets zero both for an explicit zero and for an absent field.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameMoneySupplementAck")]
  public class GameMoneySupplementAck : global::ProtoBuf.IExtensible {
    private int _Result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value; }
    }
    /// <summary>
    /// GameMoneyGet, CriticalTimes and GameMoneySupplementCount share the same pattern of zero
    /// initializer plus zero DefaultValue, which keeps in-memory defaults and wire defaults in
    /// step.
    /// </summary>
    private int _GameMoneyGet = default(int);
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"GameMoneyGet", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int GameMoneyGet {
      get { return _GameMoneyGet; }
      set { _GameMoneyGet = value; }
    }
    private int _CriticalTimes = default(int);
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CriticalTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CriticalTimes {
      get { return _CriticalTimes; }
      set { _CriticalTimes = value; }
    }
    private int _GameMoneySupplementCount = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"GameMoneySupplementCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int GameMoneySupplementCount {
      get { return _GameMoneySupplementCount; }
      set { _GameMoneySupplementCount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Seven required fields plus one optional bool; the unsigned and 64-bit members use the same
  /// varint encoding as the signed ones, so only the C# types differ.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProCardInfo")]
  public class ProCardInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// ulong with TwosComplement is a plain unsigned varint: values below 128 take one byte and the
    /// largest values take ten.
    /// </summary>
    private ulong _InstanceId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"InstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong InstanceId {
      get { return _InstanceId; }
      set { _InstanceId = value; }
    }
    private int _CardId;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"CardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CardId {
      get { return _CardId; }
      set { _CardId = value; }
    }
    /// <summary>
    /// Level, EvolutionLevel and OverFlyLevel are uint, so they cannot hold negatives, while Exp
    /// stays a signed int; a negative Exp would cost ten bytes on the wire.
    /// </summary>
    private uint _Level;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Level {
      get { return _Level; }
      set { _Level = value; }
    }
    private uint _EvolutionLevel;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"EvolutionLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint EvolutionLevel {
      get { return _EvolutionLevel; }
      set { _EvolutionLevel = value; }
    }
    private int _Exp;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Exp {
      get { return _Exp; }
      set { _Exp = value; }
    }
    private bool _IsLock;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"IsLock", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsLock {
      get { return _IsLock; }
      set { _IsLock = value; }
    }
    private uint _OverFlyLevel;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"OverFlyLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint OverFlyLevel {
      get { return _OverFlyLevel; }
      set { _OverFlyLevel = value; }
    }
    /// <summary>
    /// The only optional member of the card record; false equals the default and is therefore not
    /// written, so only a true value appears on the wire.
    /// </summary>
    private bool _IsSFExpress = default(bool);
    [global::System.ComponentModel.DefaultValue(default(bool))]
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"IsSFExpress", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsSFExpress {
      get { return _IsSFExpress; }
      set { _IsSFExpress = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Two-field record keyed by CardId with an unsigned count; it has the same shape as
  /// ProEquipFragmentInfo below, which uses EquipId as its key.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProCardFragmentInfo")]
  public class ProCardFragmentInfo : global::ProtoBuf.IExtensible {
    private int _CardId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"CardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CardId {
      get { return _CardId; }
      set { _CardId = value; }
    }
    private uint _CollectCount;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"CollectCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint CollectCount {
      get { return _CollectCount; }
      set { _CollectCount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Mirrors ProCardFragmentInfo with an equipment id in field 1; both fields are required and
  /// always written.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProEquipFragmentInfo")]
  public class ProEquipFragmentInfo : global::ProtoBuf.IExtensible {
    private int _EquipId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"EquipId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int EquipId {
      get { return _EquipId; }
      set { _EquipId = value; }
    }
    private uint _CollectCount;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"CollectCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint CollectCount {
      get { return _CollectCount; }
      set { _CollectCount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// 装备洗练属性
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProEquipReformProperty")]
  public class ProEquipReformProperty : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Four required ints at field numbers 1, 2, 3 and 5; no member uses number 4, so a field 4
    /// arriving on the wire is placed in the extension store rather than in any property.
    /// </summary>
    private int _HP;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"HP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int HP {
      get { return _HP; }
      set { _HP = value; }
    }
    private int _Attack;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Attack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Attack {
      get { return _Attack; }
      set { _Attack = value; }
    }
    private int _DamageRecvAdd;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"DamageRecvAdd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int DamageRecvAdd {
      get { return _DamageRecvAdd; }
      set { _DamageRecvAdd = value; }
    }
    /// <summary>
    /// Declared with field number 5 even though it is the fourth property, so adding a member later
    /// must avoid reusing 4 or 5 for anything other than what senders already put there.
    /// </summary>
    private int _DamageAdd;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"DamageAdd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int DamageAdd {
      get { return _DamageAdd; }
      set { _DamageAdd = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Three required identifying fields followed by three optional ones; when the optional fields
  /// are absent, the enhance money and reform count read as zero and ReformInfo as null.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProEquipInfo")]
  public class ProEquipInfo : global::ProtoBuf.IExtensible {
    private int _EquipId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"EquipId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int EquipId {
      get { return _EquipId; }
      set { _EquipId = value; }
    }
    private ulong _InstanceId;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"InstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong InstanceId {
      get { return _InstanceId; }
      set { _InstanceId = value; }
    }
    private uint _EnhanceLevel;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"EnhanceLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint EnhanceLevel {
      get { return _EnhanceLevel; }
      set { _EnhanceLevel = value; }
    }
    /// <summary>
    /// uint with a zero default: written only when positive, and read back as zero when missing.
    /// </summary>
    private uint _EnhanceGameMoney = default(uint);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EnhanceGameMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint EnhanceGameMoney {
      get { return _EnhanceGameMoney; }
      set { _EnhanceGameMoney = value; }
    }
    private uint _ReformCount = default(uint);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ReformCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint ReformCount {
      get { return _ReformCount; }
      set { _ReformCount = value; }
    }
    /// <summary>
    /// Optional nested message that is null by default, so code reading ReformInfo has to handle
    /// null when the sender left it out.
    /// </summary>
    private global::Quaterex.ProjectM.Protocol.ProEquipReformProperty _ReformInfo = null;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ReformInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public global::Quaterex.ProjectM.Protocol.ProEquipReformProperty ReformInfo {
      get { return _ReformInfo; }
      set { _ReformInfo = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Groups a required card with its equipment and kongfu lists, and optionally a second card with
  /// its own equipment and kongfu lists; the two sets use separate field numbers (2 and 3 against 5
  /// and 6), so they never mix on read.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProCardDetailInfo")]
  public class ProCardDetailInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Required nested message with no initializer, so it is null until assigned and has to be set
    /// before the record is written.
    /// </summary>
    private global::Quaterex.ProjectM.Protocol.ProCardInfo _Card;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Card", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::Quaterex.ProjectM.Protocol.ProCardInfo Card {
      get { return _Card; }
      set { _Card = value; }
    }
    /// <summary>
    /// Repeated nested messages: each ProEquipInfo is written as its own length-delimited field-2
    /// entry, and a reader appends them in the order received into this list, which is never
    /// replaced.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProEquipInfo> _Equip = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProEquipInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"Equip", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProEquipInfo> Equip {
      get { return _Equip; }
    }
  
    private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProKongfuInfo> _Kongfu = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProKongfuInfo>();
    [global::ProtoBuf.ProtoMember(3, Name=@"Kongfu", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProKongfuInfo> Kongfu {
      get { return _Kongfu; }
    }
  
    /// <summary>
    /// default of a class type is null, so this optional card is simply left out when unset and
    /// reads back as null.
    /// </summary>
    private global::Quaterex.ProjectM.Protocol.ProCardInfo _AccompanyCard = default(global::Quaterex.ProjectM.Protocol.ProCardInfo);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"AccompanyCard", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(global::Quaterex.ProjectM.Protocol.ProCardInfo))]
    public global::Quaterex.ProjectM.Protocol.ProCardInfo AccompanyCard {
      get { return _AccompanyCard; }
      set { _AccompanyCard = value; }
    }
    private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProEquipInfo> _AccompanyEquip = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProEquipInfo>();
    [global::ProtoBuf.ProtoMember(5, Name=@"AccompanyEquip", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProEquipInfo> AccompanyEquip {
      get { return _AccompanyEquip; }
    }
  
    private readonly global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProKongfuInfo> _AccompanyKongfu = new global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProKongfuInfo>();
    [global::ProtoBuf.ProtoMember(6, Name=@"AccompanyKongfu", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::Quaterex.ProjectM.Protocol.ProKongfuInfo> AccompanyKongfu {
      get { return _AccompanyKongfu; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Places one detailed card at an unsigned index and a grid position; all three fields are
  /// required, so a slot is never written without its card and grid.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProBattleSlotInfo")]
  public class ProBattleSlotInfo : global::ProtoBuf.IExtensible {
    private uint _Index;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Index {
      get { return _Index; }
      set { _Index = value; }
    }
    /// <summary>
    /// Nests the full ProCardDetailInfo, so a slot record carries the card, both equipment lists
    /// and both kongfu lists inside one length-delimited field.
    /// </summary>
    private global::Quaterex.ProjectM.Protocol.ProCardDetailInfo _Card;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Card", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::Quaterex.ProjectM.Protocol.ProCardDetailInfo Card {
      get { return _Card; }
      set { _Card = value; }
    }
    /// <summary>
    /// Required nested position record; like Card it starts null and is written as a
    /// length-delimited field 3.
    /// </summary>
    private global::Quaterex.ProjectM.Protocol.ProVector2D _Grid;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Grid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::Quaterex.ProjectM.Protocol.ProVector2D Grid {
      get { return _Grid; }
      set { _Grid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  #endregion
}

#endregion Designer generated code
