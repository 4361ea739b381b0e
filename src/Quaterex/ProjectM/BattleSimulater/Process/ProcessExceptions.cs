/*
 * Exception types for fight processes, each carrying the data needed to diagnose its failure: the
 * animation and process type whose data was not found, the process and its source when a skill
 * cast ends, and the offending active skill config.
 */
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    public class ProcessDataNotFoundException : Quaterex.ProjectM.LogicData.ProjectMException
    {
        public string AnimationName;
        public FightProcessType ProcessType;

        public ProcessDataNotFoundException(string message, string animationName, FightProcessType processType) : base(message)
        {
            AnimationName = animationName;
            ProcessType = processType;
        }
    }

    public class LocalProcessWhenSkillCastEndException : Quaterex.ProjectM.LogicData.ProjectMException
    {
        public ProcessBase Process;
        public ProcessSource ProcessSource;

        public LocalProcessWhenSkillCastEndException(string message, ProcessBase process, ProcessSource source)
            : base(message)
        {
            Process = process;
            ProcessSource = source;
        }
    }

    public class InvalidSkillParamException : Quaterex.ProjectM.LogicData.ProjectMException
    {
        public ConfActiveSkillInfo ConfSkillInfo;

        public InvalidSkillParamException(string message, ConfActiveSkillInfo confSkillInfo) : base(message)
        {
            ConfSkillInfo = confSkillInfo;
        }
    }
}
