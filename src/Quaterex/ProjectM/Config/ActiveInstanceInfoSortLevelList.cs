/*
 * Holds one entry of a level list as two required ints, LevelId at tag 1 and UnlockPlayerLevel at
 * tag 2, for protobuf-net to read from and write to config data.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"ActiveInstanceInfoSortLevelList")]
    public class ActiveInstanceInfoSortLevelList : IExtensible
    {
        private int _LevelId;
        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative value costs ten bytes on
        /// the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"LevelId", DataFormat = DataFormat.TwosComplement)]
        public int LevelId
        {
            get { return _LevelId; }
            set { _LevelId = value; }
        }
        private int _UnlockPlayerLevel;
        [ProtoMember(2, IsRequired = true, Name=@"UnlockPlayerLevel", DataFormat = DataFormat.TwosComplement)]
        public int UnlockPlayerLevel
        {
            get { return _UnlockPlayerLevel; }
            set { _UnlockPlayerLevel = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
