namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Results of the login by auth token as LoginTask shows them; 0 is success.
    /// </summary>
    public enum eLoginByAuthTokenAckResult
    {
        Success = 0,
        UnknownError = 1,
        WrongServerId = 2,
        WrongZoneID = 3,
        ClientVersionError = 4,
        TestAccountError = 5,
        BanAccount = 6,
    }
}
