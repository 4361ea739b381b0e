/*
 * Holds a two-field protobuf row with an integer key and CountLeft, both required and written as
 * varints even when zero; the class only carries these values and never changes CountLeft itself.
 */
namespace Quaterex.ProjectM.Config
{
    using System;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfDaoChangSuperBuffInfo")]
    public class ConfDaoChangSuperBuffInfo : ProtoBuf.IExtensible
    {
        public ConfDaoChangSuperBuffInfo() { }
        
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _CountLeft;
        [ProtoMember(2, IsRequired = true, Name=@"CountLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CountLeft
        {
            get { return _CountLeft; }
            set { _CountLeft = value; }
        }
        /// <summary>
        /// Holds undeclared tags, so rewriting the row keeps them.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
