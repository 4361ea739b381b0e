/*
 * Declares the protobuf-net message contracts for the guild and instance exchanges: guild
 * promotion, member observe, event list, resign, notice set, dismiss, pray info, pray, pray-count
 * purchase and pray rank lists, plus instance info and instance sweep. Messages come in Req/Ack
 * pairs and hold only data and no logic; each property's ProtoMember tag fixes its field number on
 * the wire, so tags must stay stable while declaration order can change. Collection properties
 * expose a readonly list with no setter, which the serializer fills in place. Every class keeps an
 * extension object so that fields it does not know are kept and written back out.
 */
namespace Quaterex.ProjectM.Protocol {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildPromotionReq")]
  public partial class GuildPromotionReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildPromotionReq names a member and carries five separate required booleans; nothing in the
    /// type stops several of them being true at once, so the receiver has to decide how to treat
    /// such combinations.
    /// </summary>
    private string _MemberUserId;
    private bool _BSetCEO;
    private bool _BSetVP;
    private bool _BSetStaff;
    private bool _BFire;
    /// <summary>
    /// Stores fields read from the wire that match no ProtoMember tag, so they survive a
    /// read-then-write round trip; it stays null until unknown data arrives or GetExtensionObject
    /// is called with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    /// <summary>
    /// Tag 1 with wire type 2 (length-delimited UTF-8) gives the key byte (1&lt;&lt;3)|2 = 0x0A;
    /// the backing field starts null, so a caller must set it before the message is sent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"MemberUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string MemberUserId {
      get { return _MemberUserId; }
      set { _MemberUserId = value;}
    }
    /// <summary>
    /// Required, so false is still written on the wire rather than skipped; the same holds for the
    /// other three flags below.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"BSetCEO", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool BSetCEO {
      get { return _BSetCEO; }
      set { _BSetCEO = value;}
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"BSetVP", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool BSetVP {
      get { return _BSetVP; }
      set { _BSetVP = value;}
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"BSetStaff", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool BSetStaff {
      get { return _BSetStaff; }
      set { _BSetStaff = value;}
    }
    /// <summary>
    /// Tag 5 as a varint gives the key (5&lt;&lt;3)|0 = 0x28, so BFire = false encodes as the two
    /// bytes 28 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"BFire", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool BFire {
      get { return _BFire; }
      set { _BFire = value;}
    }

    #region Implementation of IExtensible
    /// <summary>
    /// Passes the field by ref so that the protobuf-net helper can create and store the extension
    /// object lazily on this instance; the same pattern repeats in every message below.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildPromotionAck")]
  public partial class GuildPromotionAck : global::ProtoBuf.IExtensible {

    /// <summary>
    /// Result uses TwosComplement, which is a plain varint: 0 takes one byte after the key, but a
    /// negative code such as -1 is sign-extended to 64 bits and takes ten bytes.
    /// </summary>
    private int _Result;
    private ProGuildDetailInfo _DetailInfo;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value;}
    }
    /// <summary>
    /// Optional with a null default, so it is left off the wire when null, and a reader that
    /// receives no field 2 gets null; callers must check DetailInfo before using it.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"DetailInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ProGuildDetailInfo DetailInfo {
      get { return _DetailInfo; }
      set { _DetailInfo = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildMemberObserveReq")]
  public partial class GuildMemberObserveReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildMemberObserveReq carries only the required member id, encoded exactly like MemberUserId
    /// in GuildPromotionReq (key 0x0A).
    /// </summary>
    private string _MemberUserId;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"MemberUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string MemberUserId {
      get { return _MemberUserId; }
      set { _MemberUserId = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildMemberObserveAck")]
  public partial class GuildMemberObserveAck : global::ProtoBuf.IExtensible {

    private int _Result;
    /// <summary>
    /// The list is created with the object and never replaced; when reading, each repeated field-2
    /// entry is appended to it, so an absent field leaves an empty list, not null, and merging into
    /// an existing instance adds to what is already there.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProBattleSlotInfo> _MemberBattleTeam = new global::System.Collections.Generic.List<ProBattleSlotInfo>();
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value;}
    }
    /// <summary>
    /// No IsRequired setting applies to a repeated field; an empty list writes nothing for tag 2.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"MemberBattleTeam", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProBattleSlotInfo> MemberBattleTeam {
      get { return _MemberBattleTeam; }
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildEventReq")]
  public partial class GuildEventReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildEventReq declares no fields, so it serializes to zero bytes unless extension data has
    /// been attached.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildEventAck")]
  public partial class GuildEventAck : global::ProtoBuf.IExtensible {

    /// <summary>
    /// EventList is the only member, so an ack with an empty list encodes to zero bytes, the same
    /// as GuildEventReq; the two can only be told apart by the message type the caller expects.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProGuildEventInfo> _EventList = new global::System.Collections.Generic.List<ProGuildEventInfo>();
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, Name=@"EventList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProGuildEventInfo> EventList {
      get { return _EventList; }
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildResignReq")]
  public partial class GuildResignReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildResignReq has no fields and, like the other empty requests, encodes to an empty
    /// payload.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildResignAck")]
  public partial class GuildResignAck : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildResignAck returns only the required Result code, which is written even when it is 0.
    /// </summary>
    private int _Result;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildNotcieSetReq")]
  public partial class GuildNotcieSetReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// The request's notice starts as null and is required.
    /// </summary>
    private string _NewNotice;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"NewNotice", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string NewNotice {
      get { return _NewNotice; }
      set { _NewNotice = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildNotcieSetAck")]
  public partial class GuildNotcieSetAck : global::ProtoBuf.IExtensible {

    private int _Result;
    /// <summary>
    /// Initialised to "" to match the DefaultValue("") below: an empty notice is skipped when
    /// writing, and a reply without field 2 reads back as "" rather than null.
    /// </summary>
    private string _NewNotice = "";
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value;}
    }
    /// <summary>
    /// Because the value is optional and its default is "", clearing the notice and sending no
    /// notice look the same to the reader.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"NewNotice", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string NewNotice {
      get { return _NewNotice; }
      set { _NewNotice = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildDismissReq")]
  public partial class GuildDismissReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildDismissReq carries no fields; the whole request is the message type itself.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildDismissAck")]
  public partial class GuildDismissAck : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildDismissAck follows the same single-Result shape as GuildResignAck.
    /// </summary>
    private int _Result;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildPrayInfoReq")]
  public partial class GuildPrayInfoReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildPrayInfoReq has no fields, like the other empty requests.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildPrayInfoAck")]
  public partial class GuildPrayInfoAck : global::ProtoBuf.IExtensible {

    /// <summary>
    /// The fields are declared in an order that differs from their tags (AlternativeKongfuList is
    /// tag 1, the ints are 2 to 4); only the tag numbers decide how a field is identified on the
    /// wire.
    /// </summary>
    private int _PrayCountLeft;
    private int _GoldMoneyBuyPrayCount;
    private int _TodayPrayPoint;
    /// <summary>
    /// No packed option is set, so each element is written with its own key; for example [3, 200]
    /// encodes as 08 03 08 C8 01, five bytes, because 200 needs the two-byte varint C8 01.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _AlternativeKongfuList = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// Typed as this class's own nested BestPrayResultOfWeek, a CLR type distinct from
    /// GuildPrayAck.BestPrayResultOfWeek even though both have the same contract name and fields;
    /// moving a value between the two acks needs a field-by-field copy.
    /// </summary>
    private GuildPrayInfoAck.BestPrayResultOfWeek _BestPrayResult;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, Name=@"AlternativeKongfuList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> AlternativeKongfuList {
      get { return _AlternativeKongfuList; }
    }

    /// <summary>
    /// Required counters are written even when 0, so the receiver always gets an explicit value for
    /// fields 2 to 4.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"PrayCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PrayCountLeft {
      get { return _PrayCountLeft; }
      set { _PrayCountLeft = value;}
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"GoldMoneyBuyPrayCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int GoldMoneyBuyPrayCount {
      get { return _GoldMoneyBuyPrayCount; }
      set { _GoldMoneyBuyPrayCount = value;}
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"TodayPrayPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int TodayPrayPoint {
      get { return _TodayPrayPoint; }
      set { _TodayPrayPoint = value;}
    }
    /// <summary>
    /// Optional with a null default: left off the wire when null, and null after reading when field
    /// 5 is missing.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"BestPrayResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public GuildPrayInfoAck.BestPrayResultOfWeek BestPrayResult {
      get { return _BestPrayResult; }
      set { _BestPrayResult = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion

    #region Nested message, BestPrayResultOfWeek
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BestPrayResultOfWeek")]
    public partial class BestPrayResultOfWeek : global::ProtoBuf.IExtensible {

      /// <summary>
      /// The nested message holds one repeated int list (tag 1) and three required scalars; its key
      /// bytes (0x08, 0x12, 0x18, 0x20) are scoped to the nested message, not to the outer ack.
      /// </summary>
      private readonly global::System.Collections.Generic.List<int> _KongfuList = new global::System.Collections.Generic.List<int>();
      private string _Name;
      private int _PrayPoint;
      private int _ContributeOfferToAll;
      private global::ProtoBuf.IExtension extensionObject;

      [global::ProtoBuf.ProtoMember(1, Name=@"KongfuList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public global::System.Collections.Generic.List<int> KongfuList {
        get { return _KongfuList; }
      }

      /// <summary>
      /// The nested Name starts as null and is required.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string Name {
        get { return _Name; }
        set { _Name = value;}
      }
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"PrayPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int PrayPoint {
        get { return _PrayPoint; }
        set { _PrayPoint = value;}
      }
      /// <summary>
      /// Like the other counts, this is a plain varint, so a negative value costs ten bytes.
      /// </summary>
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"ContributeOfferToAll", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int ContributeOfferToAll {
        get { return _ContributeOfferToAll; }
        set { _ContributeOfferToAll = value;}
      }

      #region Implementation of IExtensible
      /// <summary>
      /// The nested message keeps its own extension store, separate from the one on the outer ack.
      /// </summary>
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
      #endregion
    }
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildPrayReq")]
  public partial class GuildPrayReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildPrayReq is an empty request.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildPrayAck")]
  public partial class GuildPrayAck : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildPrayAck uses tags 1 to 11: the required Result and counters, three repeated lists, an
    /// optional nested best result, and an optional GuildLevel.
    /// </summary>
    private int _Result;
    private readonly global::System.Collections.Generic.List<int> _KongfuList = new global::System.Collections.Generic.List<int>();
    private readonly global::System.Collections.Generic.List<ProDropItemInfo> _RewardItem = new global::System.Collections.Generic.List<ProDropItemInfo>();
    private int _PrayPointMulti;
    private int _PrayPoint;
    private int _Contribute;
    private int _PrayCountLeft;
    private int _TodayPrayPoint;
    private readonly global::System.Collections.Generic.List<int> _AlternativeKongfuList = new global::System.Collections.Generic.List<int>();
    private GuildPrayAck.BestPrayResultOfWeek _BestPrayResult;
    private int _GuildLevel = default(int);
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value;}
    }
    /// <summary>
    /// Tag 2 as a varint gives the key 0x10 in front of each element, since the list is not packed.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"KongfuList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> KongfuList {
      get { return _KongfuList; }
    }

    /// <summary>
    /// Each ProDropItemInfo entry is written as its own length-delimited field with the key
    /// (3&lt;&lt;3)|2 = 0x1A; on reading, entries are appended in the order they arrive.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name=@"RewardItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProDropItemInfo> RewardItem {
      get { return _RewardItem; }
    }

    /// <summary>
    /// PrayPointMulti through TodayPrayPoint (tags 4 to 8) are required, so each one is written
    /// even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"PrayPointMulti", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PrayPointMulti {
      get { return _PrayPointMulti; }
      set { _PrayPointMulti = value;}
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"PrayPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PrayPoint {
      get { return _PrayPoint; }
      set { _PrayPoint = value;}
    }
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"Contribute", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Contribute {
      get { return _Contribute; }
      set { _Contribute = value;}
    }
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"PrayCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PrayCountLeft {
      get { return _PrayCountLeft; }
      set { _PrayCountLeft = value;}
    }
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"TodayPrayPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int TodayPrayPoint {
      get { return _TodayPrayPoint; }
      set { _TodayPrayPoint = value;}
    }
    /// <summary>
    /// Optional and null by default; the same null check applies as for
    /// GuildPrayInfoAck.BestPrayResult.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"BestPrayResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public GuildPrayAck.BestPrayResultOfWeek BestPrayResult {
      get { return _BestPrayResult; }
      set { _BestPrayResult = value;}
    }
    /// <summary>
    /// It is declared after BestPrayResult but has its own tag 10, so its key is (10&lt;&lt;3)|0 =
    /// 0x50, which still fits in one byte because tags up to 15 do.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, Name=@"AlternativeKongfuList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> AlternativeKongfuList {
      get { return _AlternativeKongfuList; }
    }

    /// <summary>
    /// Optional with default 0: a level of 0 is not written, and a missing field 11 reads as 0, so
    /// the reader cannot tell "level 0" from "not sent"; when it is written the key is 0x58.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"GuildLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int GuildLevel {
      get { return _GuildLevel; }
      set { _GuildLevel = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion

    #region Nested message, BestPrayResultOfWeek
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BestPrayResultOfWeek")]
    public partial class BestPrayResultOfWeek : global::ProtoBuf.IExtensible {

      /// <summary>
      /// This nested type mirrors GuildPrayInfoAck.BestPrayResultOfWeek field for field and tag for
      /// tag, but it is a separate type, so changes to one do not carry over to the other.
      /// </summary>
      private readonly global::System.Collections.Generic.List<int> _KongfuList = new global::System.Collections.Generic.List<int>();
      private string _Name;
      private int _PrayPoint;
      private int _ContributeOfferToAll;
      private global::ProtoBuf.IExtension extensionObject;

      [global::ProtoBuf.ProtoMember(1, Name=@"KongfuList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public global::System.Collections.Generic.List<int> KongfuList {
        get { return _KongfuList; }
      }

      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string Name {
        get { return _Name; }
        set { _Name = value;}
      }
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"PrayPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int PrayPoint {
        get { return _PrayPoint; }
        set { _PrayPoint = value;}
      }
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"ContributeOfferToAll", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int ContributeOfferToAll {
        get { return _ContributeOfferToAll; }
        set { _ContributeOfferToAll = value;}
      }

      #region Implementation of IExtensible
      /// <summary>
      /// Each nested instance has its own extension store.
      /// </summary>
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
      #endregion
    }
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildPrayCountPurchaseReq")]
  public partial class GuildPrayCountPurchaseReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// GuildPrayCountPurchaseReq carries no fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildPrayCountPurchaseAck")]
  public partial class GuildPrayCountPurchaseAck : global::ProtoBuf.IExtensible {

    /// <summary>
    /// All three ints are required, so an ack with every value at 0 still encodes as 08 00 10 00 18
    /// 00, six bytes.
    /// </summary>
    private int _Result;
    private int _GoldMoneyBuyPrayCount;
    private int _PrayCountLeft;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _Result; }
      set { _Result = value;}
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"GoldMoneyBuyPrayCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int GoldMoneyBuyPrayCount {
      get { return _GoldMoneyBuyPrayCount; }
      set { _GoldMoneyBuyPrayCount = value;}
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"PrayCountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PrayCountLeft {
      get { return _PrayCountLeft; }
      set { _PrayCountLeft = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildPrayRankListReq")]
  public partial class GuildPrayRankListReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// The single required flag is written even when false, as 08 00.
    /// </summary>
    private bool _IsGuildRankList;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"IsGuildRankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsGuildRankList {
      get { return _IsGuildRankList; }
      set { _IsGuildRankList = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildPrayRankListAck")]
  public partial class GuildPrayRankListAck : global::ProtoBuf.IExtensible {

    /// <summary>
    /// The ack returns the flag and two independent lists; nothing in this type ties which list is
    /// filled to IsGuildRankList, and either or both may come back empty.
    /// </summary>
    private bool _IsGuildRankList;
    private readonly global::System.Collections.Generic.List<ProGuildPrayRankInfo> _GuildRankList = new global::System.Collections.Generic.List<ProGuildPrayRankInfo>();
    private readonly global::System.Collections.Generic.List<ProWorldPrayRankInfo> _WorldRankList = new global::System.Collections.Generic.List<ProWorldPrayRankInfo>();
    /// <summary>
    /// Both scalars are optional with default 0, so a value of 0 is left off the wire and a missing
    /// field reads back as 0.
    /// </summary>
    private int _GuildTotalPrayPoint = default(int);
    private int _WorldRank = default(int);
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"IsGuildRankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsGuildRankList {
      get { return _IsGuildRankList; }
      set { _IsGuildRankList = value;}
    }
    [global::ProtoBuf.ProtoMember(2, Name=@"GuildRankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProGuildPrayRankInfo> GuildRankList {
      get { return _GuildRankList; }
    }

    [global::ProtoBuf.ProtoMember(3, Name=@"WorldRankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProWorldPrayRankInfo> WorldRankList {
      get { return _WorldRankList; }
    }

    /// <summary>
    /// The attribute order differs from WorldRank's below, which has no effect on serialization.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"GuildTotalPrayPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int GuildTotalPrayPoint {
      get { return _GuildTotalPrayPoint; }
      set { _GuildTotalPrayPoint = value;}
    }
    /// <summary>
    /// Tag 5 as a varint gives the key 0x28 whenever a nonzero rank is sent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"WorldRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int WorldRank {
      get { return _WorldRank; }
      set { _WorldRank = value;}
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InstanceInfoReq")]
  public partial class InstanceInfoReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// InstanceInfoReq carries no fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InstanceInfoAck")]
  public partial class InstanceInfoAck : global::ProtoBuf.IExtensible {

    /// <summary>
    /// Chapters entries are appended as they are read; a reply with no chapters is an empty payload
    /// and leaves an empty list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ProPveInstanceInfo> _Chapters = new global::System.Collections.Generic.List<ProPveInstanceInfo>();
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, Name=@"Chapters", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ProPveInstanceInfo> Chapters {
      get { return _Chapters; }
    }

    #region Implementation of IExtensible
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InstanceSweepReq")]
  public partial class InstanceSweepReq : global::ProtoBuf.IExtensible {

    /// <summary>
    /// The request mixes int and uint fields, all encoded as varints: a uint never goes negative
    /// and takes at most five bytes (4294967295 is FF FF FF FF 0F), while a negative int would take
    /// ten.
    /// </summary>
    private int _InstanceId;
    private uint _InstanceDifficulty;
    private int _LevelId;
    private uint _SweepCount;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"InstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InstanceId {
      get { return _InstanceId; }
      set { _InstanceId = value;}
    }
    /// <summary>
    /// uint with TwosComplement is still an unsigned varint on the wire; a peer that reads this
    /// field as a signed 32-bit value will see any value above 2147483647 as negative.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"InstanceDifficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint InstanceDifficulty {
      get { return _InstanceDifficulty; }
      set { _InstanceDifficulty = value;}
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"LevelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int LevelId {
      get { return _LevelId; }
      set { _LevelId = value;}
    }
    /// <summary>
    /// Required, so a SweepCount of 0 is still sent explicitly, as 20 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"SweepCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint SweepCount {
      get { return _SweepCount; }
      set { _SweepCount = value;}
    }

    #region Implementation of IExtensible
    /// <summary>
    /// Like every message in this namespace, the request keeps unknown fields in its extension
    /// object so they are written back out.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
    #endregion
  }
}
