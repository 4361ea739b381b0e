/*
 * Defines the protobuf-net messages of a login exchange: two request and answer pairs and one
 * notice with no fields. LoginByAuthTokenReq carries an auth token, a client version and a device
 * id, and LoginByAuthTokenAck answers with a Result code, a NeedRedirect flag and a SessionToken.
 * LoginBySessionTokenReq carries a session token and the client version, and
 * LoginBySessionTokenAck answers with only a Result code. Each class keeps its own extension
 * store, so no state is shared between messages.
 */
using System;
using ProtoBuf;
namespace Ice.ServerFramework.Protocol
{
    [Serializable, ProtoContract(Name = @"LoginByAuthTokenReq")]
    public class LoginByAuthTokenReq : IExtensible
    {
        /// <summary>
        /// protobuf-net builds an instance through this parameterless constructor before it fills
        /// the fields, so one must remain if other constructors are added.
        /// </summary>
        public LoginByAuthTokenReq() { }

        private string _AuthToken;
        /// <summary>
        /// IsRequired makes the serializer write the field even when it holds its default value;
        /// the peer matches it by tag number 1, not by the name.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"AuthToken", DataFormat = DataFormat.Default)]
        public string AuthToken
        {
            get { return _AuthToken; }
            set { _AuthToken = value; }
        }

        private string _ClientVersion;
        [ProtoMember(2, IsRequired = true, Name = @"ClientVersion", DataFormat = DataFormat.Default)]
        public string ClientVersion
        {
            get { return _ClientVersion; }
            set { _ClientVersion = value; }
        }

        private string _ClientDeviceId;
        [ProtoMember(3, IsRequired = true, Name = @"ClientDeviceId", DataFormat = DataFormat.Default)]
        public string ClientDeviceId
        {
            get { return _ClientDeviceId; }
            set { _ClientDeviceId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"LoginByAuthTokenAck")]
    public class LoginByAuthTokenAck : IExtensible
    {
        public LoginByAuthTokenAck() { }

        private int _Result;
        /// <summary>
        /// TwosComplement writes Result as a plain varint, so a small positive code takes one byte
        /// while any negative code takes ten.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        private bool _NeedRedirect;
        /// <summary>
        /// The bool goes on the wire as a varint of 0 or 1 under tag 2.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"NeedRedirect", DataFormat = DataFormat.Default)]
        public bool NeedRedirect
        {
            get { return _NeedRedirect; }
            set { _NeedRedirect = value; }
        }

        private string _SessionToken;
        [ProtoMember(3, IsRequired = true, Name = @"SessionToken", DataFormat = DataFormat.Default)]
        public string SessionToken
        {
            get { return _SessionToken; }
            set { _SessionToken = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"LoginBySessionTokenReq")]
    public class LoginBySessionTokenReq : IExtensible
    {
        public LoginBySessionTokenReq() { }

        private string _SessionToken;
        [ProtoMember(1, IsRequired = true, Name = @"SessionToken", DataFormat = DataFormat.Default)]
        public string SessionToken
        {
            get { return _SessionToken; }
            set { _SessionToken = value; }
        }

        private string _ClientVersion;
        [ProtoMember(2, IsRequired = true, Name = @"ClientVersion", DataFormat = DataFormat.Default)]
        public string ClientVersion
        {
            get { return _ClientVersion; }
            set { _ClientVersion = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"LoginBySessionTokenAck")]
    public class LoginBySessionTokenAck : IExtensible
    {
        public LoginBySessionTokenAck() { }

        private int _Result;
        /// <summary>
        /// Result sits at tag 1 here as in LoginByAuthTokenAck, so both answers carry their code in
        /// the same field number.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ServerDisconnectNtf")]
    public class ServerDisconnectNtf : IExtensible
    {
        /// <summary>
        /// With no fields the encoded body is empty, so a receiver can act only on which message
        /// type arrived.
        /// </summary>
        public ServerDisconnectNtf() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
