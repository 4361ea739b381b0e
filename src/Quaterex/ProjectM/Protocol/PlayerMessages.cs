/*
 * Declares the player-wide protobuf-net contracts. They include a large snapshot message with
 * nineteen required scalar and string fields, small messages carrying one or two values, and
 * exchanges that pair request flags with an int result. There are also several empty messages and
 * a login announcement reply whose element type is nested inside it. None of the classes holds
 * logic; callers fill properties and protobuf-net encodes them by field number, so wire
 * compatibility depends on keeping each number and wire type unchanged. Every class keeps a
 * private extension store so unrecognized fields survive a read and rewrite.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    [Serializable, ProtoContract(Name = @"PlayerInfoReq")]
    public class PlayerInfoReq : IExtensible
    {
        public PlayerInfoReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// All nineteen members are IsRequired, so every one is written even at its default: a snapshot
    /// with all ints 0, both strings empty and the flag false still costs at least two bytes per
    /// field.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerInfoAck")]
    public class PlayerInfoAck : IExtensible
    {
        public PlayerInfoAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private string _Name;
        /// <summary>
        /// Strings go out as length-delimited UTF-8 under tag 0x12, so the length prefix counts
        /// bytes, not characters: a name of three two-byte UTF-8 characters has length 6.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private int _Level;
        [ProtoMember(3, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        private int _Exp;
        [ProtoMember(4, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.TwosComplement)]
        public int Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }

        private int _Energy;
        [ProtoMember(5, IsRequired = true, Name = @"Energy", DataFormat = DataFormat.TwosComplement)]
        public int Energy
        {
            get { return _Energy; }
            set { _Energy = value; }
        }

        private int _EnergyCountdown;
        /// <summary>
        /// The unit of this countdown is not fixed by the contract; sender and receiver must agree
        /// on it, since the wire carries only the integer.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"EnergyCountdown", DataFormat = DataFormat.TwosComplement)]
        public int EnergyCountdown
        {
            get { return _EnergyCountdown; }
            set { _EnergyCountdown = value; }
        }

        private int _Strength;
        [ProtoMember(7, IsRequired = true, Name = @"Strength", DataFormat = DataFormat.TwosComplement)]
        public int Strength
        {
            get { return _Strength; }
            set { _Strength = value; }
        }

        private int _StrengthCountdown;
        [ProtoMember(8, IsRequired = true, Name = @"StrengthCountdown", DataFormat = DataFormat.TwosComplement)]
        public int StrengthCountdown
        {
            get { return _StrengthCountdown; }
            set { _StrengthCountdown = value; }
        }

        private int _FightPower;
        [ProtoMember(9, IsRequired = true, Name = @"FightPower", DataFormat = DataFormat.TwosComplement)]
        public int FightPower
        {
            get { return _FightPower; }
            set { _FightPower = value; }
        }

        private int _GameMoney;
        /// <summary>
        /// Plain int varints: a positive balance of 100000 takes three bytes, but any negative
        /// balance takes ten, because TwosComplement does not zigzag-encode.
        /// </summary>
        [ProtoMember(10, IsRequired = true, Name = @"GameMoney", DataFormat = DataFormat.TwosComplement)]
        public int GameMoney
        {
            get { return _GameMoney; }
            set { _GameMoney = value; }
        }

        private int _GoldMoney;
        [ProtoMember(11, IsRequired = true, Name = @"GoldMoney", DataFormat = DataFormat.TwosComplement)]
        public int GoldMoney
        {
            get { return _GoldMoney; }
            set { _GoldMoney = value; }
        }

        private int _LegacyPoint;
        [ProtoMember(12, IsRequired = true, Name = @"LegacyPoint", DataFormat = DataFormat.TwosComplement)]
        public int LegacyPoint
        {
            get { return _LegacyPoint; }
            set { _LegacyPoint = value; }
        }

        private int _VIPLevel;
        [ProtoMember(13, IsRequired = true, Name = @"VIPLevel", DataFormat = DataFormat.TwosComplement)]
        public int VIPLevel
        {
            get { return _VIPLevel; }
            set { _VIPLevel = value; }
        }

        private long _ServerCurrentTime;
        /// <summary>
        /// A long varint with no unit attached; a value near the current Unix epoch in milliseconds
        /// needs six bytes after the tag.
        /// </summary>
        [ProtoMember(14, IsRequired = true, Name = @"ServerCurrentTime", DataFormat = DataFormat.TwosComplement)]
        public long ServerCurrentTime
        {
            get { return _ServerCurrentTime; }
            set { _ServerCurrentTime = value; }
        }

        private int _LastUserGuideId;
        [ProtoMember(15, IsRequired = true, Name = @"LastUserGuideId", DataFormat = DataFormat.TwosComplement)]
        public int LastUserGuideId
        {
            get { return _LastUserGuideId; }
            set { _LastUserGuideId = value; }
        }

        private string _ServerDNName;
        /// <summary>
        /// Field numbers from 16 upward need a two-byte tag, since (16 &lt;&lt; 3) | 2 = 130 is
        /// written as 0x82 0x01; fields 1 to 15 fit in a single tag byte.
        /// </summary>
        [ProtoMember(16, IsRequired = true, Name = @"ServerDNName", DataFormat = DataFormat.Default)]
        public string ServerDNName
        {
            get { return _ServerDNName; }
            set { _ServerDNName = value; }
        }

        private bool _SelectOneInThreeFlag;
        /// <summary>
        /// A bool is written as a varint 0 or 1, and IsRequired makes false appear on the wire as
        /// 0x88 0x01 0x00 rather than being omitted.
        /// </summary>
        [ProtoMember(17, IsRequired = true, Name = @"SelectOneInThreeFlag", DataFormat = DataFormat.Default)]
        public bool SelectOneInThreeFlag
        {
            get { return _SelectOneInThreeFlag; }
            set { _SelectOneInThreeFlag = value; }
        }

        private int _GameMoneySupplementCount;
        [ProtoMember(18, IsRequired = true, Name = @"GameMoneySupplementCount", DataFormat = DataFormat.TwosComplement)]
        public int GameMoneySupplementCount
        {
            get { return _GameMoneySupplementCount; }
            set { _GameMoneySupplementCount = value; }
        }

        private int _GuildPrayLeftCount;
        [ProtoMember(19, IsRequired = true, Name = @"GuildPrayLeftCount", DataFormat = DataFormat.TwosComplement)]
        public int GuildPrayLeftCount
        {
            get { return _GuildPrayLeftCount; }
            set { _GuildPrayLeftCount = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries no fields, so the message type alone is the signal.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerInitEndNtf")]
    public class PlayerInitEndNtf : IExtensible
    {
        public PlayerInitEndNtf() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"PlayerTimeRelatedInfoReq")]
    public class PlayerTimeRelatedInfoReq : IExtensible
    {
        public PlayerTimeRelatedInfoReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"PlayerExpNtf")]
    public class PlayerExpNtf : IExtensible
    {
        public PlayerExpNtf() { }

        private int _CurrentLevel;
        /// <summary>
        /// Both values are required, so a notice always restates the level along with Exp instead
        /// of sending Exp alone.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"CurrentLevel", DataFormat = DataFormat.TwosComplement)]
        public int CurrentLevel
        {
            get { return _CurrentLevel; }
            set { _CurrentLevel = value; }
        }

        private int _Exp;
        [ProtoMember(2, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.TwosComplement)]
        public int Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"PlayerMoneyInfoNtf")]
    public class PlayerMoneyInfoNtf : IExtensible
    {
        public PlayerMoneyInfoNtf() { }

        private int _CurrentGameMoney;
        /// <summary>
        /// Carries absolute amounts rather than deltas, judging by the field names, so applying the
        /// same notice twice leaves the same result.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"CurrentGameMoney", DataFormat = DataFormat.TwosComplement)]
        public int CurrentGameMoney
        {
            get { return _CurrentGameMoney; }
            set { _CurrentGameMoney = value; }
        }

        private int _CurrentGoldMoney;
        [ProtoMember(2, IsRequired = true, Name = @"CurrentGoldMoney", DataFormat = DataFormat.TwosComplement)]
        public int CurrentGoldMoney
        {
            get { return _CurrentGoldMoney; }
            set { _CurrentGoldMoney = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"PlayerLegacyPointNtf")]
    public class PlayerLegacyPointNtf : IExtensible
    {
        public PlayerLegacyPointNtf() { }

        private int _LegacyPoint;
        [ProtoMember(1, IsRequired = true, Name = @"LegacyPoint", DataFormat = DataFormat.TwosComplement)]
        public int LegacyPoint
        {
            get { return _LegacyPoint; }
            set { _LegacyPoint = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"PlayerCurrencyInfoNtf")]
    public class PlayerCurrencyInfoNtf : IExtensible
    {
        public PlayerCurrencyInfoNtf() { }

        /// <summary>
        /// Repeated ProCurrencyInfo records, one tag 0x0A each; an empty list serializes to no
        /// bytes at all, leaving only unknown fields, if any.
        /// </summary>
        private readonly List<ProCurrencyInfo> _Currency = new List<ProCurrencyInfo>();
        [ProtoMember(1, Name = @"Currency", DataFormat = DataFormat.Default)]
        public List<ProCurrencyInfo> Currency { get { return _Currency; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"PlayerNameChangeReq")]
    public class PlayerNameChangeReq : IExtensible
    {
        public PlayerNameChangeReq() { }

        private string _Name;
        /// <summary>
        /// Name is required, but protobuf-net skips a null string reference, so a request with Name
        /// left null goes out with field 1 absent.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private bool _NeedItem;
        /// <summary>
        /// Field 2 is a bool written even when false, so the receiver reads an explicit value
        /// rather than relying on an absent field.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"NeedItem", DataFormat = DataFormat.Default)]
        public bool NeedItem
        {
            get { return _NeedItem; }
            set { _NeedItem = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"PlayerNameChangeAck")]
    public class PlayerNameChangeAck : IExtensible
    {
        public PlayerNameChangeAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private string _NewName;
        /// <summary>
        /// Carries the name back separately from the request, so a receiver can take the stored
        /// name from this field instead of trusting what it sent.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"NewName", DataFormat = DataFormat.Default)]
        public string NewName
        {
            get { return _NewName; }
            set { _NewName = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"PlayerSelectOneInThreeReq")]
    public class PlayerSelectOneInThreeReq : IExtensible
    {
        public PlayerSelectOneInThreeReq() { }

        private int _Index;
        /// <summary>
        /// A signed int with no range enforced in the contract; any bounds check on Index must
        /// happen where the message is handled.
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

    [Serializable, ProtoContract(Name = @"PlayerSelectOneInThreeAck")]
    public class PlayerSelectOneInThreeAck : IExtensible
    {
        public PlayerSelectOneInThreeAck() { }

        private int _Result;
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

    /// <summary>
    /// Empty; its arrival is the only information it carries.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ServerDataInconsistentNtf")]
    public class ServerDataInconsistentNtf : IExtensible
    {
        public ServerDataInconsistentNtf() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ConfigDataMD5Ntf")]
    public class ConfigDataMD5Ntf : IExtensible
    {
        public ConfigDataMD5Ntf() { }

        private readonly List<string> _FileList = new List<string>();
        /// <summary>
        /// FileList and MD5List are separate repeated fields with no link in the contract, so a
        /// reader that pairs them by index must check that their counts match itself.
        /// </summary>
        [ProtoMember(1, Name = @"FileList", DataFormat = DataFormat.Default)]
        public List<string> FileList { get { return _FileList; } }

        private readonly List<string> _MD5List = new List<string>();
        /// <summary>
        /// Digests travel as strings, so their format, such as hex case, is whatever the sender
        /// chose and must match on comparison.
        /// </summary>
        [ProtoMember(2, Name = @"MD5List", DataFormat = DataFormat.Default)]
        public List<string> MD5List { get { return _MD5List; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"UIFunctionServerInfoNtf")]
    public class UIFunctionServerInfoNtf : IExtensible
    {
        public UIFunctionServerInfoNtf() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Neither this class nor ClientNetCheckAck has fields, so each serializes to an empty body and
    /// any round-trip check depends only on the messages arriving.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ClientNetCheckReq")]
    public class ClientNetCheckReq : IExtensible
    {
        public ClientNetCheckReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ClientNetCheckAck")]
    public class ClientNetCheckAck : IExtensible
    {
        public ClientNetCheckAck() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// CharCreateReq and CharCreateAck carry no data, so any character details must come through
    /// other messages.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CharCreateReq")]
    public class CharCreateReq : IExtensible
    {
        public CharCreateReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CharCreateAck")]
    public class CharCreateAck : IExtensible
    {
        public CharCreateAck() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"LoginAnnouncementReq")]
    public class LoginAnnouncementReq : IExtensible
    {
        public LoginAnnouncementReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"LoginAnnouncementAck")]
    public class LoginAnnouncementAck : IExtensible
    {
        public LoginAnnouncementAck() { }

        /// <summary>
        /// Element type is the nested ProLoginAnnouncementInfo declared below, so outside code must
        /// name it as LoginAnnouncementAck.ProLoginAnnouncementInfo.
        /// </summary>
        private readonly List<ProLoginAnnouncementInfo> _InfoList = new List<ProLoginAnnouncementInfo>();
        [ProtoMember(1, Name = @"InfoList", DataFormat = DataFormat.Default)]
        public List<ProLoginAnnouncementInfo> InfoList { get { return _InfoList; } }

        /// <summary>
        /// Nested only in C#; its contract name has no prefix, so on the wire it is an ordinary
        /// embedded message under tag 0x0A of the outer reply.
        /// </summary>
        [Serializable, ProtoContract(Name = @"ProLoginAnnouncementInfo")]
        public class ProLoginAnnouncementInfo : IExtensible
        {
            public ProLoginAnnouncementInfo() { }

            private int _ID;
            /// <summary>
            /// ID, Tag, Title and Content are all required, so each announcement entry writes all
            /// four fields even when they are 0 or empty.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"ID", DataFormat = DataFormat.TwosComplement)]
            public int ID
            {
                get { return _ID; }
                set { _ID = value; }
            }

            private string _Tag;
            [ProtoMember(2, IsRequired = true, Name = @"Tag", DataFormat = DataFormat.Default)]
            public string Tag
            {
                get { return _Tag; }
                set { _Tag = value; }
            }

            private string _Title;
            [ProtoMember(3, IsRequired = true, Name = @"Title", DataFormat = DataFormat.Default)]
            public string Title
            {
                get { return _Title; }
                set { _Title = value; }
            }

            private string _Content;
            /// <summary>
            /// Content is a length-delimited string, so a long body grows the enclosing entry's
            /// length prefix, which is itself a varint: 200 bytes needs a two-byte prefix, 0xC8
            /// 0x01.
            /// </summary>
            [ProtoMember(4, IsRequired = true, Name = @"Content", DataFormat = DataFormat.Default)]
            public string Content
            {
                get { return _Content; }
                set { _Content = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"StrengthEnergySupplementReq")]
    public class StrengthEnergySupplementReq : IExtensible
    {
        public StrengthEnergySupplementReq() { }

        private bool _BuyEnergy;
        /// <summary>
        /// Two independent flags, both always written; nothing in the contract stops both being
        /// true or both false, so the handler decides what those combinations mean.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"BuyEnergy", DataFormat = DataFormat.Default)]
        public bool BuyEnergy
        {
            get { return _BuyEnergy; }
            set { _BuyEnergy = value; }
        }

        private bool _BuyStrength;
        [ProtoMember(2, IsRequired = true, Name = @"BuyStrength", DataFormat = DataFormat.Default)]
        public bool BuyStrength
        {
            get { return _BuyStrength; }
            set { _BuyStrength = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"StrengthEnergySupplementAck")]
    public class StrengthEnergySupplementAck : IExtensible
    {
        public StrengthEnergySupplementAck() { }

        private int _Result;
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

    [Serializable, ProtoContract(Name = @"SellLowStarCardOrEquipOnceReq")]
    public class SellLowStarCardOrEquipOnceReq : IExtensible
    {
        public SellLowStarCardOrEquipOnceReq() { }

        private bool _Card;
        /// <summary>
        /// Like the supplement request, Card and Equip are independent required bools, so a request
        /// can set either, both or neither.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Card", DataFormat = DataFormat.Default)]
        public bool Card
        {
            get { return _Card; }
            set { _Card = value; }
        }

        private bool _Equip;
        [ProtoMember(2, IsRequired = true, Name = @"Equip", DataFormat = DataFormat.Default)]
        public bool Equip
        {
            get { return _Equip; }
            set { _Equip = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"SellLowStarCardOrEquipOnceAck")]
    public class SellLowStarCardOrEquipOnceAck : IExtensible
    {
        public SellLowStarCardOrEquipOnceAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        /// <summary>
        /// Starts empty and is appended to during deserialization, so with zero sold items the
        /// receiver still gets an empty list beside the Result code.
        /// </summary>
        [ProtoMember(2, Name = @"ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet { get { return _ItemGet; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
