/*
 * Sentinel ids meaning no reference; a passive skill id equal to PassiveSkillIdInvalid becomes a
 * null placeholder in CardInfo's passive list.
 */
using System;

namespace Quaterex.ProjectM.LogicData
{
    public static partial class ConstDefine
    {
        public static Int32 PropertiesIdInvalid = 0;
        public static Int32 CommonAnimationIdInvalid = 0;
        public static Int32 PropertiesGrowsTemplateIdInvalid = 0;
        public static UInt16 ActiveSkillIdInvalid = 0;
        public static UInt16 BufIdInvalid = 0;
        public static Int32 AiInfoIdInvalid = 0;
        public static UInt16 PassiveSkillIdInvalid = 0; // 被动技能可以为0
    }
}
