/*
 * Defines one mail entry: its type, the function its goto action targets, the sender, title and
 * body text, whether it is removed once read, and an expiry count in days. Every member is
 * required and written even at its default, so a mail with DeleteAfterRead false still carries
 * that field. The class does not fill in the text or track expiry; it only carries the values. Tag
 * 4 has no member, so input under it goes to the extension object.
 */
namespace Quaterex.ProjectM.Config
{
    #region Enums
    #endregion

    #region Beans
    // 邮件
    [global::System.SerializableAttribute()]
    [global::ProtoBuf.ProtoContractAttribute(Name = "ConfMailInfo")]
    public class ConfMailInfo : global::ProtoBuf.IExtensible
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
        private MailType _Type;
        /// <summary>
        /// Type and GotoFunction are written as varints of their enum values. If either enum is
        /// renumbered, stored rows decode to different members.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name = "Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MailType Type
        {
            get { return _Type; }
            set { _Type = value;  }
        }
        private MailGotoFunctionType _GotoFunction;
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = true, Name = "GotoFunction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MailGotoFunctionType GotoFunction
        {
            get { return _GotoFunction; }
            set { _GotoFunction = value;  }
        }
        private string _SenderName;
        /// <summary>
        /// SenderName, Title and Content are written length-prefixed as UTF-8 and stored exactly as
        /// read, with no trimming or length limit.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = true, Name = "SenderName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string SenderName
        {
            get { return _SenderName; }
            set { _SenderName = value;  }
        }
        private string _Title;
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = true, Name = "Title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Title
        {
            get { return _Title; }
            set { _Title = value;  }
        }
        private string _Content;
        [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = true, Name = "Content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Content
        {
            get { return _Content; }
            set { _Content = value;  }
        }
        private bool _DeleteAfterRead;
        /// <summary>
        /// DeleteAfterRead is a one-byte varint, 0 or 1. It is written even when false because it
        /// is required.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = true, Name = "DeleteAfterRead", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool DeleteAfterRead
        {
            get { return _DeleteAfterRead; }
            set { _DeleteAfterRead = value;  }
        }
        private int _ExpiryDay;
        /// <summary>
        /// ExpiryDay has no lower bound in this class, so 0 or a negative value loads unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = true, Name = "ExpiryDay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ExpiryDay
        {
            get { return _ExpiryDay; }
            set { _ExpiryDay = value;  }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Gives the serializer access to the store for unknown fields, which is created only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    #endregion
}
