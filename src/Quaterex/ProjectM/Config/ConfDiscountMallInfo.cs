/*
 * Holds a two-field protobuf row of an integer key and ActiveId, both required so a zero is still
 * written; protobuf-net builds the object through the empty constructor and sets both values
 * through their setters.
 */
namespace Quaterex.ProjectM.Config
{
    using System;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfDiscountMallInfo")]
    public class ConfDiscountMallInfo : ProtoBuf.IExtensible
    {
        public ConfDiscountMallInfo() { }
        
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ActiveId;
        [ProtoMember(2, IsRequired = true, Name=@"ActiveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ActiveId
        {
            get { return _ActiveId; }
            set { _ActiveId = value; }
        }
        /// <summary>
        /// Carries fields with undeclared tags through a read and a rewrite.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
