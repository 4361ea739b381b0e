/*
 * Builds a new random-orb context for a PvE battle on each call.
 */
namespace Quaterex.ProjectM.BattleSimulater
{
    class RandomballProcessFactory
    {
        public static PveBattleRandomBallContext CreateRandomBall(PveBattle battle)
        {
            return new PveBattleRandomBallContext(battle);
        }
    }
}
