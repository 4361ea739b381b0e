/*
 * Data record for one step of a scripted guide in a PvE battle. The step is placed by wave index
 * and time within that wave, and type says which kind of step it is. The other fields carry the
 * ids and player input commands that the step uses.
 */
using System;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater;


namespace Quaterex.ProjectM.BattleSimulater
{
    public class UserGuidePveBattleScriptItem
    {
        public int waveIndex;
        public int timeInWave;

        public enum Type
        {
            StartXiaoman,
            UserGuide,
            CastSkillUserGuide,
            ExchangeLocationUserGuide,
        }
        public Type type;
        public int xiaomanId;

        public int pveUserGuideId;
        public int pveUserGuideCardId;
        public int pveUserGuideDestMonsterId;
        public int pveUserGuideDestCardId;
        public PlayerInputCmd pveUserGuideInput;
        public PlayerInputCmd pveUserGuideDestCardInput;

    }
}
