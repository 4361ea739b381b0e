/*
 * Keeps a buf on its targets while a sing process runs and takes it off when the skill ends. The
 * constructor rejects configurations whose buf is missing, has a nonzero lifetime or does not
 * replace the same buf, and reads the sing duration from the first parameter. OnStart starts the
 * sing process and fires the first-cast hook at once rather than on a hit. Every sing hit
 * recalculates targets and attaches the buf to those without it; OnSkillEnd recalculates again and
 * tries to detach it.
 */
using System.Collections.Generic;

using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    class ActiveSkillSing : ActiveSkill
    {
        /// <summary>
        /// Sing duration from ParamList[0], handed to the sing process when it starts.
        /// </summary>
        protected int m_singTime;

        public ActiveSkillSing(ConfActiveSkillInfo confSkillInfo, FightActorNs.FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle, 0)
        {
            ConfBufInfo bufInfo = LogicDataHelper.ConfigDataLoader.GetBufInfo(confSkillInfo.BufId);
            if (bufInfo == null)
            {
                throw new ProjectMException(string.Format("Construct new ActiveSkillSing failed! skillId={0}, reason: buff == null", confSkillInfo.ActiveSkillId.ToString()));
            }

            // A lifetime of 0 is required because this skill removes the buf itself in OnSkillEnd.
            if (bufInfo.BufLifeTime != 0)
            {
                throw new ProjectMException(string.Format("Construct new ActiveSkillSing failed! skillId={0}, reason: buff.BufLifeTime != 0", confSkillInfo.ActiveSkillId.ToString()));
            }

            if (!bufInfo.IsReplaceSameBuf)
            {
                throw new ProjectMException(string.Format("Construct new ActiveSkillSing failed! skillId={0}, reason: buff.IsReplaceSameBuf == false", confSkillInfo.ActiveSkillId.ToString()));
            }

            // ParamList must hold at least one entry or construction throws.
            m_singTime = m_confActiveSkillInfo.ParamList[0];
        }

        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            if (!base.OnStart(direction, preferTarget))
            {
                return false;
            }

            ProcessSing castProcess = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.FightProcessType_Sing, null) as ProcessSing;
            castProcess.SetupBeforeStart(m_direction, m_singTime);
            this.StartProcess(castProcess);

            // Fired right after the process starts, not from a hit event as in the other skills.
            this.OnCasttingProcessFirstTriger();
            return true;
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            if (process.ProcessType == FightProcessType.FightProcessType_Sing)
            {
                // Every OnHit index is handled, not only index 0, so each pulse of the sing
                // process refreshes the targets.
                if (eventType == ProcessEventType.OnHit)
                {
                    // Recalculated on every pulse so actors that became targets since the last
                    // pulse also receive the buf.
                    TargetCtxx.RecalcTargets();
                    List<FightActor> selectedTargets = this.TargetCtxx.GetTargetsStored();

                    foreach (FightActor target in  selectedTargets)
                    {                        
                        // Actors that already carry the buf are skipped, so repeated pulses never
                        // attach a second copy.
                        var oldBuf = target.GetFirstBufByBufId(m_confActiveSkillInfo.BufId);
                        if (oldBuf == null)
                        {
                            target.OnProcessEventOnAttachBuf(m_ownerFightActor, this, m_confActiveSkillInfo.BufId);
                        }
                    }
                }
            }
        }

        protected override void OnSkillEnd()
        {
            // Returns early once the skill has ended, so the detach runs once.
            if (this.IsSkillEnd)
            {
                return;
            }

            // Recalculated so the detach list reflects the targets at the moment the skill ends.
            TargetCtxx.RecalcTargets();
            List<FightActor> selectedTargets = this.TargetCtxx.GetTargetsStored();

            foreach (FightActor target in selectedTargets)
            {
                target.OnProcessEventOnTryDetachBuf(m_ownerFightActor, this, m_confActiveSkillInfo.BufId);
            }

            base.OnSkillEnd();
        }
    }
}
