/*
 * Declares what the game asks of a platform SDK: identity and login, role creation, recharge tied
 * to a game order id, compliance checks, exiting, and platform screens such as the forum, toolbar
 * and user center.
 */
namespace Quaterex.ProjectM.SDK
{
    public interface ISDKProvider
    {
        string GetDeviceId();

        void SpecialiCloudProcess();

        void StartInit();

        void StartSDKLogin();

        void CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName);

        void SwitchAccount();

        void LogOut();

        void StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId);

        void EnterGameForum();

        void ShowSDKToolbar(bool show);

        void AntiAddictionQuery();

        void RealNameRegister();

        void ExitGame();

        void ShowUserCenter();

        string GetChannelName();
    }
}
