/*
 * Holds a two-field protobuf row of an integer key and an ID; both are required varints written
 * even when zero, and the class does nothing beyond storing them.
 */
namespace Quaterex.ProjectM.Config
{
    using System;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfDiscountMallItemListTemplate")]
    public class ConfDiscountMallItemListTemplate : ProtoBuf.IExtensible
    {
        public ConfDiscountMallItemListTemplate() { }
        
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
        /// Undeclared tags end up here; Extensible.GetExtensionObject creates the object the first
        /// time it is needed.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
