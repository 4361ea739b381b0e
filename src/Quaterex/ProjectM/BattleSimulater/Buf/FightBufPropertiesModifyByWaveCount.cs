/*
 * Scales a property buf by the current wave of a PVE battle, and TestPropertiesCond always passes.
 * GetPropertiesById multiplies the base value by CurrWaveIndex, or by CurrWaveIndex + 1 when
 * ParamList[0] is nonzero.
 */
using System;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    class FightBufPropertiesModifyByWaveCount : FightBufPropertiesModify
    {
        
        // (false - 0) 第一波前，保持第零波强度.
        // (true  - 1) 第一波前，按第一波强度计算属性变化
        private bool _startFromFirstWave = false;

        public FightBufPropertiesModifyByWaveCount(
			Config.ConfBufInfo confBufInfo, 
			UInt64 instanceId,
            bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            _startFromFirstWave = m_confBufInfo.ParamList[0] == 0 ? false : true;
            funTestPropertiesCond = TestPropertiesCond;
        }

        internal override int GetPropertiesById(Config.PropertiesId propertiesId, out bool stable)
        {
            // Outside a PveBattle the multiplier stays fixed at 1 or 0, depending on the flag.
            int waveIndex = _startFromFirstWave ? 1 : 0;
            if (m_battle is PveBattle)
            {
                // With CurrWaveIndex at 2 and a base value of 10, the result is 30 when the flag
                // is set and 20 when it is not.
                waveIndex = _startFromFirstWave ? (m_battle as PveBattle).CurrWaveIndex + 1 : (m_battle as PveBattle).CurrWaveIndex;
            }
            
            return base.GetPropertiesById(propertiesId, out stable) * waveIndex;
        }

        protected bool TestPropertiesCond()
        {
            return true;
        }
    }

}
