namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// What a battle leaves for the result report: the server re-simulates from the seed.
    /// WinTeam is 0 when the player's team won.
    /// </summary>
    [ServerClientAllSame]
    public class BattleSimCtx
    {
        public ulong InstanceId;
        public int RandomSeed;
        public int WinTeam;
    }
}
