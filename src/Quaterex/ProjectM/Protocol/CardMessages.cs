/*
 * Declares protobuf-net contracts that carry card instance ids, card and fragment records, level
 * and Exp values, and battle team placements, mostly as classes named in Req/Ack pairs plus
 * several Ntf classes. Cards are addressed by ulong instance ids sent as 64-bit varints, either
 * singly at a required tag or as unpacked repeated fields. Those repeated fields read into
 * readonly lists created with each object. Every class carries an IExtension store for fields it
 * does not declare, and several classes share an identical tag layout, so their bytes parse
 * interchangeably.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Empty request; an instance encodes to zero bytes unless extension data was kept.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardsListReq")]
    public class CardsListReq : IExtensible
    {
        public CardsListReq() { }
        /// <summary>
        /// Null until a read meets an undeclared field; the explicit GetExtensionObject below
        /// creates it only when protobuf-net passes createIfMissing true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardsListAck")]
    public class CardsListAck : IExtensible
    {
        public CardsListAck() { }

        /// <summary>
        /// One ProCardInfo per length-delimited tag 1 entry, appended in wire order; an empty list
        /// writes nothing.
        /// </summary>
        private readonly List<ProCardInfo> _Cards = new List<ProCardInfo>();
        [ProtoMember(1, Name = @"Cards", DataFormat = DataFormat.Default)]
        public List<ProCardInfo> Cards { get { return _Cards; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Both CardDetailInfoReq and CardDetailInfoAck declare no fields, so each carries only
    /// extension data, if any.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardDetailInfoReq")]
    public class CardDetailInfoReq : IExtensible
    {
        public CardDetailInfoReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardDetailInfoAck")]
    public class CardDetailInfoAck : IExtensible
    {
        public CardDetailInfoAck() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same single-field layout as CardsListAck, a repeated ProCardInfo at tag 1, so the same bytes
    /// parse as either.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardGetNtf")]
    public class CardGetNtf : IExtensible
    {
        public CardGetNtf() { }

        /// <summary>
        /// Get-only list at tag 1; merging a second CardGetNtf payload into one instance appends
        /// its cards to those already held.
        /// </summary>
        private readonly List<ProCardInfo> _Cards = new List<ProCardInfo>();
        [ProtoMember(1, Name = @"Cards", DataFormat = DataFormat.Default)]
        public List<ProCardInfo> Cards { get { return _Cards; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardRemoveNtf")]
    public class CardRemoveNtf : IExtensible
    {
        public CardRemoveNtf() { }

        /// <summary>
        /// Unpacked repeated ulong: each id gets its own key, so ids 1 and 300 encode as 0x08 0x01
        /// then 0x08 0xAC 0x02.
        /// </summary>
        private readonly List<ulong> _CardInstanceId = new List<ulong>();
        [ProtoMember(1, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> CardInstanceId { get { return _CardInstanceId; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Level here is a signed int, while CardEnhanceAck and CardRebornAck use uint, so copying a
    /// level between them needs a cast.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardExpNtf")]
    public class CardExpNtf : IExtensible
    {
        public CardExpNtf() { }

        private ulong _CardInstanceId;
        /// <summary>
        /// A ulong varint: ids below 128 take one byte after the key, while the full 64-bit range
        /// needs up to ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong CardInstanceId
        {
            get { return _CardInstanceId; }
            set { _CardInstanceId = value; }
        }

        /// <summary>
        /// Signed 32-bit level; a negative value would take ten bytes on the wire.
        /// </summary>
        private int _Level;
        [ProtoMember(2, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        /// <summary>
        /// Exp sits at tag 3 here but at tag 4 in CardEnhanceAck and CardRebornAck, where Result
        /// takes tag 1.
        /// </summary>
        private int _Exp;
        [ProtoMember(3, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.TwosComplement)]
        public int Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Empty request, like CardsListReq.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardFragmentsInfoReq")]
    public class CardFragmentsInfoReq : IExtensible
    {
        public CardFragmentsInfoReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardFragmentsInfoAck")]
    public class CardFragmentsInfoAck : IExtensible
    {
        public CardFragmentsInfoAck() { }

        /// <summary>
        /// Holds any number of fragments at tag 1, unlike CardFragmentUpdateNtf, which carries a
        /// single required fragment.
        /// </summary>
        private readonly List<ProCardFragmentInfo> _Fragment = new List<ProCardFragmentInfo>();
        [ProtoMember(1, Name = @"Fragment", DataFormat = DataFormat.Default)]
        public List<ProCardFragmentInfo> Fragment { get { return _Fragment; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A single required fragment record at tag 1, written length-delimited.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardFragmentUpdateNtf")]
    public class CardFragmentUpdateNtf : IExtensible
    {
        public CardFragmentUpdateNtf() { }

        /// <summary>
        /// Not created by the constructor, so it stays null until it is set or read from a payload.
        /// </summary>
        private ProCardFragmentInfo _Fragment;
        [ProtoMember(1, IsRequired = true, Name = @"Fragment", DataFormat = DataFormat.Default)]
        public ProCardFragmentInfo Fragment
        {
            get { return _Fragment; }
            set { _Fragment = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Names the fragment by a signed int card id, not by the ulong instance id that most card
    /// requests here use.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardFragmentCombineReq")]
    public class CardFragmentCombineReq : IExtensible
    {
        public CardFragmentCombineReq() { }

        private int _FragmentCardId;
        [ProtoMember(1, IsRequired = true, Name = @"FragmentCardId", DataFormat = DataFormat.TwosComplement)]
        public int FragmentCardId
        {
            get { return _FragmentCardId; }
            set { _FragmentCardId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Declares no fields, so it encodes to zero bytes unless extension data was kept.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardFragmentCombineAck")]
    public class CardFragmentCombineAck : IExtensible
    {
        public CardFragmentCombineAck() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardSellReq")]
    public class CardSellReq : IExtensible
    {
        public CardSellReq() { }

        /// <summary>
        /// The same unpacked ulong list at tag 1 as in CardRemoveNtf and CardSacrificeReq;
        /// duplicate ids are sent as given, since the list does no checking.
        /// </summary>
        private readonly List<ulong> _CardInstanceId = new List<ulong>();
        [ProtoMember(1, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> CardInstanceId { get { return _CardInstanceId; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds only an item list and declares no Result field.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardSellAck")]
    public class CardSellAck : IExtensible
    {
        public CardSellAck() { }

        /// <summary>
        /// Get-only; reading adds each tag 1 item to the list created with the object, so the list
        /// is empty rather than null when no items arrive.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        [ProtoMember(1, Name = @"ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet { get { return _ItemGet; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// CardSetLockReq and CardSetLockAck share one layout, InstanceId at tag 1 and IsLock at tag 2,
    /// so the same bytes parse as either.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardSetLockReq")]
    public class CardSetLockReq : IExtensible
    {
        public CardSetLockReq() { }

        /// <summary>
        /// A single card id as a required ulong varint at tag 1, unlike the list form in
        /// CardSellReq.
        /// </summary>
        private ulong _InstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }

        /// <summary>
        /// Required bool, so false is still sent as tag 2 with value 0.
        /// </summary>
        private bool _IsLock;
        [ProtoMember(2, IsRequired = true, Name = @"IsLock", DataFormat = DataFormat.Default)]
        public bool IsLock
        {
            get { return _IsLock; }
            set { _IsLock = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardSetLockAck")]
    public class CardSetLockAck : IExtensible
    {
        public CardSetLockAck() { }

        private ulong _InstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }

        private bool _IsLock;
        [ProtoMember(2, IsRequired = true, Name = @"IsLock", DataFormat = DataFormat.Default)]
        public bool IsLock
        {
            get { return _IsLock; }
            set { _IsLock = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardEnhanceReq")]
    public class CardEnhanceReq : IExtensible
    {
        public CardEnhanceReq() { }

        /// <summary>
        /// The card id at tag 1 and a required bool at tag 2; both fields are written in every
        /// request.
        /// </summary>
        private ulong _CardInstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong CardInstanceId
        {
            get { return _CardInstanceId; }
            set { _CardInstanceId = value; }
        }

        /// <summary>
        /// Required bool, so false still goes out at tag 2 as key 0x10 then 0x00.
        /// </summary>
        private bool _IsContinuous;
        [ProtoMember(2, IsRequired = true, Name = @"IsContinuous", DataFormat = DataFormat.Default)]
        public bool IsContinuous
        {
            get { return _IsContinuous; }
            set { _IsContinuous = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result at tag 1, then the card id, an unsigned Level, a signed Exp and LegacyPoint at tags 2
    /// to 5.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardEnhanceAck")]
    public class CardEnhanceAck : IExtensible
    {
        public CardEnhanceAck() { }

        /// <summary>
        /// Result sits at tag 1 in every ack in this file that declares one.
        /// </summary>
        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// In CardEnhanceAck, CardEvolutionAck, CardOverFlyAck and CardRebornAck, the card id sits
        /// at tag 2, one tag later than in their requests, because Result takes tag 1.
        /// </summary>
        private ulong _CardInstanceId;
        [ProtoMember(2, IsRequired = true, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong CardInstanceId
        {
            get { return _CardInstanceId; }
            set { _CardInstanceId = value; }
        }

        /// <summary>
        /// Unsigned 32-bit varint; CardRebornAck keeps Level at the same tag 3 with the same type.
        /// </summary>
        private uint _Level;
        [ProtoMember(3, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        /// <summary>
        /// A signed Exp at tag 4 next to an unsigned Level at tag 3; keep the mixed signedness when
        /// converting either value.
        /// </summary>
        private int _Exp;
        [ProtoMember(4, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.TwosComplement)]
        public int Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }

        /// <summary>
        /// Signed 32-bit and required, so zero is still sent at tag 5.
        /// </summary>
        private int _LegacyPoint;
        [ProtoMember(5, IsRequired = true, Name = @"LegacyPoint", DataFormat = DataFormat.TwosComplement)]
        public int LegacyPoint
        {
            get { return _LegacyPoint; }
            set { _LegacyPoint = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Only the card id, at tag 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardEvolutionReq")]
    public class CardEvolutionReq : IExtensible
    {
        public CardEvolutionReq() { }

        private ulong _CardInstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong CardInstanceId
        {
            get { return _CardInstanceId; }
            set { _CardInstanceId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result, the card id and an unsigned EvolutionLevel at tags 1 to 3, the same layout as
    /// CardOverFlyAck with its OverFlyLevel.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardEvolutionAck")]
    public class CardEvolutionAck : IExtensible
    {
        public CardEvolutionAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private ulong _CardInstanceId;
        [ProtoMember(2, IsRequired = true, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong CardInstanceId
        {
            get { return _CardInstanceId; }
            set { _CardInstanceId = value; }
        }

        /// <summary>
        /// Sent at tag 3 here but at tag 5 in CardRebornAck, so code that maps one ack onto the
        /// other must go by field, not by tag.
        /// </summary>
        private uint _EvolutionLevel;
        [ProtoMember(3, IsRequired = true, Name = @"EvolutionLevel", DataFormat = DataFormat.TwosComplement)]
        public uint EvolutionLevel
        {
            get { return _EvolutionLevel; }
            set { _EvolutionLevel = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardOverFlyReq")]
    public class CardOverFlyReq : IExtensible
    {
        public CardOverFlyReq() { }

        /// <summary>
        /// Required ulong at tag 1; a zero id is still written, as 0x08 0x00.
        /// </summary>
        private ulong _CardInstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong CardInstanceId
        {
            get { return _CardInstanceId; }
            set { _CardInstanceId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Shares CardEvolutionAck's layout, so only the class chosen for reading decides whether tag 3
    /// is read as EvolutionLevel or OverFlyLevel.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardOverFlyAck")]
    public class CardOverFlyAck : IExtensible
    {
        public CardOverFlyAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private ulong _CardInstanceId;
        [ProtoMember(2, IsRequired = true, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong CardInstanceId
        {
            get { return _CardInstanceId; }
            set { _CardInstanceId = value; }
        }

        /// <summary>
        /// Tag 3 here and tag 6 in CardRebornAck; both are unsigned.
        /// </summary>
        private uint _OverFlyLevel;
        [ProtoMember(3, IsRequired = true, Name = @"OverFlyLevel", DataFormat = DataFormat.TwosComplement)]
        public uint OverFlyLevel
        {
            get { return _OverFlyLevel; }
            set { _OverFlyLevel = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Takes a list of card ids like CardSellReq, with the same tag and wire form.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardSacrificeReq")]
    public class CardSacrificeReq : IExtensible
    {
        public CardSacrificeReq() { }

        /// <summary>
        /// Unpacked repeated ulong, written in list order; an empty list sends no tag 1 at all.
        /// </summary>
        private readonly List<ulong> _CardInstanceId = new List<ulong>();
        [ProtoMember(1, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> CardInstanceId { get { return _CardInstanceId; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardSacrificeAck")]
    public class CardSacrificeAck : IExtensible
    {
        public CardSacrificeAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// Items sit at tag 2 here, after Result, whereas CardSellAck, which has no Result, keeps
        /// its items at tag 1.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        [ProtoMember(2, Name = @"ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet { get { return _ItemGet; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardRebornReq")]
    public class CardRebornReq : IExtensible
    {
        public CardRebornReq() { }

        /// <summary>
        /// Same id-only layout as CardEvolutionReq and CardOverFlyReq, so the three requests differ
        /// on the wire only in which class reads them.
        /// </summary>
        private ulong _CardInstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong CardInstanceId
        {
            get { return _CardInstanceId; }
            set { _CardInstanceId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries Result, the card id, Level, Exp, EvolutionLevel and OverFlyLevel at tags 1 to 6,
    /// plus an item list at tag 7; Level and Exp share tags 3 and 4 with CardEnhanceAck.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardRebornAck")]
    public class CardRebornAck : IExtensible
    {
        public CardRebornAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private ulong _CardInstanceId;
        [ProtoMember(2, IsRequired = true, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong CardInstanceId
        {
            get { return _CardInstanceId; }
            set { _CardInstanceId = value; }
        }

        /// <summary>
        /// Unsigned Level at tag 3, the same slot and type as in CardEnhanceAck.
        /// </summary>
        private uint _Level;
        [ProtoMember(3, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        /// <summary>
        /// Signed Exp at tag 4, again matching CardEnhanceAck.
        /// </summary>
        private int _Exp;
        [ProtoMember(4, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.TwosComplement)]
        public int Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }

        /// <summary>
        /// Tag 5 holds EvolutionLevel here, while tag 5 in CardEnhanceAck holds LegacyPoint, so
        /// reading one ack's bytes with the other contract mixes the two values up.
        /// </summary>
        private uint _EvolutionLevel;
        [ProtoMember(5, IsRequired = true, Name = @"EvolutionLevel", DataFormat = DataFormat.TwosComplement)]
        public uint EvolutionLevel
        {
            get { return _EvolutionLevel; }
            set { _EvolutionLevel = value; }
        }

        private uint _OverFlyLevel;
        [ProtoMember(6, IsRequired = true, Name = @"OverFlyLevel", DataFormat = DataFormat.TwosComplement)]
        public uint OverFlyLevel
        {
            get { return _OverFlyLevel; }
            set { _OverFlyLevel = value; }
        }

        /// <summary>
        /// Get-only list at the last tag, 7; it reads as empty, never null, when no items are sent.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemGet = new List<ProDropItemInfo>();
        [ProtoMember(7, Name = @"ItemGet", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemGet { get { return _ItemGet; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Empty request; CardBattleTeamInfoAck carries a list of ProBattleSlotInfo entries.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardBattleTeamInfoReq")]
    public class CardBattleTeamInfoReq : IExtensible
    {
        public CardBattleTeamInfoReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds slot records rather than bare card ids, unlike the separate lists of CardEmbattleReq.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardBattleTeamInfoAck")]
    public class CardBattleTeamInfoAck : IExtensible
    {
        public CardBattleTeamInfoAck() { }

        /// <summary>
        /// Each ProBattleSlotInfo is a length-delimited tag 1 entry, kept in list order.
        /// </summary>
        private readonly List<ProBattleSlotInfo> _Cards = new List<ProBattleSlotInfo>();
        [ProtoMember(1, Name = @"Cards", DataFormat = DataFormat.Default)]
        public List<ProBattleSlotInfo> Cards { get { return _Cards; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Sends three independent repeated fields; nothing here keeps their lengths equal or ties
    /// element i of one list to element i of another.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardEmbattleReq")]
    public class CardEmbattleReq : IExtensible
    {
        public CardEmbattleReq() { }

        /// <summary>
        /// Card ids as unpacked ulongs at tag 1, in the order they are added.
        /// </summary>
        private readonly List<ulong> _CardInstanceId = new List<ulong>();
        [ProtoMember(1, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> CardInstanceId { get { return _CardInstanceId; } }

        private readonly List<uint> _BattleTeamIndex = new List<uint>();
        /// <summary>
        /// Unpacked uint varints, each written with key 0x10, so indices 0 and 1 encode as 0x10
        /// 0x00 0x10 0x01.
        /// </summary>
        [ProtoMember(2, Name = @"BattleTeamIndex", DataFormat = DataFormat.TwosComplement)]
        public List<uint> BattleTeamIndex { get { return _BattleTeamIndex; } }

        /// <summary>
        /// Each ProVector2D is its own length-delimited tag 3 entry, in list order.
        /// </summary>
        private readonly List<ProVector2D> _CardGrid = new List<ProVector2D>();
        [ProtoMember(3, Name = @"CardGrid", DataFormat = DataFormat.Default)]
        public List<ProVector2D> CardGrid { get { return _CardGrid; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardEmbattleAck")]
    public class CardEmbattleAck : IExtensible
    {
        public CardEmbattleAck() { }

        /// <summary>
        /// The only field of this ack, a signed Result at tag 1.
        /// </summary>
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
    /// Declares no fields, so every instance encodes the same as the other empty requests.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BattleTeamSwitchReq")]
    public class BattleTeamSwitchReq : IExtensible
    {
        public BattleTeamSwitchReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same three-field layout as BattleTeamChangeAccompanyCardReq: a uint Index at tag 1 and two
    /// card ids at tags 2 and 3.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BattleTeamChangeCardReq")]
    public class BattleTeamChangeCardReq : IExtensible
    {
        public BattleTeamChangeCardReq() { }

        /// <summary>
        /// Unsigned, so a negative index cannot be expressed; values below 128 take one byte after
        /// the key.
        /// </summary>
        private uint _Index;
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public uint Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// The leave and enter ids are both required, so each is sent even when zero.
        /// </summary>
        private ulong _LeaveCardInstanceId;
        [ProtoMember(2, IsRequired = true, Name = @"LeaveCardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaveCardInstanceId
        {
            get { return _LeaveCardInstanceId; }
            set { _LeaveCardInstanceId = value; }
        }

        private ulong _EnterCardInstanceId;
        [ProtoMember(3, IsRequired = true, Name = @"EnterCardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong EnterCardInstanceId
        {
            get { return _EnterCardInstanceId; }
            set { _EnterCardInstanceId = value; }
        }
        /// <summary>
        /// Keeps fields that this contract does not declare, so they are written back on a later
        /// serialize.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Only a Result at tag 1, the same layout as CardEmbattleAck and
    /// BattleTeamChangeAccompanyCardAck, so these bytes parse as any of the three.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BattleTeamChangeAck")]
    public class BattleTeamChangeAck : IExtensible
    {
        public BattleTeamChangeAck() { }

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
    /// Its fields match BattleTeamChangeCardReq tag for tag and type for type; only the class
    /// differs.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BattleTeamChangeAccompanyCardReq")]
    public class BattleTeamChangeAccompanyCardReq : IExtensible
    {
        public BattleTeamChangeAccompanyCardReq() { }

        /// <summary>
        /// Same uint index at tag 1 as in BattleTeamChangeCardReq.
        /// </summary>
        private uint _Index;
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public uint Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        private ulong _LeaveCardInstanceId;
        [ProtoMember(2, IsRequired = true, Name = @"LeaveCardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaveCardInstanceId
        {
            get { return _LeaveCardInstanceId; }
            set { _LeaveCardInstanceId = value; }
        }

        /// <summary>
        /// Required like the leave id, so both ids are written every time, zero included.
        /// </summary>
        private ulong _EnterCardInstanceId;
        [ProtoMember(3, IsRequired = true, Name = @"EnterCardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong EnterCardInstanceId
        {
            get { return _EnterCardInstanceId; }
            set { _EnterCardInstanceId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A lone required Result, written even when zero as key 0x08 then 0x00.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BattleTeamChangeAccompanyCardAck")]
    public class BattleTeamChangeAccompanyCardAck : IExtensible
    {
        public BattleTeamChangeAccompanyCardAck() { }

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
}
