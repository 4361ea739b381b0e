/*
 * Conditions a property-modifying buf on the owner's current HP percentage, read from two config
 * parameters: a comparison kind and a threshold. The constructor rejects any threshold outside 1
 * to 100. It then installs TestPropertiesCond as the base class's condition delegate, which
 * compares the owner's CurrHPPercent on every call. GetPropertiesById blanks out every HP-related
 * property and passes all other properties to the base implementation.
 */
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    class FightBufPropertiesModifyByHpCond : FightBufPropertiesModify
    {
        private LogicRelation m_hpLogicRelation;
        private int m_hpCondValue;
        
        public FightBufPropertiesModifyByHpCond(
            ConfBufInfo confBufInfo,
            UInt64 instanceId,
            bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // ParamList[0] is cast to LogicRelation and ParamList[1] is the percent threshold, so
            // the config needs at least two parameters.
            m_hpLogicRelation = (LogicRelation)m_confBufInfo.ParamList[0];
            m_hpCondValue     = m_confBufInfo.ParamList[1];
            if(m_hpCondValue <= 0 || m_hpCondValue > 100)
            {
                throw new ProjectMException("m_hpCondValue <= 0 || m_hpCondValue > 100 in FightBufPropertiesModifyByHpCond");
            }

            funTestPropertiesCond = TestPropertiesCond;
        }
        
        internal override int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            // The four HP property ids always yield 0 and report stable, so this buf never alters
            // HP values, whatever its config says.
            if (propertiesId == PropertiesId.PropertiesId_HP || propertiesId == PropertiesId.PropertiesId_HPAdd ||
                propertiesId == PropertiesId.PropertiesId_HPMulti || propertiesId == PropertiesId.PropertiesId_HPPriorityMulti)
            {
                stable = true;
                return 0;
            }

            return base.GetPropertiesById(propertiesId, out stable);
        }

        protected bool TestPropertiesCond()
        {
            switch (m_hpLogicRelation)
            {
                case LogicRelation.LogicRelation_Equal:
                    return m_ownerFightActor.CurrHPPercent == m_hpCondValue;
                case LogicRelation.LogicRelation_GreaterThan:
                    // Both GreaterThan and LowerThan include the threshold: with a threshold of
                    // 30, either test passes at exactly 30%.
                    return m_ownerFightActor.CurrHPPercent >= m_hpCondValue;
                case LogicRelation.LogicRelation_LowerThan:
                    return m_ownerFightActor.CurrHPPercent <= m_hpCondValue;
            }

            // Any relation value not handled above makes the condition fail.
            return false;
        }
    }
}
