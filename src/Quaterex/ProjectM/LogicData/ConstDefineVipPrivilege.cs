/*
 * Highest VIP level, kept as a value of the partial ConstDefine.
 */
using System;

namespace Quaterex.ProjectM.LogicData
{
    public static partial class ConstDefine
    {
        public static Int32 VIPLevelMax = 10;
    }
}
