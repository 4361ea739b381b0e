/*
 * Declares protobuf-net message contracts for configuration rows. Each class is a plain set of
 * properties backed by private fields, which protobuf-net reads and writes by tag number. Every
 * scalar member is marked required, while the list members are get-only and are filled in place
 * during deserialization. Every class also implements IExtensible, which keeps fields whose tags
 * it does not declare. No class holds logic or validation: callers either build instances in code
 * or deserialize them, and then read the properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{        
    /// <summary>
    /// The contract Name is used when protobuf-net emits a .proto schema. On the wire only tag
    /// numbers appear, so renaming a class or property leaves stored bytes readable, but changing a
    /// ProtoMember number does not.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfAIInfo")]
    public class ConfAIInfo : IExtensible
    {
        /// <summary>
        /// Tag 1 holds PrimaryKey in every class here. With varint wire type its key byte is 0x08,
        /// so a value of 300 encodes as 08 AC 02: 300 in 7-bit groups is 0x2C with the continuation
        /// bit (0xAC), then 0x02.
        /// </summary>
        private int _PrimaryKey;
        /// <summary>
        /// IsRequired = true makes protobuf-net write the field even when it equals the default. A
        /// key of 0 is therefore still present on the wire as 08 00 rather than being omitted.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _AIInfoId;
        [ProtoMember(2, IsRequired = true, Name=@"AIInfoId", DataFormat = DataFormat.TwosComplement)]
        public int AIInfoId
        {
            get { return _AIInfoId; }
            set { _AIInfoId = value; }
        }
        /// <summary>
        /// The enum is written as the varint of its underlying integer value, the same encoding as
        /// an int member. Renumbering the enum's members therefore changes how already stored data
        /// decodes.
        /// </summary>
        private FightActorAIType _AIType;
        [ProtoMember(3, IsRequired = true, Name=@"AIType", DataFormat = DataFormat.TwosComplement)]
        public FightActorAIType AIType
        {
            get { return _AIType; }
            set { _AIType = value; }
        }
        /// <summary>
        /// Strings use wire type 2 (length-prefixed UTF-8). With tag 4 the key byte is (4 &lt;&lt;
        /// 3) | 2 = 0x22, followed by the byte length and then the bytes.
        /// </summary>
        private string _Name;
        [ProtoMember(4, IsRequired = true, Name=@"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private int _StayColumm;
        [ProtoMember(5, IsRequired = true, Name=@"StayColumm", DataFormat = DataFormat.TwosComplement)]
        public int StayColumm
        {
            get { return _StayColumm; }
            set { _StayColumm = value; }
        }
        /// <summary>
        /// TwosComplement is plain varint. Non-negative ints take one to five bytes, but a negative
        /// value such as -1 is sign-extended to 64 bits and takes ten bytes.
        /// </summary>
        private int _StayTime;
        [ProtoMember(6, IsRequired = true, Name=@"StayTime", DataFormat = DataFormat.TwosComplement)]
        public int StayTime
        {
            get { return _StayTime; }
            set { _StayTime = value; }
        }
        /// <summary>
        /// Holds fields with undeclared tags that were met during deserialization. It stays null
        /// until protobuf-net asks for it with createIfMissing set, so instances built in code
        /// carry no extension storage.
        /// </summary>
        private IExtension extensionObject;
    
        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IExtensible
        /// reference. The helper creates the backing object lazily through the ref parameter, and
        /// returns null when none exists and createIfMissing is false.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    /// <summary>
    /// Serializable lets the .NET runtime serializers copy the private fields, including
    /// extensionObject, independently of the protobuf-net attributes.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfArenaFightStaticReward")]
    public class ConfArenaFightStaticReward : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _Level;
        [ProtoMember(2, IsRequired = true, Name=@"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        private IExtension extensionObject;
    
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    /// <summary>
    /// Like every contract here, it has no explicit constructor, so a new instance starts with both
    /// ints at 0 until they are set or deserialized.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfArenaHighestRankReward")]
    public class ConfArenaHighestRankReward : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ID;
        [ProtoMember(2, IsRequired = true, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private IExtension extensionObject;
    
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    /// <summary>
    /// Field-for-field identical to ConfArenaHighestRankReward (int tags 1 and 2). Bytes written
    /// from one decode cleanly as the other, and only the C# type tells them apart.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfArenaNPCInfo")]
    public class ConfArenaNPCInfo : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ID;
        [ProtoMember(2, IsRequired = true, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private IExtension extensionObject;
    
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    [Serializable, ProtoContract(Name=@"ConfArenaReward")]
    public class ConfArenaReward : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ID;
        [ProtoMember(2, IsRequired = true, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// RankMin and RankMax are independent ints. Nothing in the contract relates them, so any
        /// ordering between the two is up to the code that uses the rows.
        /// </summary>
        private int _RankMin;
        [ProtoMember(3, IsRequired = true, Name=@"RankMin", DataFormat = DataFormat.TwosComplement)]
        public int RankMin
        {
            get { return _RankMin; }
            set { _RankMin = value; }
        }
        private int _RankMax;
        [ProtoMember(4, IsRequired = true, Name=@"RankMax", DataFormat = DataFormat.TwosComplement)]
        public int RankMax
        {
            get { return _RankMax; }
            set { _RankMax = value; }
        }
        private int _GameMoney;
        [ProtoMember(5, IsRequired = true, Name=@"GameMoney", DataFormat = DataFormat.TwosComplement)]
        public int GameMoney
        {
            get { return _GameMoney; }
            set { _GameMoney = value; }
        }
        private int _GlodMoney;
        [ProtoMember(6, IsRequired = true, Name=@"GlodMoney", DataFormat = DataFormat.TwosComplement)]
        public int GlodMoney
        {
            get { return _GlodMoney; }
            set { _GlodMoney = value; }
        }
        private int _Credit;
        [ProtoMember(7, IsRequired = true, Name=@"Credit", DataFormat = DataFormat.TwosComplement)]
        public int Credit
        {
            get { return _Credit; }
            set { _Credit = value; }
        }
        private IExtension extensionObject;
    
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    /// <summary>
    /// The widest contract here, with eleven members at tags 1 to 11 in declaration order. Each of
    /// them needs only a single key byte, because any tag up to 15 fits in one byte.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfArenaShop")]
    public class ConfArenaShop : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ID;
        [ProtoMember(2, IsRequired = true, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private CurrencyType _CurrencyType;
        [ProtoMember(3, IsRequired = true, Name=@"CurrencyType", DataFormat = DataFormat.TwosComplement)]
        public CurrencyType CurrencyType
        {
            get { return _CurrencyType; }
            set { _CurrencyType = value; }
        }
        private int _CurrencyPrice;
        [ProtoMember(4, IsRequired = true, Name=@"CurrencyPrice", DataFormat = DataFormat.TwosComplement)]
        public int CurrencyPrice
        {
            get { return _CurrencyPrice; }
            set { _CurrencyPrice = value; }
        }
        private ItemType _ItemType;
        [ProtoMember(5, IsRequired = true, Name=@"ItemType", DataFormat = DataFormat.TwosComplement)]
        public ItemType ItemType
        {
            get { return _ItemType; }
            set { _ItemType = value; }
        }
        private int _ItemId;
        [ProtoMember(6, IsRequired = true, Name=@"ItemId", DataFormat = DataFormat.TwosComplement)]
        public int ItemId
        {
            get { return _ItemId; }
            set { _ItemId = value; }
        }
        /// <summary>
        /// Declared uint, so TwosComplement here is a plain unsigned varint. No value can be
        /// negative, and the largest, 4294967295, takes five bytes.
        /// </summary>
        private uint _ItemNum;
        [ProtoMember(7, IsRequired = true, Name=@"ItemNum", DataFormat = DataFormat.TwosComplement)]
        public uint ItemNum
        {
            get { return _ItemNum; }
            set { _ItemNum = value; }
        }
        private int _TodayExchangeMax;
        [ProtoMember(8, IsRequired = true, Name=@"TodayExchangeMax", DataFormat = DataFormat.TwosComplement)]
        public int TodayExchangeMax
        {
            get { return _TodayExchangeMax; }
            set { _TodayExchangeMax = value; }
        }
        private int _TotalExchangeMax;
        [ProtoMember(9, IsRequired = true, Name=@"TotalExchangeMax", DataFormat = DataFormat.TwosComplement)]
        public int TotalExchangeMax
        {
            get { return _TotalExchangeMax; }
            set { _TotalExchangeMax = value; }
        }
        /// <summary>
        /// Tag 10 with varint wire type gives the key byte (10 &lt;&lt; 3) | 0 = 0x50, so a limit
        /// of 20 encodes as 50 14.
        /// </summary>
        private int _ExchangeLevelLimit;
        [ProtoMember(10, IsRequired = true, Name=@"ExchangeLevelLimit", DataFormat = DataFormat.TwosComplement)]
        public int ExchangeLevelLimit
        {
            get { return _ExchangeLevelLimit; }
            set { _ExchangeLevelLimit = value; }
        }
        /// <summary>
        /// A bool is sent as a varint of 0 or 1. With tag 11 the key byte is 0x58, so true encodes
        /// as 58 01 and false as 58 00, because required fields are written even at their default.
        /// </summary>
        private bool _IsExpire;
        [ProtoMember(11, IsRequired = true, Name=@"IsExpire", DataFormat = DataFormat.Default)]
        public bool IsExpire
        {
            get { return _IsExpire; }
            set { _IsExpire = value; }
        }
        private IExtension extensionObject;
    
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    /// <summary>
    /// The tags skip 3 and 8. If incoming data carries either one, protobuf-net stores it in
    /// extensionObject instead of a property and writes it back out when the object is serialized
    /// again.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfAvatarInfo")]
    public class ConfAvatarInfo : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _AvatarInfoId;
        [ProtoMember(2, IsRequired = true, Name=@"AvatarInfoId", DataFormat = DataFormat.TwosComplement)]
        public int AvatarInfoId
        {
            get { return _AvatarInfoId; }
            set { _AvatarInfoId = value; }
        }
        private string _AvatarName;
        [ProtoMember(4, IsRequired = true, Name=@"AvatarName", DataFormat = DataFormat.Default)]
        public string AvatarName
        {
            get { return _AvatarName; }
            set { _AvatarName = value; }
        }
        private string _BodyModelRes;
        [ProtoMember(5, IsRequired = true, Name=@"BodyModelRes", DataFormat = DataFormat.Default)]
        public string BodyModelRes
        {
            get { return _BodyModelRes; }
            set { _BodyModelRes = value; }
        }
        private int _CollisionRadius;
        [ProtoMember(6, IsRequired = true, Name=@"CollisionRadius", DataFormat = DataFormat.TwosComplement)]
        public int CollisionRadius
        {
            get { return _CollisionRadius; }
            set { _CollisionRadius = value; }
        }
        private int _CommonAnimationId;
        [ProtoMember(7, IsRequired = true, Name=@"CommonAnimationId", DataFormat = DataFormat.TwosComplement)]
        public int CommonAnimationId
        {
            get { return _CommonAnimationId; }
            set { _CommonAnimationId = value; }
        }
        private string _AnimationRes;
        [ProtoMember(9, IsRequired = true, Name=@"AnimationRes", DataFormat = DataFormat.Default)]
        public string AnimationRes
        {
            get { return _AnimationRes; }
            set { _AnimationRes = value; }
        }
        private string _AnimationName;
        [ProtoMember(10, IsRequired = true, Name=@"AnimationName", DataFormat = DataFormat.Default)]
        public string AnimationName
        {
            get { return _AnimationName; }
            set { _AnimationName = value; }
        }
        private string _LeftWeaponRes;
        [ProtoMember(11, IsRequired = true, Name=@"LeftWeaponRes", DataFormat = DataFormat.Default)]
        public string LeftWeaponRes
        {
            get { return _LeftWeaponRes; }
            set { _LeftWeaponRes = value; }
        }
        private string _RightWeaponRes;
        [ProtoMember(12, IsRequired = true, Name=@"RightWeaponRes", DataFormat = DataFormat.Default)]
        public string RightWeaponRes
        {
            get { return _RightWeaponRes; }
            set { _RightWeaponRes = value; }
        }
        /// <summary>
        /// Tag 13 is the highest in this contract. String and int members interleave freely because
        /// each field's key carries its own wire type: 13 as an int gives key 0x68, while tag 12 as
        /// a string gives 0x62.
        /// </summary>
        private int _SelectedCollisionRadius;
        [ProtoMember(13, IsRequired = true, Name=@"SelectedCollisionRadius", DataFormat = DataFormat.TwosComplement)]
        public int SelectedCollisionRadius
        {
            get { return _SelectedCollisionRadius; }
            set { _SelectedCollisionRadius = value; }
        }
        private IExtension extensionObject;
    
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    [Serializable, ProtoContract(Name=@"ConfBattleInfo")]
    public class ConfBattleInfo : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _BattleId;
        [ProtoMember(2, IsRequired = true, Name=@"BattleId", DataFormat = DataFormat.TwosComplement)]
        public int BattleId
        {
            get { return _BattleId; }
            set { _BattleId = value; }
        }
        /// <summary>
        /// The list is created once at construction and has no setter, so protobuf-net adds decoded
        /// elements to this same instance. Deserializing into an object that already holds entries
        /// appends to them rather than replacing them.
        /// </summary>
        private readonly List<int> _WaveIdList = new List<int>();
        /// <summary>
        /// IsPacked is not set, so each element is written with its own key. A list of 5 and 7
        /// becomes 18 05 18 07, and an empty list writes nothing at all.
        /// </summary>
        [ProtoMember(3, Name=@"WaveIdList", DataFormat = DataFormat.TwosComplement)]
        public List<int> WaveIdList
        {
            get { return _WaveIdList; }
        }
		
        /// <summary>
        /// protobuf-net writes members in tag order, so the list's elements under tag 3 come before
        /// this string under tag 4 in the output.
        /// </summary>
        private string _BackGroundSprite;
        [ProtoMember(4, IsRequired = true, Name = @"BackGroundSprite", DataFormat = DataFormat.Default)]
		public string BackGroundSprite
        {
            get { return _BackGroundSprite; }
            set { _BackGroundSprite = value; }
        }
        private IExtension extensionObject;
    
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    /// <summary>
    /// Six scalar members at tags 1 to 6, all required, so every serialized instance carries all
    /// six keys even when the values are 0 or default.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfBattleStory")]
    public class ConfBattleStory : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _StoryId;
        [ProtoMember(2, IsRequired = true, Name=@"StoryId", DataFormat = DataFormat.TwosComplement)]
        public int StoryId
        {
            get { return _StoryId; }
            set { _StoryId = value; }
        }
        private StoryTriggerType _StoryTrigerType;
        [ProtoMember(3, IsRequired = true, Name=@"StoryTrigerType", DataFormat = DataFormat.TwosComplement)]
        public StoryTriggerType StoryTrigerType
        {
            get { return _StoryTrigerType; }
            set { _StoryTrigerType = value; }
        }
        /// <summary>
        /// BattleId and WaveId are held as plain ints, not object references, so this contract has
        /// no dependency on any other contract type.
        /// </summary>
        private int _BattleId;
        [ProtoMember(4, IsRequired = true, Name=@"BattleId", DataFormat = DataFormat.TwosComplement)]
        public int BattleId
        {
            get { return _BattleId; }
            set { _BattleId = value; }
        }
        private int _WaveId;
        [ProtoMember(5, IsRequired = true, Name=@"WaveId", DataFormat = DataFormat.TwosComplement)]
        public int WaveId
        {
            get { return _WaveId; }
            set { _WaveId = value; }
        }
        private int _StoryBoardId;
        [ProtoMember(6, IsRequired = true, Name=@"StoryBoardId", DataFormat = DataFormat.TwosComplement)]
        public int StoryBoardId
        {
            get { return _StoryBoardId; }
            set { _StoryBoardId = value; }
        }
        private IExtension extensionObject;
    
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    /// <summary>
    /// Four members, two signed and two unsigned. The signed ones pay ten bytes for a negative
    /// value, while the unsigned ones cap at five bytes.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfBattleTeamSlotUnlock")]
    public class ConfBattleTeamSlotUnlock : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _Index;
        [ProtoMember(2, IsRequired = true, Name=@"Index", DataFormat = DataFormat.TwosComplement)]
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        /// <summary>
        /// Both unlock levels are uint, so neither can hold a negative number. A level of 0 is
        /// still written explicitly because the members are required.
        /// </summary>
        private uint _UnlockPlayerLevel;
        [ProtoMember(3, IsRequired = true, Name=@"UnlockPlayerLevel", DataFormat = DataFormat.TwosComplement)]
        public uint UnlockPlayerLevel
        {
            get { return _UnlockPlayerLevel; }
            set { _UnlockPlayerLevel = value; }
        }
        private uint _UnlockAccompanyLevel;
        [ProtoMember(4, IsRequired = true, Name=@"UnlockAccompanyLevel", DataFormat = DataFormat.TwosComplement)]
        public uint UnlockAccompanyLevel
        {
            get { return _UnlockAccompanyLevel; }
            set { _UnlockAccompanyLevel = value; }
        }
        private IExtension extensionObject;
    
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    /// <summary>
    /// Carries two independent repeated members beside two required ints. Only the ints are
    /// guaranteed to appear on the wire, since an empty list produces no bytes.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfBattleWaveInfo")]
    public class ConfBattleWaveInfo : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _BattleWaveId;
        [ProtoMember(2, IsRequired = true, Name=@"BattleWaveId", DataFormat = DataFormat.TwosComplement)]
        public int BattleWaveId
        {
            get { return _BattleWaveId; }
            set { _BattleWaveId = value; }
        }
        private readonly List<int> _WaveMonsterIdList = new List<int>();
        [ProtoMember(3, Name=@"WaveMonsterIdList", DataFormat = DataFormat.TwosComplement)]
        public List<int> WaveMonsterIdList
        {
            get { return _WaveMonsterIdList; }
        }
		
        /// <summary>
        /// Tags 3 and 4 separate the two lists, and protobuf merges repeated fields by tag.
        /// Elements of one list never leak into the other, even if the input interleaves them.
        /// </summary>
        private readonly List<int> _SkillBallChanceList = new List<int>();
        [ProtoMember(4, Name=@"SkillBallChanceList", DataFormat = DataFormat.TwosComplement)]
        public List<int> SkillBallChanceList
        {
            get { return _SkillBallChanceList; }
        }
		
        /// <summary>
        /// Held as int rather than bool, so any int32 decodes unchanged. Readers compare it against
        /// a value instead of treating it as a bool.
        /// </summary>
        private int _IsBossWave;
        [ProtoMember(5, IsRequired = true, Name=@"IsBossWave", DataFormat = DataFormat.TwosComplement)]
        public int IsBossWave
        {
            get { return _IsBossWave; }
            set { _IsBossWave = value; }
        }
        private IExtension extensionObject;
    
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
    /// <summary>
    /// Eight required scalar members at tags 1 to 8, with no lists. A default instance therefore
    /// serializes to exactly eight key-value pairs of two bytes each.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConfBattleWaveMonsterInfo")]
    public class ConfBattleWaveMonsterInfo : IExtensible
    {
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _WaveMonsterInfoId;
        [ProtoMember(2, IsRequired = true, Name=@"WaveMonsterInfoId", DataFormat = DataFormat.TwosComplement)]
        public int WaveMonsterInfoId
        {
            get { return _WaveMonsterInfoId; }
            set { _WaveMonsterInfoId = value; }
        }
        private int _MonsterId;
        [ProtoMember(3, IsRequired = true, Name=@"MonsterId", DataFormat = DataFormat.TwosComplement)]
        public int MonsterId
        {
            get { return _MonsterId; }
            set { _MonsterId = value; }
        }
        private int _MonsterLevel;
        [ProtoMember(4, IsRequired = true, Name=@"MonsterLevel", DataFormat = DataFormat.TwosComplement)]
        public int MonsterLevel
        {
            get { return _MonsterLevel; }
            set { _MonsterLevel = value; }
        }
        private int _StartDelay;
        [ProtoMember(5, IsRequired = true, Name=@"StartDelay", DataFormat = DataFormat.TwosComplement)]
        public int StartDelay
        {
            get { return _StartDelay; }
            set { _StartDelay = value; }
        }
        private int _StartLine;
        [ProtoMember(6, IsRequired = true, Name=@"StartLine", DataFormat = DataFormat.TwosComplement)]
        public int StartLine
        {
            get { return _StartLine; }
            set { _StartLine = value; }
        }
        /// <summary>
        /// Like IsBossWave, this is an int rather than a bool, so a value such as 2 survives a
        /// round trip exactly as written.
        /// </summary>
        private int _IsBoss;
        [ProtoMember(7, IsRequired = true, Name=@"IsBoss", DataFormat = DataFormat.TwosComplement)]
        public int IsBoss
        {
            get { return _IsBoss; }
            set { _IsBoss = value; }
        }
        private int _SpecialAIId;
        [ProtoMember(8, IsRequired = true, Name=@"SpecialAIId", DataFormat = DataFormat.TwosComplement)]
        public int SpecialAIId
        {
            get { return _SpecialAIId; }
            set { _SpecialAIId = value; }
        }
        private IExtension extensionObject;
    
        /// <summary>
        /// The highest declared tag is 8. Any tag of 9 or higher in incoming data is stored through
        /// this method's extension object and written back on the next serialization.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        
}
