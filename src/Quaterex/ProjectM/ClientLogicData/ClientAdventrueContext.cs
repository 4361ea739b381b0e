/*
 * Holds the client's copy of one adventure run: counters, current level and event, pending PVE
 * fight settings, rewards and a bitmask of level bonuses already taken. RefreshData resets most of
 * this for a new run, and the config getters look up level and event records by CurrentLevel and
 * CurrentEvent through LogicDataHelper.ConfigDataLoader.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.ClientLogicData
{
    public class ClientAdventrueContext
    {
        public int RefreshCountLeftNum;
        public int RebornCountLeftNum;
        public int Honour;
        public int CurrentLevel;
        public AdventrueState State;
        public AdventrueRoadType CurrentRoadType;
        public AdventrueEventType CurrentEvent;
        public int PveLevelId;
        public int PveMonsterLevel;
        public List<KeyValuePair<AdventrueRoadType, AdventrueEventType>> RoadEventList = new List<KeyValuePair<AdventrueRoadType, AdventrueEventType>>();
        public List<int> PveExtraBuf = new List<int>();
        public List<int> HonourBufList = new List<int>();
        public int PveDifficulty;
        public List<ProDropItemInfo> RewardItemList = new List<ProDropItemInfo>();
        public int RewardBufId;
        public int RewardHonour;
        public int FightHonour;
        public int FightStar;
        public List<int> HonourExchangeBufList = new List<int>();
        /// <summary>
        /// CheckHasValidBoxReward reads bit n (n being a level number from 1 upward) as the taken
        /// flag for that level's box, so bit 0 is never read.
        /// </summary>
        public long BonusTaken;

        public ClientAdventrueContext()
        {
            RefreshCountLeftNum = 0;
            RebornCountLeftNum = 0;
            Honour = 0;
            CurrentLevel = 0;
            State = AdventrueState.AdventrueState_None;
            CurrentEvent = AdventrueEventType.AdventrueEventType_Invalid;
            PveLevelId = 0;
            PveMonsterLevel = 0;
            PveDifficulty = 0;
            RewardBufId = 0;
            RewardHonour = 0;
            FightHonour = 0;
            // FightStar starts at 1 rather than 0, both here and in RefreshData.
            FightStar = 1;
            BonusTaken = 0;
        }

        /// <summary>
        /// Resets per-run state for a new run; RefreshCountLeftNum, CurrentRoadType, RoadEventList
        /// and PveExtraBuf keep their values.
        /// </summary>
        public void RefreshData()
        {
            RebornCountLeftNum = 0;
            Honour = 0;
            CurrentLevel = 0;
            State = AdventrueState.AdventrueState_None;
            CurrentEvent = AdventrueEventType.AdventrueEventType_Invalid;
            PveLevelId = 0;
            PveMonsterLevel = 0;
            HonourBufList.Clear();
            PveDifficulty = 0;
            RewardItemList.Clear();
            RewardBufId = 0;
            RewardHonour = 0;
            FightHonour = 0;
            FightStar = 1;
            HonourExchangeBufList.Clear();
            BonusTaken = 0;
        }

        /// <summary>
        /// Finds the next multiple of 5 strictly above CurrentLevel: 7 gives 7 + (5 - 2) = 10,
        /// while 10 gives 15 and 0 gives 5.
        /// </summary>
        public ConfAdventrueLevelInfo GetNextSpecialPointInfo()
        {
            if(CurrentLevel % 5 == 0)
            {
                return LogicDataHelper.ConfigDataLoader.GetAdventrueLevelInfo(CurrentLevel + 5);
            }
            else
            {
                return LogicDataHelper.ConfigDataLoader.GetAdventrueLevelInfo(CurrentLevel + (5 - CurrentLevel % 5));
            }

        }

		/// <summary>
		/// Returns true at the first level from 1 to CurrentLevel whose config has Content entries
		/// and whose BonusTaken bit is clear. Levels with no config or empty Content are skipped,
		/// and a CurrentLevel of 0 returns false without any lookup.
		/// </summary>
		public bool CheckHasValidBoxReward()
		{
			for(int i = 0; i < CurrentLevel; ++i)
			{
				ConfAdventrueLevelInfo info = LogicDataHelper.ConfigDataLoader.GetAdventrueLevelInfo(i + 1);
				if (info == null || info.Content.Count == 0)
				{
					continue;
				}
				// The shift is done on a long, so levels up to 63 can be read correctly and the
				// whole long mask is reachable.
				if (CurrentLevel >= i + 1 && (BonusTaken & (1L << (i + 1))) == 0)
				{
					return true;
				}
			}
			return false;
		}
		
		public ConfAdventrueEventInfo CurrEventInfo
		{
			get
			{
				// Looked up again on every read, so the result always follows the current value of
				// CurrentEvent.
				var evtInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueEventInfo((int)CurrentEvent);
				return evtInfo;
			}
        }

        public ConfAdventrueLevelInfo CurrLevelInfo
        {
            get
            {
                var evtInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueLevelInfo(CurrentLevel);
                return evtInfo;
            }
        }
    }


}
