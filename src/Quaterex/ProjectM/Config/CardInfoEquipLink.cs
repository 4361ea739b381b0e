/*
 * Describes one equipment link of a card as a protobuf-net message: EquipId and BufId as ints at
 * tags 1 and 2, LinkName and LinkDes as strings at tags 3 and 4.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"CardInfoEquipLink")]
    public class CardInfoEquipLink : IExtensible
    {
        private int _EquipId;
        [ProtoMember(1, IsRequired = true, Name=@"EquipId", DataFormat = DataFormat.TwosComplement)]
        public int EquipId
        {
            get { return _EquipId; }
            set { _EquipId = value; }
        }
        private int _BufId;
        [ProtoMember(2, IsRequired = true, Name=@"BufId", DataFormat = DataFormat.TwosComplement)]
        public int BufId
        {
            get { return _BufId; }
            set { _BufId = value; }
        }
        private string _LinkName;
        /// <summary>
        /// DataFormat.Default writes a string as a length-prefixed UTF-8 field, so its wire size
        /// grows with the text.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name=@"LinkName", DataFormat = DataFormat.Default)]
        public string LinkName
        {
            get { return _LinkName; }
            set { _LinkName = value; }
        }
        private string _LinkDes;
        [ProtoMember(4, IsRequired = true, Name=@"LinkDes", DataFormat = DataFormat.Default)]
        public string LinkDes
        {
            get { return _LinkDes; }
            set { _LinkDes = value; }
        }
        /// <summary>
        /// protobuf-net keeps fields with unknown tags here while reading, so they are written back
        /// out instead of being lost.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
