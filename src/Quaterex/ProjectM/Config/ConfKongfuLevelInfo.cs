/*
 * Maps a Level to a list of unsigned experience values that protobuf-net reads and writes. The
 * list is created with the object and has no setter. The serializer therefore appends decoded
 * items to it, and callers change its contents instead of replacing it. Reading into an instance
 * that already has items keeps the old items in front of the new ones.
 */
namespace Quaterex.ProjectM.Config
{
    #region Enums
    #endregion

    #region Beans
    // 功法升级信息
    [global::System.SerializableAttribute()]
    [global::ProtoBuf.ProtoContractAttribute(Name = "ConfKongfuLevelInfo")]
    public class ConfKongfuLevelInfo : global::ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = "PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value;  }
        }
        private int _Level;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = "Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value;  }
        }
        private readonly global::System.Collections.Generic.List<uint> _ExpList = new global::System.Collections.Generic.List<uint>();
        /// <summary>
        /// The list is not required and not packed. An empty list writes nothing, and each item is
        /// written with its own key, so three values cost three keys.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, Name = "ExpList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> ExpList
        {
            get { return _ExpList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    #endregion
}
