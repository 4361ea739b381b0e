using System;

namespace Quaterex.ProjectM.LogicData
{
    public static partial class ConstDefine
    {
        /// <summary>
        /// The team holds 7 cards, and 5 of them fight at a time.
        /// </summary>
        public static Int32 BattleTeamSize = 7;
        public static Int32 BattleTeamFightingCount = 5;
        public static Int32 ProfessionTypeCount = 4;
        public static Int32 SkillBallCountMax = 8;
        /// <summary>
        /// Bit mask applied to debuf flags.
        /// </summary>
        public static UInt32 DebufFightFlag =  0x1F;
        public static Int32 BattleTickFrameTime = 10;
        /// <summary>
        /// Rates and chances are counted out of this many.
        /// </summary>
        public static Int32 PerMyriad = 10000;
    }
}
