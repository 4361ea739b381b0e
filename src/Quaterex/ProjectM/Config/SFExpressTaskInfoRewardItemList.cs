/*
 * Protobuf contract naming a reward by itemType at tag 1 and itemId at tag 2, with no count field,
 * unlike the Type/Id/Num entries. The lower-case names are only Name metadata; the tags decide the
 * wire layout.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"SFExpressTaskInfoRewardItemList")]
    public class SFExpressTaskInfoRewardItemList : IExtensible
    {
        private ItemType _itemType;
        [ProtoMember(1, IsRequired = true, Name=@"itemType", DataFormat = DataFormat.TwosComplement)]
        public ItemType itemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }
        private int _itemId;
        [ProtoMember(2, IsRequired = true, Name=@"itemId", DataFormat = DataFormat.TwosComplement)]
        public int itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }
        /// <summary>
        /// Keeps unrecognised fields for re-serialization.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
