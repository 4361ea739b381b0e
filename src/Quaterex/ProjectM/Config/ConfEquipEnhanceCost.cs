/*
 * Holds one protobuf row, keyed by PrimaryKey, that pairs a Level with a list of GameMoney
 * integers; protobuf-net appends to the list rather than replacing it.
 */
namespace Quaterex.ProjectM.Config
{
    using System;
    using System.Collections.Generic;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfEquipEnhanceCost")]
    public class ConfEquipEnhanceCost : ProtoBuf.IExtensible
    {
        public ConfEquipEnhanceCost() { }
        
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _Level;
        [ProtoMember(2, IsRequired = true, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        /// <summary>
        /// GameMoney keeps wire order and may hold any number of values, including none when tag 3
        /// is absent. Its values are written as unpacked varints.
        /// </summary>
        private readonly List<int> _GameMoney = new List<int>();
        [ProtoMember(3, Name=@"GameMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> GameMoney
        {
            get { return _GameMoney; }
        }
        /// <summary>
        /// Extension data for undeclared tags, created on demand.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
