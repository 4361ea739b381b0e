/*
 * Builds buff instances from a config id. It looks up the ConfBufInfo row, picks the FightBuf
 * subclass that matches the row's BuffType, and gives each new instance an id from a counter
 * shared by the whole process. An unknown config id throws InvalidConfIdException, while
 * BufTemplateType_ActiveSkillEvolution and any type without a case return null, so callers must
 * handle a null result. Several subclass constructors check their ParamList and throw
 * ProjectMException, which passes out of CreateFightBuf unchanged. The returned buff has not had
 * OnAttach or OnActive called on it yet.
 */
using System;
using System.Threading;


using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    /// <summary>
    /// Buf工厂类 NOTE:(为了方便查阅每组代码注释的多少代表了该组代码的重要程度)
    /// </summary>
    public static class FightBufFactory
    {
        /// <summary>
        /// Shared by every buff created in the process; it starts at 0, so the first id handed out
        /// is 1.
        /// </summary>
        private static Int64 _buffIdSeed = 0;

        /// <summary>
        /// canBeRemove is passed unchanged to the buff; false makes it never expire by time.
        /// </summary>
        public static FightBuf CreateFightBuf(int bufId, bool canBeRemove = true)
        {
            ConfBufInfo conf = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetBufInfo(bufId);
            // A missing row stops creation here, before any instance id is consumed.
            if (conf == null)
            {
                throw new InvalidConfIdException("invalid bufId", bufId);
            }

            // 将Buf的作用效果组装起来，就形成了该Buf的主干内容。
            // 有了Buf的主干内容，就可以为Buf分配一个Id。
            // 最后将Buf附加到角色身上。
            switch (conf.BuffType)
            {
                // This type breaks out of the switch and ends with the null return below.
                case BufTemplateType.BufTemplateType_ActiveSkillEvolution:
                    // NOTE: 已经不兼容策划对技能进化的思路了
                    break;
                case BufTemplateType.BufTemplateType_AttachBuf2SelfOnActiveSkill: // [幸运一击，护盾附加]
                    // Ids are allocated only inside matched cases, so null results never consume
                    // one.
                    return new FightBufAttachBuf2SelfOnActiveSkill(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_AttachBuf2SelfOnFriendKill:
                    return new FightBufAttachBuf2SelfOnFriendKill(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_AttachBuf2TargetOnActiveSkill:
                    return new FightBufAttachBuf2TargetOnActiveSkill(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_AttachBuf2TargetOnCritcalAttack:
                    return new FightBufAttachBuf2TargetOnCritcalAttack(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_AttachBuf2TargetOnNormalAttack:
                    return new FightBufAttachBuf2TargetOnNormalAttack(conf, AllocBufId(), canBeRemove);

                case BufTemplateType.BufTemplateType_DamageOverTime: // [持续伤害]
                    return new FightBufDamageOverTime(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_FriendPropertiesModify:
                    // Its constructor reads at least four ParamList entries, plus a fifth if
                    // present.
                    return new FightBufFriendPropertiesModify(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_Heal2HpLowOnWaveStart:
                    return new FightBufHeal2HpLowOnWaveStart(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_Heal2SelfOnWaveStart:
                    return new FightBufHeal2SelfOnWaveStart(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_Heal2TeamOnWaveStart:
                    return new FightBufHeal2TeamOnWaveStart(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_HealOverTime: // [周期性回血]
                    return new FightBufHealOverTime(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PenetrateShoot:          
                    return new FightBufPenetrateShoot(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModify: // [属性修改]
                    return new FightBufPropertiesModify(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyByBossWave:
                    return new FightBufPropertiesModifyByBossWave(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyByFightFlag:
                    return new FightBufPropertiesModifyByFightFlag(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyByFriendKill:
                    return new FightBufPropertiesModifyByFriendKill(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyByHpCond:
                    return new FightBufPropertiesModifyByHpCond(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyByKill:
                    return new FightBufPropertiesModifyByKill(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyByKillCount:
                    return new FightBufPropertiesModifyByKillCount(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyByTargetFightFlag:
                    return new FightBufPropertiesModifyByTargetFightFlag(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyByWaveCount:
                    return new FightBufPropertiesModifyByWaveCount(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyUntilOnHitCount: // [命中修改]
                    return new FightBufPropertiesModifyUntilOnHitCount(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyWhenMoveIdle:
                    return new FightBufPropertiesModifyWhenMoveIdle(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_TakeSkillBallOnBattleStart:
                    return new FightBufTakeSkillBallOnBattleStart(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_TakeSkillBallOnKill:
                    return new FightBufTakeSkillBallOnKill(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_Vampire:
                    return new FightBufVampire(conf, AllocBufId(), canBeRemove);

                case BufTemplateType.BufTemplateType_PropertiesModifyByCharacterSex:
                    return new FightBufPropertiesModifyByCharacterSex(conf, AllocBufId(), canBeRemove);
                case BufTemplateType.BufTemplateType_PropertiesModifyByTargetSex:
                    return new FightBufPropertiesModifyByTargetSex(conf, AllocBufId(), canBeRemove);
                // Types with no case reach the same null return.
                default:
                    break;

            }
            return null;
        }

        private static ulong AllocBufId()
        {
            // Interlocked.Increment makes the increment and the read one atomic step, so buffs
            // created on different threads still get distinct ids. The signed 64-bit result is
            // then reinterpreted as unsigned.
            return (UInt64)Interlocked.Increment(ref _buffIdSeed);
        }
    }
}
