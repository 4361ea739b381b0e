/*
 * Turns an AI config id into the AI behaviour object that drives one fight actor. CreateAI looks
 * up the AI config record and throws InvalidConfIdException when the id has no record. It then
 * switches on the record's AIType and builds the matching monster, card or PVP card AI, passing it
 * both the owning actor and the config record.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
    static class FightActorAIFactory
    {
        internal static FightActor.FightActorAIBase CreateAI(FightActor actor, int aiId)
        {
            ConfAIInfo confInfo = LogicDataHelper.ConfigDataLoader.GetAIInfo(aiId);
            if (confInfo == null)
            {
                // The exception carries the rejected id, so a bad id in monster or wave config
                // fails at actor construction rather than later in battle.
                throw new InvalidConfIdException("invalid aiId", aiId);
            }

            switch (confInfo.AIType)
            {
                case FightActorAIType.FightActorAIType_MonsterForward:
                    return new FightActor.FightActorAIMonserForward(actor, confInfo);

                case FightActorAIType.FightActorAIType_MonsterShooter:
                    return new FightActor.FightActorAIMonserShooter(actor, confInfo);

                case FightActorAIType.FightActorAIType_MonsterHealer:
                    return new FightActor.FightActorAIMonserHealer(actor, confInfo);

                case FightActorAIType.FightActorAIType_CardDefault:
                    return new FightActor.FightActorAICardDefault(actor, confInfo);

                case FightActorAIType.FightActorAIType_CardShooter:
                    return new FightActor.FightActorAICardShooter(actor, confInfo);

                case FightActorAIType.FightActorAIType_CardHealer:
                    return new FightActor.FightActorAICardHealer(actor, confInfo);

                // The four PVP types come from classes nested in PvpCardFightActor; the six
                // monster and card types above come from classes nested in FightActor.
                case FightActorAIType.FightActorAIType_PvpCardAttacker:
                    return new PvpCardFightActor.PvpFightActorAICardAttacker(actor, confInfo);

                case FightActorAIType.FightActorAIType_PvpCardDefender:
                    return new PvpCardFightActor.PvpFightActorAICardDefender(actor, confInfo);

                case FightActorAIType.FightActorAIType_PvpCardHealer:
                    return new PvpCardFightActor.PvpFightActorAICardHealer(actor, confInfo);

                case FightActorAIType.FightActorAIType_PvpCardShooter:
                    return new PvpCardFightActor.PvpFightActorAICardShooter(actor, confInfo);
            }

            // An AIType with no case here gives null rather than an exception, so a caller that
            // stores the result, as the MonsterFightActor constructor does, ends up holding a null
            // AI.
            return null;
        }
    }
}
