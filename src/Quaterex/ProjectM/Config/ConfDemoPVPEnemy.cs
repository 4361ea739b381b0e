/*
 * Holds one protobuf row for an enemy, identified by a key and an ID, with a list of card
 * integers; protobuf-net sets the two ints through their setters and appends each card value into
 * CardList.
 */
namespace Quaterex.ProjectM.Config
{
    using System;
    using System.Collections.Generic;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfDemoPVPEnemy")]
    public class ConfDemoPVPEnemy : ProtoBuf.IExtensible
    {
        public ConfDemoPVPEnemy() { }
        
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
        /// CardList keeps the wire order of its elements and allows duplicates. It is never null
        /// and stays empty when tag 3 is absent.
        /// </summary>
        private readonly List<int> _CardList = new List<int>();
        [ProtoMember(3, Name=@"CardList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> CardList
        {
            get { return _CardList; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
