/*
 * Card limits: star thresholds for selling, sacrifice, rebirth and decomposition, plus the slot
 * counts that size CardInfo's equipment, kongfu and link arrays.
 */
using System;

namespace Quaterex.ProjectM.LogicData
{
    public static partial class ConstDefine
    {
        public static UInt16 CardEvolutionLevelMax = 10;
        public static Int32 CardSellStarMax = 2;
        public static Int32 CardSacrificeStarMin = 3;
        public static Int32 CardRebornStarMin = 3;
        public static Int32 BattleTeamArraySizeMax = 5;
        public static Int32 EquipSellStarMax = 2;
        public static Int32 EquipDecomposeStarMin = 3;
        public static Int32 KongfuDecomposeStarMin = 3;
        public static Int32 CardEquipMax = 3;
        public static Int32 CardKongfuMax = 3;
        public static Int32 KongfuReformStarMin = 3;
        public static Int32 PVPSkillBallPreNtfTime = 1200;
        /// <summary>
        /// CardInfo writes link slot i for config entry i, so these caps bound how many links one
        /// card config may list.
        /// </summary>
        public static Int32 CardEquipLinkMax = 2;
        public static Int32 CardKongfuLinkMax = 2;
        public static Int32 CardCardLinkMax = 3;
    }
}
