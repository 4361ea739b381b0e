/*
 * Base for property buffs whose config values may apply only under a condition. Subclasses set
 * funTestPropertiesCond in their constructors, and GetPropertiesById filters the config value
 * through it.
 */
using System;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    using Quaterex.ProjectM.LogicData;
    using Quaterex.ProjectM.Config;

    // 一般的属性修改类型的Buf
    internal class FightBufPropertiesModify : FightBuf
    {
        protected Func<bool> funTestPropertiesCond; // 由子类创建后赋值

        public FightBufPropertiesModify(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {  
        }

        internal override int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            stable = true;
            int value = 0;
            bool subStable;
            value = base.GetPropertiesById(propertiesId, out subStable);
            // A zero value skips the condition and stays stable. A nonzero value with a condition
            // marks the result unstable, since the condition can change as the battle goes on, and
            // yields 0 when the condition fails.
            if (value != 0)
            {
                if (funTestPropertiesCond != null) 
                { 
                    stable = false; 
                    return (funTestPropertiesCond() ? value : 0);
                }
                else
                {
                    return value; 
                }
                
            }
            return 0;
        }
    }
}
