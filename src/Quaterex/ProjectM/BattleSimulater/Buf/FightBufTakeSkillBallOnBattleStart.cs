/*
 * Holds three weights read from the buf config in a public list for other code to read. The buf
 * itself adds no behaviour.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
	class FightBufTakeSkillBallOnBattleStart : FightBuf
	{
		public List<Int32> SkillBallWeightList = new List<Int32>();

		
		// Param[0-2]  召唤石类型的权重
		public FightBufTakeSkillBallOnBattleStart(
			Config.ConfBufInfo confBufInfo, 
			UInt64 instanceId,
            bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
		{
			// The config must supply at least three parameters, and the list keeps the same order
			// as the parameters.
			SkillBallWeightList.Add(m_confBufInfo.ParamList[0]);
			SkillBallWeightList.Add(m_confBufInfo.ParamList[1]);
			SkillBallWeightList.Add(m_confBufInfo.ParamList[2]);
		}
	}
}
