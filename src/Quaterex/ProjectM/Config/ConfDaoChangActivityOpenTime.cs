/*
 * Holds a two-field protobuf row pairing an integer primary key with ReamId; both are required
 * ints written as varints even when zero, and protobuf-net sets them through their setters after
 * calling the empty constructor.
 */
namespace Quaterex.ProjectM.Config
{
    using System;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfDaoChangActivityOpenTime")]
    public class ConfDaoChangActivityOpenTime : ProtoBuf.IExtensible
    {
        public ConfDaoChangActivityOpenTime() { }
        
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ReamId;
        [ProtoMember(2, IsRequired = true, Name=@"ReamId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ReamId
        {
            get { return _ReamId; }
            set { _ReamId = value; }
        }
        /// <summary>
        /// Stores fields with tags other than 1 and 2, so they survive a read followed by a
        /// rewrite.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
