/*
 * Declares a network client that logs in either by an auth token with a server address or by a
 * session token, sends messages, and exposes Tick for its caller to drive; MessageProc takes a
 * message id and object.
 */
namespace Quaterex.ProjectM.LibClient
{
    public interface IClient
    {
        bool LoginByAuthToken(string serverAddress, int serverPort, string authToken, string clientVersion, string clientDeviceId);

        bool LoginBySessionToken(string sessionToken, string clientVersion);

        bool Disconnect();

        bool SendMessage(object msg);

        void Tick();

        void Close();
    }
    internal delegate bool MessageProc(int msgId, object msgObj);
}
