namespace Ice.LibClient.Protocol
{
	/// <summary>
    /// 链接断开
    /// </summary>
    public class CCMSGConnectionBreak { public int MessageId { get{ return 90002; } } }

    /// <summary>
    /// 连接失败
    /// </summary>
    public class CCMSGConnectionFailure { public int MessageId { get{ return 90003; } } }
}
