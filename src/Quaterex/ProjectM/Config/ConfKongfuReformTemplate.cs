/*
 * Lists the cost ids for one reform template ID as plain ints. The list keeps the order of the
 * stored data, because the serializer appends items as it reads them. Nothing here resolves the
 * ids to rows. The list is created with the object and never replaced, so an instance that is read
 * twice holds both sets of ids.
 */
namespace Quaterex.ProjectM.Config
{
    #region Enums
    #endregion

    #region Beans
    // 功法洗炼模板表
    [global::System.SerializableAttribute()]
    [global::ProtoBuf.ProtoContractAttribute(Name = "ConfKongfuReformTemplate")]
    public class ConfKongfuReformTemplate : global::ProtoBuf.IExtensible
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
        private readonly global::System.Collections.Generic.List<int> _ReformCostIdList = new global::System.Collections.Generic.List<int>();
        /// <summary>
        /// This is a repeated int field with TwosComplement and no packing. Each id gets its own
        /// key, and a negative id takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, Name = "ReformCostIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> ReformCostIdList
        {
            get { return _ReformCostIdList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    #endregion
}
