using System;

namespace Quaterex.ProjectM.LibClient
{
    /// <summary>
    /// What an IClient reports to its owner, from its Tick: connection changes, errors, the login
    /// replies and every decoded message with its id.
    /// </summary>
    public interface IClientEventHandler
    {
        void OnConnected();

        void OnDisconnected();

        void OnError(int err);

        void OnLoginByAuthTokenAck(int result, bool needRedirect, string sessionToken);

        void OnLoginBySessionTokenAck(int result);

        void OnMessage(Object msg, Int32 msgId);
    }
}
