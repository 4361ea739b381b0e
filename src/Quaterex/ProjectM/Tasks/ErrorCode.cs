namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Result codes of the server's replies that tasks compare against; 0 is success.
    /// ERR_OTHERLOGIN answers a session login when the account has logged in elsewhere.
    /// </summary>
    public enum ErrorCode
    {
        ERR_SUCCEED = 0,
        SUCCESS = ERR_SUCCEED,
        ERR_OTHERLOGIN = 1,
    }
}
