/*
 * Describes one reform cost row: an ID, two lists of cost entries and an amount of GameMoney. Both
 * lists are readonly, have only a getter and are created with the object, so they are never null.
 * Deserialization appends to them, so reading into a reused instance keeps any entries it already
 * held. Tag 3 is not used and ends up in the extension object if present.
 */
namespace Quaterex.ProjectM.Config
{
    #region Enums
    #endregion

    #region Beans
    // 功法洗炼需求表
    [global::System.SerializableAttribute()]
    [global::ProtoBuf.ProtoContractAttribute(Name = "ConfKongfuReformCost")]
    public class ConfKongfuReformCost : global::ProtoBuf.IExtensible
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
        private readonly global::System.Collections.Generic.List<KongfuReformCostItemList> _ItemList = new global::System.Collections.Generic.List<KongfuReformCostItemList>();
        /// <summary>
        /// Each element is written as its own entry under tag 4. An empty list writes nothing and
        /// reads back empty.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, Name = "ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<KongfuReformCostItemList> ItemList
        {
            get { return _ItemList; }
        }
        private readonly global::System.Collections.Generic.List<KongfuReformCostKongfuList> _KongfuList = new global::System.Collections.Generic.List<KongfuReformCostKongfuList>();
        /// <summary>
        /// This list works the same way as ItemList, but under tag 5. Its order is the order in
        /// which the entries appear in the data.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, Name = "KongfuList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<KongfuReformCostKongfuList> KongfuList
        {
            get { return _KongfuList; }
        }
        private int _GameMoney;
        /// <summary>
        /// GameMoney is a required int, so it is written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = true, Name = "GameMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int GameMoney
        {
            get { return _GameMoney; }
            set { _GameMoney = value;  }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    #endregion
}
