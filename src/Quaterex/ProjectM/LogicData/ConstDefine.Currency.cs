/*
 * Shared count of currency types, kept in the partial ConstDefine class.
 */
namespace Quaterex.ProjectM.LogicData
{
    public static partial class ConstDefine
    {
        public static int CurrencyTypeMax = 10;
    }
}
