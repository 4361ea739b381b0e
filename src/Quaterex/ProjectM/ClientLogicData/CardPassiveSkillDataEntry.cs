/*
 * Plain data for one card passive skill: its id, the evolution that unlocks it, display text and
 * two icon paths.
 */
using UnityEngine;

namespace Quaterex.ProjectM.ClientLogicData
{
	public class CardPassiveSkillDataEntry
	{
		public int skillId;
		public int unlockEvolution;

		public string skillName;
		public string skilldescription;
		public string skillIconPath;
		public string skillIconPathUnLock;
	}
}
