/*
 * Integer combat formulas in which rate terms are per myriad, so 10000 means 100% and a modifier
 * of 1500 adds 15%. Each one computes in Int64 and clamps the result: stats, damage and heals
 * floor at 1, while speed, cooldowns, crit and hit rate floor at 0. Integer division truncates at
 * each step, so the order of multiplying and dividing changes results.
 */
using System;

namespace Quaterex.ProjectM.LogicData
{
    //战斗公式定义
    public static class Formula
    {
        /// <summary>
        /// Priority multiplier first, then flat add, then general multiplier, then the companion
        /// share, e.g. hp 1000, priority 1000, add 200, multi 500, companion 100: 1000 × 11000 /
        /// 10000 = 1100, + 200 = 1300, × 10500 / 10000 = 1365, + 100 = 1465.
        /// </summary>
        public static Int32 CalcHPMaxFinal(Int64 hp, Int64 hpPriorityMulti, Int64 hpMulti, Int64 hpAdd, Int64 accompanyhpAdd)
        {
            Int32 ret = (Int32)((hp * (10000 + hpPriorityMulti) / 10000 + hpAdd) * (10000 + hpMulti) / 10000 + accompanyhpAdd);

            return ret <= 0 ? 1 : ret;
        }

        public static Int32 CalcAttackFinal(Int64 attack, Int64 attackPriorityMulti, Int64 AttackMulti, Int64 attackAdd, Int64 accompanyAttackAdd)
        {
            Int32 ret = (Int32)((attack * (10000 + attackPriorityMulti) / 10000 + attackAdd) * (10000 + AttackMulti) / 10000 + accompanyAttackAdd);
            return ret <= 0 ? 1 : ret;
        }

        public static Int32 CalcDefendFinal(Int64 defend, Int64 defendPriorityMulti, Int64 defendMulti, Int64 defendAdd)
        {
            Int32 ret = (Int32)((defend * (10000 + defendPriorityMulti) / 10000 + defendAdd) * (10000 + defendMulti) / 10000);
            return ret <= 0 ? 1 : ret;
        }

        public static Int32 CalcSpeedFinal(Int64 initSpeed, Int64 MoveSpeedMultiInit, Int64 MoveSpeedMulti)
        {
            Int32 ret = (Int32)((initSpeed) * (10000 + MoveSpeedMultiInit) / 10000 * (10000 + MoveSpeedMulti) / 10000);
            return ret <= 0 ? 0 : ret;
        }

        /// <summary>
        /// A positive attackSpeedMulti shortens the cooldown: initCD 1000 with multis 0 and 2000
        /// gives 1000 × 10000 / 10000 × 8000 / 10000 = 800; at 10000 or more it reaches 0.
        /// </summary>
        public static Int32 CalcNormalAttackCD(Int64 initCD, Int64 initSpeedMulti, Int64 attackSpeedMulti)
        {
            Int32 ret = (Int32)(initCD * (10000 + initSpeedMulti) / 10000 * (10000 - attackSpeedMulti) / 10000);
            return ret <= 0 ? 0 : ret;
        }

        public static Int32 CalcNormalHealCD(Int64 initCD, Int64 initSpeedMulti, Int64 attackSpeedMulti)
        {
            Int32 ret = (Int32)(initCD * (10000 + initSpeedMulti) / 10000 * (10000 - attackSpeedMulti) / 10000);
            return ret <= 0 ? 0 : ret;
        }

        public static Int32 CalcCriticalFinal(Int64 initCriticalRate, Int64 criticalRateAdd)
        {
            Int32 ret = (Int32)(initCriticalRate + criticalRateAdd);
            return ret <= 0 ? 0 : ret;
        }

