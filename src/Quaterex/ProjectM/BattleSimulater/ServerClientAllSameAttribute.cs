using System;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// Marks code that the server runs unchanged to re-simulate a battle; it must stay the same on
    /// both sides.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class ServerClientAllSameAttribute : Attribute
    {
    }
}
