/*
 * Declares the protobuf-net contracts used for mail. Two messages address one mail by a ulong
 * InstanceId at field 1. The replies put an int Result at field 1 and a payload at field 2, either
 * one nested ProMailDetailInfo or a list of ProDropItemInfo. Two classes carry no fields at all,
 * so their whole content is the message type, plus any unknown fields they retain.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    [Serializable, ProtoContract(Name = @"MailBriefListReq")]
    public class MailBriefListReq : IExtensible
    {
        public MailBriefListReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"MailBriefListAck")]
    public class MailBriefListAck : IExtensible
    {
        public MailBriefListAck() { }

        /// <summary>
        /// An empty mailbox produces an empty list on the receiver, never null, because the list is
        /// created in the field initializer and nothing writes field 1.
        /// </summary>
        private readonly List<ProMailBriefInfo> _MailList = new List<ProMailBriefInfo>();
        [ProtoMember(1, Name = @"MailList", DataFormat = DataFormat.Default)]
        public List<ProMailBriefInfo> MailList { get { return _MailList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"MailDetailInfoReq")]
    public class MailDetailInfoReq : IExtensible
    {
        public MailDetailInfoReq() { }

        private ulong _InstanceId;
        /// <summary>
        /// Required and unsigned, so an InstanceId of 0 is still written as 0x08 0x00 and cannot be
        /// distinguished from an unset value.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"MailDetailInfoAck")]
    public class MailDetailInfoAck : IExtensible
    {
        public MailDetailInfoAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private ProMailDetailInfo _MailInfo;
        /// <summary>
        /// Unlike the list payloads, this nested message starts as null; with IsRequired the
        /// serializer expects a caller to assign it before sending a populated reply.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"MailInfo", DataFormat = DataFormat.Default)]
        public ProMailDetailInfo MailInfo
        {
            get { return _MailInfo; }
            set { _MailInfo = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"MailAttachmentReq")]
    public class MailAttachmentReq : IExtensible
    {
        public MailAttachmentReq() { }

        private ulong _InstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"MailAttachmentAck")]
    public class MailAttachmentAck : IExtensible
    {
        public MailAttachmentAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// Uses the same ProDropItemInfo element type as the decompose and sell replies, so code
        /// that consumes drop lists can handle all of them alike.
        /// </summary>
        private readonly List<ProDropItemInfo> _Attachment = new List<ProDropItemInfo>();
        [ProtoMember(2, Name = @"Attachment", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> Attachment { get { return _Attachment; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries no payload, so nothing in it identifies which mail arrived; any detail has to be
    /// fetched through the list or detail messages.
    /// </summary>
    [Serializable, ProtoContract(Name = @"NewMailReceiveNtf")]
    public class NewMailReceiveNtf : IExtensible
    {
        public NewMailReceiveNtf() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
