/*
 * The client sends login requests and receives messages through a single Connection. A login made
 * while disconnected is stored and sent only when the connection-ready message arrives. Tick
 * drains the connection queue and turns each message's type into an id. Ids in the table built by
 * the constructor go to private handlers that call specific IClientEventHandler methods, and every
 * other id goes to OnMessage. Because the server address and port are kept from the auth login, a
 * session login reuses them.
 */
using System.Collections.Generic;
using Ice.LibClient;
using Ice.LibClient.Protocol;
using Ice.ServerFramework.Protocol;

namespace Quaterex.ProjectM.LibClient
{
    /// <summary>
    /// IClient over an Ice.LibClient.Connection. A login connects first and sends its request once
    /// the connection is ready; Tick hands every message received since the last Tick to the event
    /// handler, on the caller's thread.
    /// </summary>
    public class LibClient : IClient
    {
        private IClientEventHandler _eventHandler;
        private LibClientProtoProvider _protoProvider = new LibClientProtoProvider();
        private Connection _connection;
        /// <summary>
        /// The table maps message ids to local handlers; Tick ignores the bool each handler
        /// returns.
        /// </summary>
        private Dictionary<int, MessageProc> _msgProcs = new Dictionary<int, MessageProc>();
        private string _serverAddress;
        private int _serverPort;
        /// <summary>
        /// This is the login request waiting for the connection to become ready, or null.
        /// </summary>
        private object _loginReq;

        public LibClient(IClientEventHandler eventHandler)
        {
            _eventHandler = eventHandler;
            _connection = new Connection(_protoProvider);
            _msgProcs[LibClientProtoProvider.MsgId_CCMSGConnectionReady] = OnConnectionReady;
            _msgProcs[LibClientProtoProvider.MsgId_CCMSGConnectionBreak] = OnConnectionBreak;
            // All three failure kinds share one handler, so OnError receives the failing message
            // id as its code.
            _msgProcs[LibClientProtoProvider.MsgId_CCMSGConnectionFailure] = OnConnectionError;
            _msgProcs[LibClientProtoProvider.MsgId_CCMSGConnectionSendFailure] = OnConnectionError;
            _msgProcs[LibClientProtoProvider.MsgId_CCMSGConnectionRecvFailure] = OnConnectionError;
            _msgProcs[LibClientProtoProvider.MsgId_LoginByAuthTokenAck] = OnLoginByAuthTokenAck;
            _msgProcs[LibClientProtoProvider.MsgId_LoginBySessionTokenAck] = OnLoginBySessionTokenAck;
        }

        public bool LoginByAuthToken(string serverAddress, int serverPort, string authToken, string clientVersion, string clientDeviceId)
        {
            var req = new LoginByAuthTokenReq();
            req.AuthToken = authToken;
            req.ClientVersion = clientVersion;
            req.ClientDeviceId = clientDeviceId;
            _serverAddress = serverAddress;
            _serverPort = serverPort;
            return Login(req);
        }

        /// <summary>
        /// Connects again to the server of the last auth login.
        /// </summary>
        public bool LoginBySessionToken(string sessionToken, string clientVersion)
        {
            // A session login needs the address and port stored by an earlier LoginByAuthToken.
            if (_serverAddress == null)
            {
                return false;
            }
            var req = new LoginBySessionTokenReq();
            req.SessionToken = sessionToken;
            req.ClientVersion = clientVersion;
            return Login(req);
        }

        private bool Login(object req)
        {
            if (_connection.State == ConnectionState.ESTABLISHED)
            {
                // On an established connection the request is sent at once, and any stored request
                // is left as it is.
                return _connection.SendMessage(req);
            }
            // A second login made before the connection is ready replaces the stored request.
            _loginReq = req;
            return _connection.Connect(_serverAddress, _serverPort);
        }

        public bool Disconnect()
        {
            _connection.Disconnect();
            return true;
        }

        public bool SendMessage(object msg)
        {
            return _connection.SendMessage(msg);
        }

        public void Tick()
        {
            object msg;
            while ((msg = _connection.GetMessage()) != null)
            {
                // Type lookup gives both handled and unhandled messages the same id numbering the
                // table uses.
                int msgId = _protoProvider.GetIdByType(msg.GetType());
                MessageProc proc;
                if (_msgProcs.TryGetValue(msgId, out proc))
                {
                    proc(msgId, msg);
                }
                else
                {
                    _eventHandler.OnMessage(msg, msgId);
                }
            }
        }

        public void Close()
        {
            _connection.Close();
        }

        private bool OnConnectionReady(int msgId, object msgObj)
        {
            _eventHandler.OnConnected();
            // The request is cleared before sending, so a later connection-ready message does not
            // send it again; OnConnected has already been raised by then.
            var req = _loginReq;
            _loginReq = null;
            if (req != null && !_connection.SendMessage(req))
            {
                // A failed login send is reported with the send-failure id, the same code a send
                // failure from the connection would give.
                _eventHandler.OnError(LibClientProtoProvider.MsgId_CCMSGConnectionSendFailure);
                return false;
            }
            return true;
        }

        private bool OnConnectionBreak(int msgId, object msgObj)
        {
            _eventHandler.OnDisconnected();
            return true;
        }

        private bool OnConnectionError(int msgId, object msgObj)
        {
            _eventHandler.OnError(msgId);
            return true;
        }

        private bool OnLoginByAuthTokenAck(int msgId, object msgObj)
        {
            // The ack's fields are passed to the handler unchanged, including Result, which the
            // handler can compare with ResultCode.RESULT_OK.
            var ack = msgObj as LoginByAuthTokenAck;
            _eventHandler.OnLoginByAuthTokenAck(ack.Result, ack.NeedRedirect, ack.SessionToken);
            return true;
        }

        private bool OnLoginBySessionTokenAck(int msgId, object msgObj)
        {
            var ack = msgObj as LoginBySessionTokenAck;
            _eventHandler.OnLoginBySessionTokenAck(ack.Result);
            return true;
        }
    }

    /// <summary>
    /// Makes the server connection GameClient uses.
    /// </summary>
    public static class ClientFactory
    {
        public static IClient CreateClient(IClientEventHandler eventHandler)
        {
            return new LibClient(eventHandler);
        }
    }
}
