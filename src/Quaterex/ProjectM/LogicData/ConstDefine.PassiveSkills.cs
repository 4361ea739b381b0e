/*
 * Upper bound on passive skill count, kept in the partial ConstDefine.
 */
using System;

namespace Quaterex.ProjectM.LogicData
{
    public static partial class ConstDefine
    {
        public static Int32 PassiveSkillCountMax = 10;
    }
}