        /// <summary>
        /// Base is a tenth of attack minus defence, scaled by the combined multipliers, plus a
        /// tenth of the flat adds, e.g. attack 1000, defence 400 and zero modifiers give 60. A
        /// normal hit scales by skillPower (10000 keeps 60), a critical uses the two crit
        /// multipliers instead and ignores skillPower, and an active skill applies skillPower then
        /// its own multipliers (15000 gives 90). Defence above attack makes the base negative and
        /// clamps to 1.
        /// </summary>
        public static Int32 CalcDamage(Int64 srcAttackFinal, Int64 srcDamageAdd, Int64 srcDamageMulti, Int64 srcDamageMultiOnActiveSkill, Int64 srcCriticalDamageMulti, Int64 srcInitCriticalDamageMulti, Boolean isActiveSkill, Boolean isCritical, Int64 skillPower, Int64 destDefendFinal, Int64 destDamageRecvMulti, Int64 destDamageRecvMultiOnActiveSkill, Int64 destDamageRecvAdd)
        {
            Int64 ret = (srcAttackFinal - destDefendFinal) / 10
                         * (10000 + (destDamageRecvMulti + srcDamageMulti)) / 10000
                         + (srcDamageAdd + destDamageRecvAdd) / 10;
            if (!isActiveSkill)
            {
                if (isCritical)
                {
                    ret = ret
                          * (10000 + srcCriticalDamageMulti) / 10000
                          * (10000 + srcInitCriticalDamageMulti) / 10000;
                }
                else
                {
                    ret = ret * skillPower / 10000;
                }
            }
            else
            {
                ret = ret
                    * skillPower / 10000
                    * (10000 + srcDamageMultiOnActiveSkill + destDamageRecvMultiOnActiveSkill) / 10000;
            }

            return (Int32)(ret <= 0 ? 1 : ret);
        }

        public static Int32 CalcDamageByRangeDamageRecvMulti(Int64 damage, Int64 rangeDamageRecvMulti)
        {
            Int32 ret = (Int32)(damage * (10000 + rangeDamageRecvMulti) / 10000);
            return ret <= 0 ? 1 : ret;
        }

        /// <summary>
        /// Starts at 100%: hit 500 against dodge 1500 gives 9000, i.e. 90%.
        /// </summary>
        public static Int32 CalcHitRate(Int64 srcHitAdd, Int64 destDodgeAdd)
        {
            Int32 ret = (Int32)(10000 + srcHitAdd - destDodgeAdd);
            return ret <= 0 ? 0 : ret;
        }

        /// <summary>
        /// Base heal is a 25th of attack plus the flat add, e.g. attack 1000 gives 40; skillPower
        /// and its multiplier apply only to active skills, so 20000 doubles it to 80.
        /// </summary>
        public static Int32 CalcHeal(Int64 srcAttackFinal, Int64 srcDamageAdd, Int64 srcDamageMultiOnActiveSkill, Int64 srcHealMulti, Boolean isActiveSkill, Int64 skillPower, Int64 destHealRecvMulti)
        {
            Int64 ret = (srcAttackFinal / 25 + srcDamageAdd)
                        * (10000 + srcHealMulti) / 10000
                        * (10000 + destHealRecvMulti) / 10000;
            if (isActiveSkill)
            {
                ret = ret * skillPower / 10000
                      * (10000 + srcDamageMultiOnActiveSkill) / 10000;
            }

            return (Int32)(ret <= 0 ? 1 : ret);
        }

        public static Int32 CalcHotHeal(Int64 srcAttackFinal, Int64 srcDamageAdd, Int64 srcHealMulti, Int64 srcBufHotValue, Int64 destHealRecvMulti)
        {
            Int32 ret = (Int32)((srcAttackFinal + srcDamageAdd) * srcBufHotValue / 10000 / 25 *
                                (10000 + srcHealMulti) / 10000
                                * (10000 + destHealRecvMulti) / 10000);
            return ret <= 0 ? 1 : ret;
        }

        /// <summary>
        /// The buff value takes a per-myriad share of attack plus add, then a tenth of that, e.g.
        /// attack 1000 at value 5000 gives 500 / 10 = 50 before multipliers; CalcHotHeal does the
        /// same with a 25th.
        /// </summary>
        public static Int32 CalcDotDamage(Int64 srcAttackFinal, Int64 srcDamageAdd, Int64 srcDamageMulti, Int64 srcBufDotValue, Int64 destDamageRecvMulti)
        {
            Int32 ret = (Int32)((srcAttackFinal + srcDamageAdd) * srcBufDotValue / 10000 / 10 *
                                (10000 + srcDamageMulti) / 10000
                                * (10000 + destDamageRecvMulti) / 10000);
            return ret <= 0 ? 1 : ret;
        }
    }
}
