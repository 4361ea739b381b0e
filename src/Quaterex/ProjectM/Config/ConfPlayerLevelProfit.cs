/*
 * Holds one level-profit row in protobuf-net form: a key, an index, the level needed and an
 * unsigned gold amount. Each member is required and written as a varint.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfPlayerLevelProfit")]
    public class ConfPlayerLevelProfit : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _Index;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        /// <summary>
        /// NeedLevel is a signed int while GoldMoneyNum is unsigned. A negative NeedLevel
        /// serializes fine but costs ten bytes.
        /// </summary>
        private int _NeedLevel;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"NeedLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int NeedLevel
        {
            get { return _NeedLevel; }
            set { _NeedLevel = value; }
        }
        /// <summary>
        /// Example: 1000 gold encodes as 20 E8 07, which is the tag byte for field 4 followed by
        /// two varint bytes.
        /// </summary>
        private uint _GoldMoneyNum;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"GoldMoneyNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint GoldMoneyNum
        {
            get { return _GoldMoneyNum; }
            set { _GoldMoneyNum = value; }
        }

        /// <summary>
        /// Keeps unknown tags, so a row that is read and written again keeps tags this class does
        /// not declare.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
