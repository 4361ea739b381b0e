/*
 * Stores one random-name row for protobuf-net: a key, an ID and three name strings. Each string is
 * written length-prefixed as UTF-8 under tags 3 to 5, and unknown tags are kept in the extension
 * object.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfPlayerRandomNameInfo")]
    public class ConfPlayerRandomNameInfo : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        /// <summary>
        /// ID is a separate field from PrimaryKey, stored at tag 2. Both are plain int varints, and
        /// nothing in this class keeps them equal.
        /// </summary>
        private int _ID;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// Strings are written as a length and then UTF-8 bytes. Because the member is required, an
        /// empty string still gets its tag and a zero length.
        /// </summary>
        private string _FirstName;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"FirstName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }
        private string _MiddleName;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"MiddleName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string MiddleName
        {
            get { return _MiddleName; }
            set { _MiddleName = value; }
        }
        private string _LastName;

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"LastName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        /// <summary>
        /// Null until the serializer meets an unknown tag or a caller asks with createIfMissing
        /// true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
