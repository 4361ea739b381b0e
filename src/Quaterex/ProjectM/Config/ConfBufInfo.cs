/*
 * Defines protobuf-net message contracts for configuration rows: a buff row, three card-evolution
 * rows, a card row, a card-level row and a card-link row. Each class is a flat record whose public
 * properties wrap private fields, and each property carries a ProtoMember tag number that alone
 * identifies it on the wire. Scalar members have getters and setters, while repeated members
 * expose only a getter over a list created with the object, which the serializer fills by calling
 * Add. Every class implements IExtensible, so data under tag numbers a class does not declare is
 * held in that instance's extension object and written out again on the next serialization. The
 * classes never call one another; their only links are nested list element types and plain integer
 * ids that nothing here resolves.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;


namespace Quaterex.ProjectM.Config {
	#region Messages
    /// <summary>
    /// One buff configuration row. Member tags run 1, 2 and then 5 through 21, so tags 3 and 4
    /// match no property; protobuf-net stores any bytes read under them in extensionObject instead
    /// of discarding them. [Serializable] separately marks the type for .NET runtime serialization,
    /// which does not read the protobuf attributes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfBufInfo")]    
	public class ConfBufInfo : global::ProtoBuf.IExtensible
	{
		#region Fields
        /// <summary>
        /// PrimaryKey (tag 1) and BuffId (tag 2) are independent members. The class neither keeps
        /// them equal nor checks that either is unique, so any table built from these rows must
        /// decide which of the two to key on.
        /// </summary>
        private int _PrimaryKey;
        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it equals the default, so a row
        /// whose PrimaryKey is 0 still carries tag 1. TwosComplement is the plain varint form: 300
        /// costs two bytes, but any negative value, such as -1, costs ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _BuffId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"BuffId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BuffId
        {
            get { return _BuffId; }
            set { _BuffId = value; }
        }

        private BufTemplateType _BuffType;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"BuffType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public BufTemplateType BuffType
        {
            get { return _BuffType; }
            set { _BuffType = value; }
        }

        /// <summary>
        /// The list is created with the object and has no setter, so callers never see null.
        /// protobuf-net fills it by calling Add on this same instance, which means deserializing
        /// into an object that already holds items appends to them instead of replacing them.
        /// </summary>
        private readonly List<int> _ParamList = new List<int>();
        /// <summary>
        /// IsPacked is not set, so every element is written with its own key. For example,
        /// ParamList [1, 2, 3] takes six bytes: one key byte and one value byte per element. An
        /// empty list writes nothing at all.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name = @"ParamList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> ParamList
        {
            get { return _ParamList; }
        }

        /// <summary>
        /// DataFormat.Default on a string means a length prefix followed by the UTF-8 bytes, so the
        /// wire size grows with the text.
        /// </summary>
        private string _BuffAttachName;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"BuffAttachName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string BuffAttachName
        {
            get { return _BuffAttachName; }
            set { _BuffAttachName = value; }
        }

        /// <summary>
        /// IsEnhanceBuf and IsDebuf are separate bools under tags 8 and 9. Nothing in the class
        /// stops both from being true at once, so code that treats them as exclusive has to check
        /// both.
        /// </summary>
        private bool _IsEnhanceBuf;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"IsEnhanceBuf", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsEnhanceBuf
        {
            get { return _IsEnhanceBuf; }
            set { _IsEnhanceBuf = value; }
        }

        private bool _IsDebuf;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"IsDebuf", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsDebuf
        {
            get { return _IsDebuf; }
            set { _IsDebuf = value; }
        }

        /// <summary>
        /// The setter stores any int without a range check, including zero and negative values, and
        /// a negative value is encoded in ten bytes.
        /// </summary>
        private int _BufLifeTime;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"BufLifeTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BufLifeTime
        {
            get { return _BufLifeTime; }
            set { _BufLifeTime = value; }
        }

        private bool _IsReplaceSameBuf;
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"IsReplaceSameBuf", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsReplaceSameBuf
        {
            get { return _IsReplaceSameBuf; }
            set { _IsReplaceSameBuf = value; }
        }

        /// <summary>
        /// The three PropertiesId/PropertiesValue pairs (tags 12 to 17) are six separate members,
        /// not a list. An id and its value are tied together only by their shared suffix, and the
        /// class never checks that a non-default value has a non-default id beside it.
        /// </summary>
        private PropertiesId _PropertiesId1;
        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"PropertiesId1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public PropertiesId PropertiesId1
        {
            get { return _PropertiesId1; }
            set { _PropertiesId1 = value; }
        }

        private int _PropertiesValue1;
        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"PropertiesValue1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesValue1
        {
            get { return _PropertiesValue1; }
            set { _PropertiesValue1 = value; }
        }

        private PropertiesId _PropertiesId2;
        [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"PropertiesId2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public PropertiesId PropertiesId2
        {
            get { return _PropertiesId2; }
            set { _PropertiesId2 = value; }
        }

        private int _PropertiesValue2;
        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = @"PropertiesValue2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesValue2
        {
            get { return _PropertiesValue2; }
            set { _PropertiesValue2 = value; }
        }

        /// <summary>
        /// From tag 16 on, the key itself needs two bytes. Tag 16 with the varint wire type gives
        /// key (16 &lt;&lt; 3) | 0 = 128, and 128 does not fit in one varint byte. As a result,
        /// each member from PropertiesId3 onward costs one byte more per row than the members
        /// before it.
        /// </summary>
        private PropertiesId _PropertiesId3;
        [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = @"PropertiesId3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public PropertiesId PropertiesId3
        {
            get { return _PropertiesId3; }
            set { _PropertiesId3 = value; }
        }

        private int _PropertiesValue3;
        [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name = @"PropertiesValue3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesValue3
        {
            get { return _PropertiesValue3; }
            set { _PropertiesValue3 = value; }
        }

        /// <summary>
        /// FightFlags is unsigned, so it can hold all 32 bits. In varint form a value with the top
        /// bit set, such as 0x80000000, takes five bytes, while a value below 128 takes one.
        /// </summary>
        private uint _FightFlags;
        [global::ProtoBuf.ProtoMember(18, IsRequired = true, Name = @"FightFlags", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FightFlags
        {
            get { return _FightFlags; }
            set { _FightFlags = value; }
        }

        /// <summary>
        /// AttachStartEffectRes and AttachingEffectRes are independent strings. Like every required
        /// member here, each is written under its own tag on every serialization.
        /// </summary>
        private string _AttachStartEffectRes;
        [global::ProtoBuf.ProtoMember(19, IsRequired = true, Name = @"AttachStartEffectRes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AttachStartEffectRes
        {
            get { return _AttachStartEffectRes; }
            set { _AttachStartEffectRes = value; }
        }

        private string _AttachingEffectRes;
        [global::ProtoBuf.ProtoMember(20, IsRequired = true, Name = @"AttachingEffectRes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AttachingEffectRes
        {
            get { return _AttachingEffectRes; }
            set { _AttachingEffectRes = value; }
        }

        /// <summary>
        /// Stored as a bool, so on the wire it is a single varint byte holding 0 or 1 after its
        /// two-byte key.
        /// </summary>
        private bool _SkinCollorRGB;
        [global::ProtoBuf.ProtoMember(21, IsRequired = true, Name = @"SkinCollorRGB", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool SkinCollorRGB
        {
            get { return _SkinCollorRGB; }
            set { _SkinCollorRGB = value; }
        }
        /// <summary>
        /// Starts as null. Extensible.GetExtensionObject creates a buffer in this field only when
        /// createIfMissing is true; when it is false, the call returns the current value, which may
        /// still be null.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// The interface is implemented explicitly, so this method is reachable only through an
        /// IExtensible reference. protobuf-net calls it to store tags the class does not declare
        /// and to replay them when it writes the object.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }

    /// <summary>
    /// One evolution-cost row: an id pair, two lists of nested messages and two scalar amounts
    /// under tags 1 to 6. All tags are below 16, so each key fits in one byte.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfCardEvolutionCost")]    
	public class ConfCardEvolutionCost : global::ProtoBuf.IExtensible
	{
		#region Fields
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _ID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// With DataFormat.Default on a class element type, each element is written as its own
        /// length-delimited sub-message under tag 3, and the element type's own contract decides
        /// its contents. The list has the same read-only, append-on-deserialize behavior as
        /// ConfBufInfo.ParamList.
        /// </summary>
        private readonly List<CardEvolutionCostItemList> _ItemList = new List<CardEvolutionCostItemList>();
        [global::ProtoBuf.ProtoMember(3, Name = @"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<CardEvolutionCostItemList> ItemList
        {
            get { return _ItemList; }
        }

        /// <summary>
        /// CardList follows the same rules under tag 4. ItemList and CardList are separate lists,
        /// and nothing keeps their lengths related.
        /// </summary>
        private readonly List<CardEvolutionCostCardList> _CardList = new List<CardEvolutionCostCardList>();
        [global::ProtoBuf.ProtoMember(4, Name = @"CardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<CardEvolutionCostCardList> CardList
        {
            get { return _CardList; }
        }

        /// <summary>
        /// SelfCardNum is unsigned while GameMoney beside it is signed. Storing a negative int here
        /// needs an explicit cast and, in an unchecked context, wraps around: (uint)-1 becomes
        /// 4294967295.
        /// </summary>
        private uint _SelfCardNum;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"SelfCardNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint SelfCardNum
        {
            get { return _SelfCardNum; }
            set { _SelfCardNum = value; }
        }

        /// <summary>
        /// GameMoney accepts negative values unchecked, and each negative amount costs ten bytes on
        /// the wire.
        /// </summary>
        private int _GameMoney;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"GameMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int GameMoney
        {
            get { return _GameMoney; }
            set { _GameMoney = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }

    /// <summary>
    /// One row of per-level evolution data: three ratio ints, two unsigned level requirements and a
    /// transfer rate, keyed by both PrimaryKey and EvolutionLevel.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfCardEvolutionLevelInfo")]    
	public class ConfCardEvolutionLevelInfo : global::ProtoBuf.IExtensible
	{
		#region Fields
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _EvolutionLevel;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"EvolutionLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int EvolutionLevel
        {
            get { return _EvolutionLevel; }
            set { _EvolutionLevel = value; }
        }

        /// <summary>
        /// HPMaxRatio, AttackRatio and DefendRatio are stored as raw ints. The class performs no
        /// arithmetic on them and applies no bounds, so any scale or percent base is not part of
        /// this type.
        /// </summary>
        private int _HPMaxRatio;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"HPMaxRatio", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int HPMaxRatio
        {
            get { return _HPMaxRatio; }
            set { _HPMaxRatio = value; }
        }

        private int _AttackRatio;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"AttackRatio", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AttackRatio
        {
            get { return _AttackRatio; }
            set { _AttackRatio = value; }
        }

        private int _DefendRatio;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"DefendRatio", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int DefendRatio
        {
            get { return _DefendRatio; }
            set { _DefendRatio = value; }
        }

        /// <summary>
        /// NeedCardLevel and NeedCardFlyLevel are uint, while EvolutionLevel and other level-like
        /// values are often int. When C# compares an int with a uint, it converts both to long, so
        /// a negative int compares as lower than every requirement instead of wrapping.
        /// </summary>
        private uint _NeedCardLevel;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"NeedCardLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint NeedCardLevel
        {
            get { return _NeedCardLevel; }
            set { _NeedCardLevel = value; }
        }

        private uint _NeedCardFlyLevel;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"NeedCardFlyLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint NeedCardFlyLevel
        {
            get { return _NeedCardFlyLevel; }
            set { _NeedCardFlyLevel = value; }
        }

        /// <summary>
        /// AccompanyTransferRate is a raw int under tag 8 with no bounds. A key of 8 still fits in
        /// one byte.
        /// </summary>
        private int _AccompanyTransferRate;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"AccompanyTransferRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AccompanyTransferRate
        {
            get { return _AccompanyTransferRate; }
            set { _AccompanyTransferRate = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }

    /// <summary>
    /// A small row pairing an ID with an ordered list of ints under tag 3. Because the list is
    /// repeated and unpacked, an empty list adds no bytes beyond the two required ints.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfCardEvolutionTemplate")]    
	public class ConfCardEvolutionTemplate : global::ProtoBuf.IExtensible
	{
		#region Fields
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _ID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Repeated elements come back in the order they were written, and duplicates are kept. The
        /// ints are plain values that nothing here resolves or validates against other rows' keys.
        /// </summary>
        private readonly List<int> _EvolutionCostIdList = new List<int>();
        [global::ProtoBuf.ProtoMember(3, Name = @"EvolutionCostIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> EvolutionCostIdList
        {
            get { return _EvolutionCostIdList; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }

    /// <summary>
    /// The widest contract in the file, with members under tags 1 through 38 and no gaps. The 23
    /// members at tag 16 or above each pay a two-byte key, and each required scalar is written on
    /// every serialization even when it is zero or false.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfCardInfo")]    
	public class ConfCardInfo : global::ProtoBuf.IExtensible
	{
		#region Fields
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _CardId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"CardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CardId
        {
            get { return _CardId; }
            set { _CardId = value; }
        }

        /// <summary>
        /// CharacterName, CharacterNameSpell and CharacterDesc are three independent
        /// length-prefixed strings. Nothing links their contents, and nothing requires any of them
        /// to be non-empty.
        /// </summary>
        private string _CharacterName;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"CharacterName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string CharacterName
        {
            get { return _CharacterName; }
            set { _CharacterName = value; }
        }

        private string _CharacterNameSpell;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"CharacterNameSpell", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string CharacterNameSpell
        {
            get { return _CharacterNameSpell; }
            set { _CharacterNameSpell = value; }
        }

        private int _NameId;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"NameId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int NameId
        {
            get { return _NameId; }
            set { _NameId = value; }
        }

        /// <summary>
        /// CharacterSex is a plain int rather than a typed value, so any int round-trips unchanged,
        /// including values outside whatever range the readers expect.
        /// </summary>
        private int _CharacterSex;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"CharacterSex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CharacterSex
        {
            get { return _CharacterSex; }
            set { _CharacterSex = value; }
        }

        private string _CharacterDesc;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"CharacterDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string CharacterDesc
        {
            get { return _CharacterDesc; }
            set { _CharacterDesc = value; }
        }

        /// <summary>
        /// Star and SubStar are separate ints with no check on their range or on how they relate to
        /// each other.
        /// </summary>
        private int _Star;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"Star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Star
        {
            get { return _Star; }
            set { _Star = value; }
        }

        private int _SubStar;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"SubStar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SubStar
        {
            get { return _SubStar; }
            set { _SubStar = value; }
        }

        private int _AvatarInfoId;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"AvatarInfoId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AvatarInfoId
        {
            get { return _AvatarInfoId; }
            set { _AvatarInfoId = value; }
        }

        /// <summary>
        /// NormalActiveSkillId, MeleeActiveSkillId4Shooter and ActiveSkillId are three separate int
        /// ids. The class does not enforce which ones are set for a given ProfessionType.
        /// </summary>
        private int _NormalActiveSkillId;
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"NormalActiveSkillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int NormalActiveSkillId
        {
            get { return _NormalActiveSkillId; }
            set { _NormalActiveSkillId = value; }
        }

        private int _MeleeActiveSkillId4Shooter;
        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"MeleeActiveSkillId4Shooter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MeleeActiveSkillId4Shooter
        {
            get { return _MeleeActiveSkillId4Shooter; }
            set { _MeleeActiveSkillId4Shooter = value; }
        }

        private ProfessionType _ProfessionType;
        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"ProfessionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ProfessionType ProfessionType
        {
            get { return _ProfessionType; }
            set { _ProfessionType = value; }
        }

        private bool _IsFightable;
        [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"IsFightable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsFightable
        {
            get { return _IsFightable; }
            set { _IsFightable = value; }
        }

        /// <summary>
        /// The three InitProperties values are raw ints with no bounds. A negative entry is
        /// accepted and costs ten bytes.
        /// </summary>
        private int _InitPropertiesAttack;
        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = @"InitPropertiesAttack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int InitPropertiesAttack
        {
            get { return _InitPropertiesAttack; }
            set { _InitPropertiesAttack = value; }
        }

        private int _InitPropertiesHP;
        [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = @"InitPropertiesHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int InitPropertiesHP
        {
            get { return _InitPropertiesHP; }
            set { _InitPropertiesHP = value; }
        }

        private int _InitPropertiesDefend;
        [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name = @"InitPropertiesDefend", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int InitPropertiesDefend
        {
            get { return _InitPropertiesDefend; }
            set { _InitPropertiesDefend = value; }
        }

        private int _PropertiesGrowsTemplateId;
        [global::ProtoBuf.ProtoMember(18, IsRequired = true, Name = @"PropertiesGrowsTemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesGrowsTemplateId
        {
            get { return _PropertiesGrowsTemplateId; }
            set { _PropertiesGrowsTemplateId = value; }
        }

        private int _ActiveSkillId;
        [global::ProtoBuf.ProtoMember(19, IsRequired = true, Name = @"ActiveSkillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ActiveSkillId
        {
            get { return _ActiveSkillId; }
            set { _ActiveSkillId = value; }
        }

        /// <summary>
        /// ActiveSkillPvpCastChance is an unbounded int, and the class applies no scale to it.
        /// </summary>
        private int _ActiveSkillPvpCastChance;
        [global::ProtoBuf.ProtoMember(20, IsRequired = true, Name = @"ActiveSkillPvpCastChance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ActiveSkillPvpCastChance
        {
            get { return _ActiveSkillPvpCastChance; }
            set { _ActiveSkillPvpCastChance = value; }
        }

        /// <summary>
        /// PassiveSkillIds holds uint values, while most other ids in this class are int, so
        /// passing one where an int is expected needs an explicit cast. The list is an unpacked
        /// repeated member, so each id carries its own key.
        /// </summary>
        private readonly List<uint> _PassiveSkillIds = new List<uint>();
        [global::ProtoBuf.ProtoMember(21, Name = @"PassiveSkillIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<uint> PassiveSkillIds
        {
            get { return _PassiveSkillIds; }
        }

        /// <summary>
        /// AccompanySkillId is unsigned like PassiveSkillIds; the sibling active-skill ids above
        /// are signed.
        /// </summary>
        private uint _AccompanySkillId;
        [global::ProtoBuf.ProtoMember(22, IsRequired = true, Name = @"AccompanySkillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint AccompanySkillId
        {
            get { return _AccompanySkillId; }
            set { _AccompanySkillId = value; }
        }

        private int _SellGameMoney;
        [global::ProtoBuf.ProtoMember(23, IsRequired = true, Name = @"SellGameMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SellGameMoney
        {
            get { return _SellGameMoney; }
            set { _SellGameMoney = value; }
        }

        private int _SellLegacyPoint;
        [global::ProtoBuf.ProtoMember(24, IsRequired = true, Name = @"SellLegacyPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SellLegacyPoint
        {
            get { return _SellLegacyPoint; }
            set { _SellLegacyPoint = value; }
        }

        private int _SacrificeGuardSoul;
        [global::ProtoBuf.ProtoMember(25, IsRequired = true, Name = @"SacrificeGuardSoul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SacrificeGuardSoul
        {
            get { return _SacrificeGuardSoul; }
            set { _SacrificeGuardSoul = value; }
        }

        private int _OverFlyTemplateId;
        [global::ProtoBuf.ProtoMember(26, IsRequired = true, Name = @"OverFlyTemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int OverFlyTemplateId
        {
            get { return _OverFlyTemplateId; }
            set { _OverFlyTemplateId = value; }
        }

        private int _EvolutionTemplateId;
        [global::ProtoBuf.ProtoMember(27, IsRequired = true, Name = @"EvolutionTemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int EvolutionTemplateId
        {
            get { return _EvolutionTemplateId; }
            set { _EvolutionTemplateId = value; }
        }

        /// <summary>
        /// FragmentCount is unsigned, so it can never be negative.
        /// </summary>
        private uint _FragmentCount;
        [global::ProtoBuf.ProtoMember(28, IsRequired = true, Name = @"FragmentCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FragmentCount
        {
            get { return _FragmentCount; }
            set { _FragmentCount = value; }
        }

        /// <summary>
        /// CardPictureId is an int id under tag 29, and the class does not check it against any
        /// other row.
        /// </summary>
        private int _CardPictureId;
        [global::ProtoBuf.ProtoMember(29, IsRequired = true, Name = @"CardPictureId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CardPictureId
        {
            get { return _CardPictureId; }
            set { _CardPictureId = value; }
        }

        private string _SkillDialog;
        [global::ProtoBuf.ProtoMember(30, IsRequired = true, Name = @"SkillDialog", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string SkillDialog
        {
            get { return _SkillDialog; }
            set { _SkillDialog = value; }
        }

        /// <summary>
        /// MainUIDialogList is a single length-prefixed string, not a repeated member, so it
        /// arrives as one value whatever text it holds.
        /// </summary>
        private string _MainUIDialogList;
        [global::ProtoBuf.ProtoMember(31, IsRequired = true, Name = @"MainUIDialogList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string MainUIDialogList
        {
            get { return _MainUIDialogList; }
            set { _MainUIDialogList = value; }
        }

        /// <summary>
        /// EquipLink and KongfuLink are lists of nested messages, written one length-delimited
        /// entry per element under tags 32 and 33.
        /// </summary>
        private readonly List<CardInfoEquipLink> _EquipLink = new List<CardInfoEquipLink>();
        [global::ProtoBuf.ProtoMember(32, Name = @"EquipLink", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<CardInfoEquipLink> EquipLink
        {
            get { return _EquipLink; }
        }

        private readonly List<CardInfoKongfuLink> _KongfuLink = new List<CardInfoKongfuLink>();
        [global::ProtoBuf.ProtoMember(33, Name = @"KongfuLink", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<CardInfoKongfuLink> KongfuLink
        {
            get { return _KongfuLink; }
        }

        /// <summary>
        /// CardLink is a List&lt;int&gt;, the same element type as ConfCardLinkInfo.ID, but nothing
        /// here ties the two together or removes duplicates.
        /// </summary>
        private readonly List<int> _CardLink = new List<int>();
        [global::ProtoBuf.ProtoMember(34, Name = @"CardLink", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> CardLink
        {
            get { return _CardLink; }
        }

        private string _PainterName;
        [global::ProtoBuf.ProtoMember(35, IsRequired = true, Name = @"PainterName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string PainterName
        {
            get { return _PainterName; }
            set { _PainterName = value; }
        }

        /// <summary>
        /// TalkAudio (tag 36) and TalkText (tag 38) are separate repeated strings. The class does
        /// not keep their counts equal, so code that pairs them by index has to check both counts
        /// first.
        /// </summary>
        private readonly List<string> _TalkAudio = new List<string>();
        [global::ProtoBuf.ProtoMember(36, Name = @"TalkAudio", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> TalkAudio
        {
            get { return _TalkAudio; }
        }

        /// <summary>
        /// BookSort is a plain int with no uniqueness rule across rows.
        /// </summary>
        private int _BookSort;
        [global::ProtoBuf.ProtoMember(37, IsRequired = true, Name = @"BookSort", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BookSort
        {
            get { return _BookSort; }
            set { _BookSort = value; }
        }

        private readonly List<string> _TalkText = new List<string>();
        [global::ProtoBuf.ProtoMember(38, Name = @"TalkText", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> TalkText
        {
            get { return _TalkText; }
        }
        /// <summary>
        /// Unknown tags are held here exactly as in ConfBufInfo; since tags 1 to 38 are all
        /// claimed, only tags above 38 or unknown wire data land here.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }

    /// <summary>
    /// One row per card level: a key, the level and an Exp int. Nothing in the class orders rows by
    /// CardLevel or requires the levels to be contiguous.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfCardLevelInfo")]    
	public class ConfCardLevelInfo : global::ProtoBuf.IExtensible
	{
		#region Fields
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _CardLevel;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"CardLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CardLevel
        {
            get { return _CardLevel; }
            set { _CardLevel = value; }
        }

        /// <summary>
        /// Exp is a signed int with no bounds, and a value of 0 is still written because the member
        /// is required.
        /// </summary>
        private int _Exp;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }

    /// <summary>
    /// One card-link row: an id pair, a name and description, a list of related card ints and a
    /// single BuffId.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfCardLinkInfo")]    
	public class ConfCardLinkInfo : global::ProtoBuf.IExtensible
	{
		#region Fields
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _ID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _Name;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Desc;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Desc
        {
            get { return _Desc; }
            set { _Desc = value; }
        }

        /// <summary>
        /// A List keeps duplicates and order, so [7, 7] stays two entries after a round trip. An
        /// empty list writes no bytes.
        /// </summary>
        private readonly List<int> _RelatedCardList = new List<int>();
        [global::ProtoBuf.ProtoMember(5, Name = @"RelatedCardList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> RelatedCardList
        {
            get { return _RelatedCardList; }
        }

        /// <summary>
        /// BuffId has the same int type as ConfBufInfo.BuffId, but this class never checks that a
        /// matching buff row exists.
        /// </summary>
        private int _BuffId;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"BuffId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BuffId
        {
            get { return _BuffId; }
            set { _BuffId = value; }
        }
        /// <summary>
        /// As in the other classes, this holds data under undeclared tags; here, that means tags
        /// above 6.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #endregion
    }
    #endregion

    #region Services
	#endregion
}
