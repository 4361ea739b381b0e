/*
 * Holds one protobuf row describing an equipment item: key and ID, three text fields, an
 * EquipSubType, star and sub-star, initial attack and HP, the ids of a growth template and a
 * reform template, a price, an unsigned combine count, an icon resource name, and a sort value.
 * Every member is a required scalar, so each is written even at its default value. protobuf-net
 * fills each member through its setter after calling the empty constructor. The class performs no
 * calculation on any of these values.
 */
namespace Quaterex.ProjectM.Config
{
    using System;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfEquip")]
    public class ConfEquip : ProtoBuf.IExtensible
    {
        public ConfEquip() { }
        
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ID;
        [ProtoMember(2, IsRequired = true, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// Name, BriefDesc and DetailDesc have no initializer, so each stays null when its tag is
        /// absent.
        /// </summary>
        private string _Name;
        [ProtoMember(3, IsRequired = true, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _BriefDesc;
        [ProtoMember(4, IsRequired = true, Name=@"BriefDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string BriefDesc
        {
            get { return _BriefDesc; }
            set { _BriefDesc = value; }
        }
        private string _DetailDesc;
        [ProtoMember(5, IsRequired = true, Name=@"DetailDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string DetailDesc
        {
            get { return _DetailDesc; }
            set { _DetailDesc = value; }
        }
        /// <summary>
        /// The enum is written as its integer value in varint form. Changing the numeric values of
        /// EquipSubType members would change how stored rows are read.
        /// </summary>
        private EquipSubType _SubType;
        [ProtoMember(6, IsRequired = true, Name=@"SubType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public EquipSubType SubType
        {
            get { return _SubType; }
            set { _SubType = value; }
        }
        private int _Star;
        [ProtoMember(7, IsRequired = true, Name=@"Star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Star
        {
            get { return _Star; }
            set { _Star = value; }
        }
        private int _SubStar;
        [ProtoMember(8, IsRequired = true, Name=@"SubStar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SubStar
        {
            get { return _SubStar; }
            set { _SubStar = value; }
        }
        /// <summary>
        /// Tag 9 is not used between SubStar and InitPropertiesAttack. protobuf matches members by
        /// tag number, so the gap needs no placeholder, and the tags should not be renumbered to
        /// close it.
        /// </summary>
        private int _InitPropertiesAttack;
        [ProtoMember(10, IsRequired = true, Name=@"InitPropertiesAttack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int InitPropertiesAttack
        {
            get { return _InitPropertiesAttack; }
            set { _InitPropertiesAttack = value; }
        }
        private int _InitPropertiesHP;
        [ProtoMember(11, IsRequired = true, Name=@"InitPropertiesHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int InitPropertiesHP
        {
            get { return _InitPropertiesHP; }
            set { _InitPropertiesHP = value; }
        }
        private int _PropertiesGrowsTemplateId;
        [ProtoMember(12, IsRequired = true, Name=@"PropertiesGrowsTemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesGrowsTemplateId
        {
            get { return _PropertiesGrowsTemplateId; }
            set { _PropertiesGrowsTemplateId = value; }
        }
        private int _ReformTemplateId;
        [ProtoMember(13, IsRequired = true, Name=@"ReformTemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ReformTemplateId
        {
            get { return _ReformTemplateId; }
            set { _ReformTemplateId = value; }
        }
        private int _Price;
        [ProtoMember(14, IsRequired = true, Name=@"Price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        /// <summary>
        /// CombineCount is unsigned, and tag 15 is skipped before it. A uint varint cannot hold
        /// negative values, so the range is 0 to 4294967295.
        /// </summary>
        private uint _CombineCount;
        [ProtoMember(16, IsRequired = true, Name=@"CombineCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint CombineCount
        {
            get { return _CombineCount; }
            set { _CombineCount = value; }
        }
        /// <summary>
        /// IconRes is text kept exactly as given. Nothing here checks that it names an existing
        /// resource.
        /// </summary>
        private string _IconRes;
        [ProtoMember(17, IsRequired = true, Name=@"IconRes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string IconRes
        {
            get { return _IconRes; }
            set { _IconRes = value; }
        }
        /// <summary>
        /// BookSort has the highest tag, 18. A new member needs a tag number not already used
        /// above, so that existing data stays readable.
        /// </summary>
        private int _BookSort;
        [ProtoMember(18, IsRequired = true, Name=@"BookSort", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BookSort
        {
            get { return _BookSort; }
            set { _BookSort = value; }
        }
        /// <summary>
        /// Keeps any tags not declared here, so they survive a read and a rewrite.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
