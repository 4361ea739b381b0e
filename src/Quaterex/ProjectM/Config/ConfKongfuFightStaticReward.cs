/*
 * Holds one row of a fixed-reward table with only a key and a Level, both required ints written as
 * varints under tags 1 and 2. Other fields in a stored row are kept in the extension object and
 * are not exposed as properties.
 */
namespace Quaterex.ProjectM.Config
{
    #region Enums
    #endregion

    #region Beans
    // 固定奖励表
    [global::System.SerializableAttribute()]
    [global::ProtoBuf.ProtoContractAttribute(Name = "ConfKongfuFightStaticReward")]
    public class ConfKongfuFightStaticReward : global::ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = "PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value;  }
        }
        private int _Level;
        /// <summary>
        /// Level has no range check, so 0 or a negative value loads unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = "Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value;  }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    #endregion
}
