/*
 * Holds one sentence for a main UI dialog, keyed by PrimaryKey and tied to a dialog through
 * MainUIDialogId. Nothing here makes MainUIDialogId unique, so several rows may carry the same
 * dialog id, and the class has no ordering field beyond the key.
 */
namespace Quaterex.ProjectM.Config
{
    #region Enums
    #endregion

    #region Beans
    [global::System.SerializableAttribute()]
    [global::ProtoBuf.ProtoContractAttribute(Name = "ConfMainUIDialogInfo")]
    public class ConfMainUIDialogInfo : global::ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = "PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value;  }
        }
        private int _MainUIDialogId;
        /// <summary>
        /// MainUIDialogId is a required varint with no range check, so any int value loads.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = "MainUIDialogId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MainUIDialogId
        {
            get { return _MainUIDialogId; }
            set { _MainUIDialogId = value;  }
        }
        private string _Sentence;
        /// <summary>
        /// Sentence is written length-prefixed as UTF-8 under tag 3 and returned exactly as read.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name = "Sentence", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Sentence
        {
            get { return _Sentence; }
            set { _Sentence = value;  }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    #endregion
}
