/*
 * Holds one protobuf row of reward data: a key, a RewardDataId, a list of nested content records,
 * and a separate list of unsigned integers under RefContent. Both lists are getter-only, and
 * protobuf-net fills them by appending decoded elements.
 */
namespace Quaterex.ProjectM.Config
{
    using System;
    using System.Collections.Generic;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfDaoChangRewardDetailData")]
    public class ConfDaoChangRewardDetailData : ProtoBuf.IExtensible
    {
        public ConfDaoChangRewardDetailData() { }
        
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _RewardDataId;
        [ProtoMember(2, IsRequired = true, Name=@"RewardDataId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RewardDataId
        {
            get { return _RewardDataId; }
            set { _RewardDataId = value; }
        }
        /// <summary>
        /// Each element is a length-delimited sub-message. The readonly list is never null and is
        /// empty when tag 3 is absent.
        /// </summary>
        private readonly List<DaoChangRewardDetailDataContent> _Content = new List<DaoChangRewardDetailDataContent>();
        [ProtoMember(3, Name=@"Content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<DaoChangRewardDetailDataContent> Content
        {
            get { return _Content; }
        }
        /// <summary>
        /// The unsigned values are written as varints. Nothing in this class ties their count or
        /// order to Content.
        /// </summary>
        private readonly List<uint> _RefContent = new List<uint>();
        [ProtoMember(4, Name=@"RefContent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<uint> RefContent
        {
            get { return _RefContent; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
