/*
 * Describes one fight-power gift row as a protobuf-net contract with four required int fields,
 * each written as a varint under tags 1 to 4. Unknown tags are held in the extension object.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfPlayerFightPowerGift")]
    public class ConfPlayerFightPowerGift : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        /// <summary>
        /// Each int here is a varint: 150 takes two bytes, while -1 takes ten because it is
        /// sign-extended to 64 bits.
        /// </summary>
        private int _Index;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        private int _FightPower;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"FightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int FightPower
        {
            get { return _FightPower; }
            set { _FightPower = value; }
        }
        private int _ContentId;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"ContentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ContentId
        {
            get { return _ContentId; }
            set { _ContentId = value; }
        }

        /// <summary>
        /// Store for unknown fields, null until GetExtensionObject is asked to create it.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    
}
