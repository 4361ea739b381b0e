/*
 * Protobuf contract listing a cost as a KongfuId at tag 1 and a count at tag 2, both written as
 * varints even when zero. Tag numbers, not property names, must stay fixed for saved data to keep
 * reading.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"KongfuReformCostKongfuList")]
    public class KongfuReformCostKongfuList : IExtensible
    {
        private int _KongfuId;
        [ProtoMember(1, IsRequired = true, Name=@"KongfuId", DataFormat = DataFormat.TwosComplement)]
        public int KongfuId
        {
            get { return _KongfuId; }
            set { _KongfuId = value; }
        }
        private uint _Num;
        [ProtoMember(2, IsRequired = true, Name=@"Num", DataFormat = DataFormat.TwosComplement)]
        public uint Num
        {
            get { return _Num; }
            set { _Num = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
