/*
 * Holds one player's team setup for a battle (its cards, each actor's starting grid index and
 * extra buff ids), plus a static slot for the process data loader.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater
{
    public class PlayerBattleTeamInfo
    {
        public List<CardInfo> CardInfoList = new List<CardInfo>();
        public List<Vector2D> ActorInitGridIndex = new List<Vector2D>();
        /// <summary>
        /// Read by CardFightActor.ActivePlayerBattleTeamBuff when the battle is a PveBattle.
        /// </summary>
        public List<int> ExtraBufList = new List<int>();
    }

    public class BattleSimulaterManager
    {
        public static IProcessDataLoader ProcessDataLoader = null;

        public static PveBattle CreatePveBattle(int pveBattleId, ulong battleInstanceId, PlayerBattleTeamInfo playerTeam, int randomSeed, PveBattleSimCtx simCtx)
        {
            return null;
        }
    }
}
