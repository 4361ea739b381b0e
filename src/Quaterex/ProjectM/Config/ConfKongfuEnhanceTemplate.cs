/*
 * Holds one row of the kongfu enhance template: an ID plus three slots, each naming a property
 * through PropertiesId together with an initial value and a growth value. The slots are separate
 * numbered members rather than an array, so code that reads them has to handle slot 1, 2 and 3 one
 * by one. No formula that combines the initial and growth values appears in this class; it only
 * carries them. Each member is required and written even at its default.
 */
namespace Quaterex.ProjectM.Config
{
    #region Enums
    #endregion

    #region Beans
    // 功法强化模板表
    [global::System.SerializableAttribute()]
    [global::ProtoBuf.ProtoContractAttribute(Name = "ConfKongfuEnhanceTemplate")]
    public class ConfKongfuEnhanceTemplate : global::ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = "PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value;  }
        }
        private int _ID;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = "ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value;  }
        }
        private PropertiesId _PropertiesId1;
        /// <summary>
        /// Tags 3 to 5 are not used, so the first slot starts at tag 6. Any input under those tags
        /// goes to the extension object.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = true, Name = "PropertiesId1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public PropertiesId PropertiesId1
        {
            get { return _PropertiesId1; }
            set { _PropertiesId1 = value;  }
        }
        private int _PropertiesValueInit1;
        /// <summary>
        /// The initial and growth values of a slot are independent ints. The type allows negative
        /// values, and each negative value takes ten bytes when encoded.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = true, Name = "PropertiesValueInit1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesValueInit1
        {
            get { return _PropertiesValueInit1; }
            set { _PropertiesValueInit1 = value;  }
        }
        private int _PropertiesValueGrow1;
        [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = true, Name = "PropertiesValueGrow1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesValueGrow1
        {
            get { return _PropertiesValueGrow1; }
            set { _PropertiesValueGrow1 = value;  }
        }
        private PropertiesId _PropertiesId2;
        /// <summary>
        /// Slot 2 repeats slot 1's layout on tags 9 to 11, and slot 3 uses tags 12 to 14. A slot's
        /// tags are therefore its slot-1 tags plus 3 × (slot − 1). For example, PropertiesId3 is on
        /// tag 6 + 3 × 2 = 12.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = true, Name = "PropertiesId2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public PropertiesId PropertiesId2
        {
            get { return _PropertiesId2; }
            set { _PropertiesId2 = value;  }
        }
        private int _PropertiesValueInit2;
        [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = true, Name = "PropertiesValueInit2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesValueInit2
        {
            get { return _PropertiesValueInit2; }
            set { _PropertiesValueInit2 = value;  }
        }
        private int _PropertiesValueGrow2;
        [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = true, Name = "PropertiesValueGrow2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesValueGrow2
        {
            get { return _PropertiesValueGrow2; }
            set { _PropertiesValueGrow2 = value;  }
        }
        private PropertiesId _PropertiesId3;
        /// <summary>
        /// PropertiesId is written as the numeric value of the enum. If the enum is renumbered,
        /// stored rows decode to different properties.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = true, Name = "PropertiesId3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public PropertiesId PropertiesId3
        {
            get { return _PropertiesId3; }
            set { _PropertiesId3 = value;  }
        }
        private int _PropertiesValueInit3;
        [global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = true, Name = "PropertiesValueInit3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesValueInit3
        {
            get { return _PropertiesValueInit3; }
            set { _PropertiesValueInit3 = value;  }
        }
        private int _PropertiesValueGrow3;
        [global::ProtoBuf.ProtoMemberAttribute(14, IsRequired = true, Name = "PropertiesValueGrow3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesValueGrow3
        {
            get { return _PropertiesValueGrow3; }
            set { _PropertiesValueGrow3 = value;  }
        }
        /// <summary>
        /// Holds any fields from the input whose tags match none of the ten members above.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    #endregion
}
