/*
 * Links a property id to a name and a type in one protobuf-net row. Its four required members sit
 * under tags 1 to 4, and unknown tags are preserved.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfPropertiesNameInfo")]
    public class ConfPropertiesNameInfo : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        /// <summary>
        /// PropertiesId sits at tag 2 beside PrimaryKey at tag 1. Both are required ints written as
        /// varints.
        /// </summary>
        private int _PropertiesId;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PropertiesId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesId
        {
            get { return _PropertiesId; }
            set { _PropertiesId = value; }
        }
        private string _PropertiesName;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"PropertiesName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string PropertiesName
        {
            get { return _PropertiesName; }
            set { _PropertiesName = value; }
        }
        /// <summary>
        /// PropertiesType is an int rather than an enum, so no set of allowed values is enforced
        /// when it is read.
        /// </summary>
        private int _PropertiesType;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"PropertiesType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesType
        {
            get { return _PropertiesType; }
            set { _PropertiesType = value; }
        }

        /// <summary>
        /// GetExtensionObject takes this field by ref, so the store it creates is kept here for
        /// later calls.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
