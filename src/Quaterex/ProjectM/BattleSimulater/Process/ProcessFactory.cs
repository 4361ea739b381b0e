/*
 * Builds the process object for a fight process type, handing the owning actor and source to the
 * matching concrete process class. Only the casting-effect and falling-object-effect processes
 * receive the effect string.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    public static class ProcessFactory
    {
        public static ProcessBase CreateProcess(FightActor owner, ProcessSource source, FightProcessType processType, string effect = null)
        {
            switch (processType)
            {
                case FightProcessType.FightProcessType_Slash:
                    return new ProcessSlash(owner, source);
                case FightProcessType.FightProcessType_SlashCritical:
                    return new ProcessSlashCritical(owner, source);
                case FightProcessType.FightProcessType_SlashTwice:
                    return new ProcessSlashTwice(owner, source);
                case FightProcessType.FightProcessType_Shoot:
                    return new ProcessShoot(owner, source);
                case FightProcessType.FightProcessType_ShootCritical:
                    return new ProcessShootCritical(owner, source);
                case FightProcessType.FightProcessType_Charge:
                    return new ProcessCharge(owner, source);
                case FightProcessType.FightProcessType_Sing:
                    return new ProcessSing(owner, source);
                // Delay has no process object, so callers must accept null here as well as for any
                // type not listed.
                case FightProcessType.FightProcessType_Delay:
                    return null;
                case FightProcessType.FightProcessType_Heal:
                    return new ProcessHeal(owner, source);
                case FightProcessType.FightProcessType_FlyObject:
                    return new ProcessFlyObject(owner, source);
                case FightProcessType.FightProcessType_CastMagic:
                    return new ProcessCastMagic(owner, source);
                case FightProcessType.FightProcessType_MultiSlash:
                    return new ProcessMultiSlash(owner, source);
                case FightProcessType.FightProcessType_ShootToSky:
                    return new ProcessShootToSky(owner, source);
                // effect defaults to null and is passed through unchanged to these two
                // constructors.
                case FightProcessType.FightProcessType_CastingEffect:
                    return new ProcessCastingEffect(owner, source, effect);
                case FightProcessType.FightProcessType_FallingObjectEffect:
                    return new ProcessFallingObjectEffect(owner, source, effect);
                case FightProcessType.FightProcessType_PowerMeleeAttack:
                    return new ProcessPowerMeleeAttack(owner, source);
                case FightProcessType.FightProcessType_PowerRangeAttack:
                    return new ProcessPowerRangeAttack(owner, source);
            }
            return null;
        }
    }
}
