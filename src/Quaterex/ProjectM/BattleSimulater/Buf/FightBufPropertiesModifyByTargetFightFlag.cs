/*
 * Applies a property buf only against targets whose fight flags match the bit set configured in
 * ParamList[0]. Untargeted queries return 0 and report stable. GetPropertiesByIdWithTarget returns
 * the base class's value when destActor.TestFightFlag accepts the bit set, and 0 otherwise.
 */
using System;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    class FightBufPropertiesModifyByTargetFightFlag : FightBufPropertiesModify
    {
        private UInt32 m_fightFlagBitSet;

        public FightBufPropertiesModifyByTargetFightFlag(
			Config.ConfBufInfo confBufInfo, 
			UInt64 instanceId,
            bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_fightFlagBitSet = (UInt32) m_confBufInfo.ParamList[0];
        }

        internal override int GetPropertiesById(Config.PropertiesId propertiesId, out bool stable)
        {
            stable = true;
            return 0;
        }

        internal override int GetPropertiesByIdWithTarget(Config.PropertiesId propertiesId, FightActor destActor)
        {
            if (destActor.TestFightFlag(m_fightFlagBitSet))
            {
                bool stable;
                // The stable flag from the base call is dropped, because this overload has no out
                // parameter to pass it through.
                return base.GetPropertiesById(propertiesId, out stable);
            }

            return 0;
        }
    }
}
