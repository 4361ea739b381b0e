/*
 * Builds card and monster fight actors and calls OnCreate on each before returning it, so callers
 * get an actor that has finished its setup step. The card path picks the actor class from the
 * runtime type of the battle. The monster path unpacks wave config fields into the
 * MonsterFightActor constructor.
 */
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
    /// <summary>
    /// 工厂方法
    /// </summary>
    public static class FightActorFactory
    {
        public static CardFightActor CreateCardFightActor(UInt16 actorId, Int32 teamId, BattleBase battle, CardInfo cardInfo)
        {
            // The exact-type-or-subclass test sends a battle derived from PveBattle here too. The
            // PVE check runs before the PVP one, so a PVE match is returned without the PVP test
            // being tried.
            if (battle.GetType() == typeof(PveBattle) || battle.GetType().IsSubclassOf(typeof(PveBattle)))
            {
                CardFightActor fightActor = new CardFightActor(actorId, teamId, battle, cardInfo);
                fightActor.OnCreate();
                return fightActor;
            }

            if (battle.GetType() == typeof(PvpBattle) || battle.GetType().IsSubclassOf(typeof(PvpBattle)))
            {
                CardFightActor fightActor = new PvpCardFightActor(actorId, teamId, battle, cardInfo);
                fightActor.OnCreate();
                return fightActor;
            }

            // A battle that is neither a PveBattle nor a PvpBattle gets null, and no actor is
            // constructed.
            return null;
        }

        public static MonsterFightActor CreateMonsterFightActor(UInt16 actorId, Int32 teamId, BattleBase battle,
            ConfMonsterInfo confMonsterInfo, ConfBattleWaveMonsterInfo confWaveMonsterInfo, int level)
        {
            // IsBoss is stored as an integer in the wave config, and any nonzero value marks a
            // boss. SpecialAIId is passed through, and the constructor falls back to the monster's
            // default AI when it is invalid.
            MonsterFightActor fightActor = new MonsterFightActor(actorId, teamId, battle, confMonsterInfo, level,
                confWaveMonsterInfo.StartLine, confWaveMonsterInfo.WaveMonsterInfoId, confWaveMonsterInfo.IsBoss != 0, confWaveMonsterInfo.SpecialAIId);
            fightActor.OnCreate();
            return fightActor;
        }
    }
}
