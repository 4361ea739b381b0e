/*
 * Wire contract holding one reward entry as item type, id and count under protobuf tags 1, 2 and
 * 3. TwosComplement writes plain varints, so a negative Id costs ten bytes on the wire. Num is
 * unsigned and cannot go below zero.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name=@"DailyTaskBonusBoxReward")]
    public class DailyTaskBonusBoxReward : IExtensible
    {
        private ItemType _Type;
        [ProtoMember(1, IsRequired = true, Name=@"Type", DataFormat = DataFormat.TwosComplement)]
        public ItemType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        private int _Id;
        [ProtoMember(2, IsRequired = true, Name=@"Id", DataFormat = DataFormat.TwosComplement)]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private uint _Num;
        [ProtoMember(3, IsRequired = true, Name=@"Num", DataFormat = DataFormat.TwosComplement)]
        public uint Num
        {
            get { return _Num; }
            set { _Num = value; }
        }
        /// <summary>
        /// Created on demand by GetExtensionObject to keep unrecognised fields from incoming data.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
