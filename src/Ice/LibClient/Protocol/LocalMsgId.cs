using Ice.LibClient.Protocol;


namespace Ice.LibClient.Protocol
{
    /// <summary>
    /// 本地连接消息
    /// </summary>
    public enum LocalMsgId
    {
        /// <summary>
        /// Local ids sit at 90001 and above, apart from the ids server messages use.
        /// </summary>
        CCMSG_CONNECTION_READY               = 90001,
        CCMSG_CONNECTION_BREAK               = 90002,
        CCMSG_CONNECTION_FAILURE             = 90003,
        CCMSG_CONNECTION_SEND_FAILURE        = 90004,
        CCMSG_CONNECTION_RECV_FAILURE        = 90005,
    }
}
