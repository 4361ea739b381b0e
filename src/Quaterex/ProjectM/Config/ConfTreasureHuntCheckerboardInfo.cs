/*
 * Defines a protobuf-net message with eleven required fields, tagged 1 to 11 in declaration order:
 * integer keys, a CheckerboardType enum, text, an ItemType enum with an item id and unsigned
 * count, a sort value, a flag and an icon path. Every field is serialized even at its default
 * value, because each carries IsRequired. Integers and enums travel as varints, strings as
 * length-prefixed UTF-8, and the bool as a 0 or 1 varint. An extension store keeps any tags beyond
 * these eleven so they round-trip.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name = @"ConfTreasureHuntCheckerboardInfo")]
    public class ConfTreasureHuntCheckerboardInfo
        : IExtensible
    {
        private int _PrimaryKey;

        [ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _ID;

        [ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private CheckerboardType _EventType;

        /// <summary>
        /// The enum is encoded as the varint of its underlying value, so changing CheckerboardType
        /// numbering changes how stored records decode.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"EventType", DataFormat = DataFormat.TwosComplement)]
        public CheckerboardType EventType
        {
            get { return _EventType; }
            set { _EventType = value; }
        }

        private string _Name;

        /// <summary>
        /// Name and Desc, tags 4 and 5, are plain length-prefixed strings. Nothing here checks them
        /// for emptiness or length.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Desc;

        [ProtoMember(5, IsRequired = true, Name = @"Desc", DataFormat = DataFormat.Default)]
        public string Desc
        {
            get { return _Desc; }
            set { _Desc = value; }
        }

        private ItemType _ItemType;

        /// <summary>
        /// ItemType, tag 6, is the varint of the enum's underlying value, the same scheme EventType
        /// uses.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"ItemType", DataFormat = DataFormat.TwosComplement)]
        public ItemType ItemType
        {
            get { return _ItemType; }
            set { _ItemType = value; }
        }

        private int _ItemId;

        [ProtoMember(7, IsRequired = true, Name = @"ItemId", DataFormat = DataFormat.TwosComplement)]
        public int ItemId
        {
            get { return _ItemId; }
            set { _ItemId = value; }
        }

        private uint _ItemNum;

        /// <summary>
        /// For a uint, TwosComplement is a plain unsigned varint, so the full range up to
        /// 4294967295 fits. A count of 300, for example, takes two bytes.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"ItemNum", DataFormat = DataFormat.TwosComplement)]
        public uint ItemNum
        {
            get { return _ItemNum; }
            set { _ItemNum = value; }
        }

        private int _SortId;

        /// <summary>
        /// SortId only stores an ordering value. Nothing in this class sorts by it.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"SortId", DataFormat = DataFormat.TwosComplement)]
        public int SortId
        {
            get { return _SortId; }
            set { _SortId = value; }
        }

        private bool _IsRare;

        /// <summary>
        /// As a required bool, IsRare is written even when false, as a single varint byte 0 or 1.
        /// </summary>
        [ProtoMember(10, IsRequired = true, Name = @"IsRare", DataFormat = DataFormat.Default)]
        public bool IsRare
        {
            get { return _IsRare; }
            set { _IsRare = value; }
        }

        private string _IconPath;

        /// <summary>
        /// IconPath, tag 11, is stored as raw text. Nothing here resolves or validates the path.
        /// </summary>
        [ProtoMember(11, IsRequired = true, Name = @"IconPath", DataFormat = DataFormat.Default)]
        public string IconPath
        {
            get { return _IconPath; }
            set { _IconPath = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
