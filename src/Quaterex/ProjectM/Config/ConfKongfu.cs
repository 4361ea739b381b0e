/*
 * Holds one row of the kongfu table as a record that protobuf-net reads and writes through
 * tag-numbered members. Each property only gets or sets its backing field, with no checks, so any
 * value in the data, including negative numbers, is stored unchanged. Every member is marked
 * required, which makes the serializer write it even when it holds its default value, such as 0 or
 * false. The members ending in TemplateId are plain ints; nothing in this class checks them
 * against another table. Input under tags that match no member is kept in the extension object, so
 * loading a row and saving it again keeps that data.
 */
namespace Quaterex.ProjectM.Config
{
    #region Enums
    #endregion

    #region Beans
    // 功法
    [global::System.SerializableAttribute()]
    [global::ProtoBuf.ProtoContractAttribute(Name = "ConfKongfu")]
    public class ConfKongfu : global::ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        /// <summary>
        /// Tag 1 uses TwosComplement, a plain varint. A key of 300 takes two bytes, while a
        /// negative key takes ten, because the varint carries the sign-extended 64-bit value.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = "PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value;  }
        }
        private int _ID;
        /// <summary>
        /// ID is stored separately from PrimaryKey, and nothing here ties the two together, so a
        /// row may hold different values in them.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = "ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value;  }
        }
        private string _Name;
        /// <summary>
        /// Strings use DataFormat.Default and are written length-prefixed as UTF-8. The key byte
        /// for tag 3 is (3 &lt;&lt; 3) | 2 = 26.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name = "Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value;  }
        }
        private string _BriefDesc;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = true, Name = "BriefDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string BriefDesc
        {
            get { return _BriefDesc; }
            set { _BriefDesc = value;  }
        }
        private string _DetailDesc;
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = true, Name = "DetailDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string DetailDesc
        {
            get { return _DetailDesc; }
            set { _DetailDesc = value;  }
        }
        private KongfuSubType _SubType;
        /// <summary>
        /// SubType is written as a varint of the enum's numeric value. If KongfuSubType members are
        /// renumbered, existing data decodes to different members.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = true, Name = "SubType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public KongfuSubType SubType
        {
            get { return _SubType; }
            set { _SubType = value;  }
        }
        private int _Star;
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = true, Name = "Star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Star
        {
            get { return _Star; }
            set { _Star = value;  }
        }
        private int _SubStar;
        [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = true, Name = "SubStar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int SubStar
        {
            get { return _SubStar; }
            set { _SubStar = value;  }
        }
        private int _Price;
        [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = true, Name = "Price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Price
        {
            get { return _Price; }
            set { _Price = value;  }
        }
        private uint _CombineCount;
        /// <summary>
        /// CombineCount is unsigned, so TwosComplement writes its plain varint. Values up to
        /// 4294967295 fit in at most five bytes, and none pays the ten-byte cost of a negative int.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = true, Name = "CombineCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint CombineCount
        {
            get { return _CombineCount; }
            set { _CombineCount = value;  }
        }
        private int _EnhanceExp;
        [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = true, Name = "EnhanceExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int EnhanceExp
        {
            get { return _EnhanceExp; }
            set { _EnhanceExp = value;  }
        }
        private int _EnhanceLevelMax;
        [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = true, Name = "EnhanceLevelMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int EnhanceLevelMax
        {
            get { return _EnhanceLevelMax; }
            set { _EnhanceLevelMax = value;  }
        }
        private int _EnhanceTemplateId;
        [global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = true, Name = "EnhanceTemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int EnhanceTemplateId
        {
            get { return _EnhanceTemplateId; }
            set { _EnhanceTemplateId = value;  }
        }
        private int _ReformLevelMax;
        [global::ProtoBuf.ProtoMemberAttribute(14, IsRequired = true, Name = "ReformLevelMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ReformLevelMax
        {
            get { return _ReformLevelMax; }
            set { _ReformLevelMax = value;  }
        }
        private int _ReformPropertiesGrowHP;
        /// <summary>
        /// From tag 16 on, each field key takes two bytes instead of one, because 16 &lt;&lt; 3 =
        /// 128 no longer fits in seven bits.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(15, IsRequired = true, Name = "ReformPropertiesGrowHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ReformPropertiesGrowHP
        {
            get { return _ReformPropertiesGrowHP; }
            set { _ReformPropertiesGrowHP = value;  }
        }
        private int _ReformPropertiesGrowAttack;
        [global::ProtoBuf.ProtoMemberAttribute(16, IsRequired = true, Name = "ReformPropertiesGrowAttack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ReformPropertiesGrowAttack
        {
            get { return _ReformPropertiesGrowAttack; }
            set { _ReformPropertiesGrowAttack = value;  }
        }
        private int _ReformPropertiesGrowDefence;
        [global::ProtoBuf.ProtoMemberAttribute(17, IsRequired = true, Name = "ReformPropertiesGrowDefence", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ReformPropertiesGrowDefence
        {
            get { return _ReformPropertiesGrowDefence; }
            set { _ReformPropertiesGrowDefence = value;  }
        }
        private int _ReformTemplateId;
        [global::ProtoBuf.ProtoMemberAttribute(18, IsRequired = true, Name = "ReformTemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ReformTemplateId
        {
            get { return _ReformTemplateId; }
            set { _ReformTemplateId = value;  }
        }
        private string _IconRes;
        [global::ProtoBuf.ProtoMemberAttribute(19, IsRequired = true, Name = "IconRes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string IconRes
        {
            get { return _IconRes; }
            set { _IconRes = value;  }
        }
        private bool _IsFragmentKeepExsit;
        /// <summary>
        /// A bool is written after its key as a one-byte varint, 0 or 1. Because it is required, a
        /// false value is still written.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(20, IsRequired = true, Name = "IsFragmentKeepExsit", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsFragmentKeepExsit
        {
            get { return _IsFragmentKeepExsit; }
            set { _IsFragmentKeepExsit = value;  }
        }
        private int _GuildPrayPoint;
        /// <summary>
        /// The tags jump from 20 to 24. No member claims 21 to 23, so values that arrive under
        /// those tags go to the extension object rather than to a property.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(24, IsRequired = true, Name = "GuildPrayPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int GuildPrayPoint
        {
            get { return _GuildPrayPoint; }
            set { _GuildPrayPoint = value;  }
        }
        private int _BookSort;
        [global::ProtoBuf.ProtoMemberAttribute(25, IsRequired = true, Name = "BookSort", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BookSort
        {
            get { return _BookSort; }
            set { _BookSort = value;  }
        }
        /// <summary>
        /// Stays null until something asks for it with createIfMissing set. It holds fields whose
        /// tags match no member here.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This is an explicit interface implementation, so it can be reached only through
        /// IExtensible. Extensible.GetExtensionObject creates the store only when createIfMissing
        /// is true, and keeps it in extensionObject through the ref.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    #endregion
}
