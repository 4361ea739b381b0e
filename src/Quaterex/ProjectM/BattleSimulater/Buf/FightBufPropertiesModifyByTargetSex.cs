/*
 * Applies a property buf only against targets of a configured sex, given by ParamList[0], which
 * the constructor requires to be 1 or 2. Untargeted queries return 0 and report stable. Targeted
 * queries compare the setting with a card actor's CharacterSex or a monster actor's MonsterSex,
 * and return the base class's value on a match.
 */
using System;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    class FightBufPropertiesModifyByTargetSex : FightBufPropertiesModify
    {
        private Int32 m_effectSex;

        public FightBufPropertiesModifyByTargetSex(
            Config.ConfBufInfo confBufInfo, 
            UInt64 instanceId,
            bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_effectSex = confBufInfo.ParamList[0];
            // Any other value, including 0, throws during construction, so the buf is never
            // created with a setting that no actor could match.
            if (m_effectSex != 1 && m_effectSex != 2)
            {
                throw new ProjectMException("create FightBufPropertiesModifyByTargetSex failed: ConfBufInfo.ParamList[0] must be 1 or 2");
            }
        }

        internal override int GetPropertiesById(Config.PropertiesId propertiesId, out bool stable)
        {
            stable = true;
            return 0;
        }

        internal override int GetPropertiesByIdWithTarget(PropertiesId propertiesId, FightActor destActor)
        {
            // An actor that is neither a CardFightActor nor a MonsterFightActor always gets 0.
            if ((destActor is CardFightActor && ((CardFightActor) destActor).CardInfo.ConfCardInfo.CharacterSex == m_effectSex) ||
                (destActor is MonsterFightActor && (((MonsterFightActor) destActor).ConfMonsterInfo.MonsterSex == m_effectSex)))
            {
                bool stable;
                return base.GetPropertiesById(propertiesId, out stable);
            }
            else
            {
                return 0;
            }
        }
    }
}
