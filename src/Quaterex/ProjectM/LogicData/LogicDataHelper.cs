/*
 * Global config loader read by CardInfo; null until something assigns it.
 */
namespace Quaterex.ProjectM.LogicData
{
    public class LogicDataHelper
    {
        public static ConfigDataLoader.IConfigDataLoader ConfigDataLoader = null;
    }
}
