/*
 * Holds the client-side state of a DaoChang activity: its phase, start times, ranked team list,
 * challenge counters, and group and grade ids. From that state it works out display data, such as
 * phase end times, date-range text, per-rank rewards, card icon paths, the next opponent and the
 * rank trend. Other code sets the properties, and most methods read CurrentActivityInfo,
 * PlayerList, GradeId and the time config loaded when the object is built, so these must be filled
 * before the getters are used. The player's own entry is found in PlayerList by matching the
 * player context's bjName. Per-grade rank rewards are cached, and the cache is dropped when the
 * activity's ActiveId changes.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.ClientLogicData {
    public class ClientDaoChangActivity {

        /// <summary>
        /// Starts with no activity info, an invalid state and empty lists. Start times are set to
        /// MinValue, while the super-buff end and the challenge recovery time are set to MaxValue.
        /// ChallengeCount, DaoChangInfoAckTime and NeedShowSuperBuffEffect keep their default
        /// values.
        /// </summary>
        public ClientDaoChangActivity () {
            CurrentActivityInfo = null;
            NextActivityInfo = null;
            State = DaoChangActivityState.DaoChangActivityState_Invalid;
            NextActivityStartTime = DateTime.MinValue;
            CurrentActivityStartTime = DateTime.MinValue;
            ApplicationFinished = false;
            PlayerList = new List<ProDaoChangPlayerRankInfo>();

            SuperBuffEndTime = DateTime.MaxValue;

            ReleaseChallengeCount = 0;
            ChallengeCountPurchaseCount = 0;
            ChallengeCountRecoverTime = DateTime.MaxValue;

            DiamondRankList = new List<ProDaoChangPlayerRankInfo>();
            SilverRankList = new List<ProDaoChangPlayerRankInfo>();
            GoldRankList = new List<ProDaoChangPlayerRankInfo>();

            GroupId = 0;
            GradeId = 0;
            TeamIndex = 0;
            TeamUserIdList = new List<string>();
        }

        /// <summary>
        /// 获取当前阶段的结束时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetCurrentStateEndTime() {
            // The reference day is the time the server info was acknowledged, not the local clock,
            // so the fight and rest end times fall on that day.
            DateTime currentDateTime = DaoChangInfoAckTime;
            DateTime stateEndTime = DateTime.MinValue;
            switch (State) {
                case DaoChangActivityState.DaoChangActivityState_Preparing:
                    // The preparing phase ends at the moment the activity starts.
                    stateEndTime = CurrentActivityStartTime;
                    break;
                case DaoChangActivityState.DaoChangActivityState_Application:
                    // The application phase ends ApplicationPeriodDays after the start.
                    stateEndTime = CurrentActivityStartTime.AddDays(_activityTimeConfig.ApplicationPeriodDays);
                    break;
                case DaoChangActivityState.DaoChangActivityState_Fight:
                    // 作战阶段不需要计算时间，只显示时间点
                    stateEndTime = DateTime.Parse(string.Format("{0}/{1}/{2} {3}:00:00", currentDateTime.Year.ToString(), currentDateTime.Month.ToString(), currentDateTime.Day.ToString(), _activityTimeConfig.FightEndTime.ToString()));
                    break;
                case DaoChangActivityState.DaoChangActivityState_Rest:
                    // 歇息阶段不需要计算时间，只显示时间点
                    stateEndTime = DateTime.Parse(string.Format("{0}/{1}/{2} {3}:00:00", currentDateTime.Year.ToString(), currentDateTime.Month.ToString(), currentDateTime.Day.ToString(), _activityTimeConfig.FightStartTime.ToString()));
                    // If the fight start hour has already passed on the acknowledgement day, the
                    // next fight start is the following day. For example, with an acknowledgement
                    // at 23:00 and a FightStartTime of 20, 20:00 is earlier, so the result is
                    // 20:00 on the next day.
                    if (stateEndTime < currentDateTime) {
                        stateEndTime = stateEndTime.AddDays(1);
                    }
                    break;
                case DaoChangActivityState.DaoChangActivityState_Settlement:
                    // Settlement ends after the application, fight and settlement periods have all
                    // passed since the start.
                    stateEndTime = CurrentActivityStartTime.AddDays(_activityTimeConfig.ApplicationPeriodDays).AddDays(_activityTimeConfig.FightPeriodDays).AddDays(_activityTimeConfig.SettlementPeriodDays);
                    break;
                // Invalid or unknown states return DateTime.MinValue.
                default:
                    break;
            }
            return stateEndTime;
        }

        /// <summary>
        /// 获取当前活动结算开始时间
        /// </summary>
        /// <returns>当前活动结算开始时间</returns>
        public DateTime GetCurrentActivitySettlementStartTime () {
            // Settlement starts once both the application and fight periods have passed. For
            // example, 2 application days plus 5 fight days gives the start plus 7 days.
            return CurrentActivityStartTime.AddDays (_activityTimeConfig.ApplicationPeriodDays).AddDays (_activityTimeConfig.FightPeriodDays);
        }

        /// <summary>
        /// Lists every entry of CurrentActivityInfo.RewardInfo, in order, with ItemNum always 0, so
        /// it shows which rewards exist but not their amounts. When an item's details can't be
        /// resolved, an empty ItemType_Invalid entry is added instead, so there is still one result
        /// per config entry.
        /// </summary>
        public List<DaoChangRewardItemInfo> GetCurrentActivityReward () {
            List<DaoChangRewardItemInfo> rewardList = new List<DaoChangRewardItemInfo>();
            foreach (DaoChangActivityInfoRewardInfo rewardItem in CurrentActivityInfo.RewardInfo) {
                string iconPath;
                string name;
                bool isFragment = false;
                if(PlayerContext.GetDetailFromItemIdAndType(rewardItem.Type, rewardItem.Id, out iconPath, out name, ref isFragment)){
                    rewardList.Add(new DaoChangRewardItemInfo() {
                        ItemId = rewardItem.Id,
                        ItemName = name,
                        ItemNum = 0,
                        ItemType = rewardItem.Type,
                        IconPath = iconPath,
                        IsFragment = isFragment
                    });
                }
                else{
                    rewardList.Add(new DaoChangRewardItemInfo() {
                        ItemId = 0,
                        ItemName = string.Empty,
                        ItemNum = 0,
                        ItemType = ItemType.ItemType_Invalid,
                        IconPath = string.Empty,
                        IsFragment = false
                    });
                }
            }

            return rewardList;
        }

        /// <summary>
        /// Returns the rewards for the player's own current rank in the GradeId grade. A team with
        /// Score 0 gets an empty list. If no rank entry matches the key, Find returns a default
        /// pair, and the result is null.
        /// </summary>
        public List<DaoChangRewardItemInfo> GetCurrentActivityRewardWithFightResult() {
            // 没有战斗结果故添加没有奖励
            ProDaoChangPlayerRankInfo playerInfo = GetSelfTeamItemInfo();
            if (playerInfo.Score == 0) {
                return new List<DaoChangRewardItemInfo>();
            }
            var rewardDetailInfo = GetCurrentActivityGradeRewardDetailInfo(GradeId);
            // The keys are 1-based rank positions, which line up with GetSelfTeamRank.
            return rewardDetailInfo.Find(elem => elem.Key == GetSelfTeamRank()).Value;
        }

        /// <summary>
        /// Builds the reward table for a grade. For each entry i in the grade's RankRewardDataList,
        /// it pairs rank i+1 with that rank's shared "ref" rewards and its specific rewards,
        /// leaving out items whose count is 0. The result is cached per grade for the current
        /// ActiveId, and callers get the cached list itself.
        /// </summary>
        public List<KeyValuePair<int, List<DaoChangRewardItemInfo>>> GetCurrentActivityGradeRewardDetailInfo(int gradeId) {
            List<KeyValuePair<int, List<DaoChangRewardItemInfo>>> rewardList;
            // A cache hit needs both the same activity id and an existing entry for this grade.
            if (_currentActivityIdForRewardCache == CurrentActivityInfo.ActiveId && _gradeRewardCache.TryGetValue(gradeId, out rewardList)) {
                return rewardList;
            }
            rewardList = new List<KeyValuePair<int, List<DaoChangRewardItemInfo>>>();
            // When the activity has changed, every cached grade is dropped so that rewards from
            // the old activity are not reused.
            if (_currentActivityIdForRewardCache != CurrentActivityInfo.ActiveId) {
                _currentActivityIdForRewardCache = CurrentActivityInfo.ActiveId;
                _gradeRewardCache.Clear();
            }
            // This list is built once per call, and its ItemNum values are overwritten for each
            // rank, so each rank stores copies rather than these objects.
            var activityFinalRewardList = GetCurrentActivityFinalReward();
            ConfDaoChangActivityGroupInfo currentActivityGroupInfo = LogicDataHelper.ConfigDataLoader.GetDaoChangActivityGroupInfo(gradeId);
            for(int i=0;i<currentActivityGroupInfo.RankRewardDataList.Count;i++) {
                List<DaoChangRewardItemInfo> specRewardList = new List<DaoChangRewardItemInfo>();
                ConfDaoChangRewardDetailData rewardDetailData = LogicDataHelper.ConfigDataLoader.GetDaoChangRewardDetailData(currentActivityGroupInfo.RankRewardDataList[i]);
                foreach (DaoChangRewardDetailDataContent rewardItem in rewardDetailData.Content) {
                    string iconPath;
                    string name;
                    bool isFragment = false;
                    if(PlayerContext.GetDetailFromItemIdAndType(rewardItem.Type, rewardItem.Id, out iconPath, out name, ref isFragment)){
                        specRewardList.Add(new DaoChangRewardItemInfo() {
                            ItemId = rewardItem.Id,
                            ItemName = name,
                            ItemNum = (int)rewardItem.Num,
                            ItemType = rewardItem.Type,
                            IconPath = iconPath,
                            IsFragment = isFragment
                        });
                    }
                    else{
                        specRewardList.Add(new DaoChangRewardItemInfo() {
                            ItemId = 0,
                            ItemName = string.Empty,
                            ItemNum = 0,
                            ItemType = ItemType.ItemType_Invalid,
                            IconPath = string.Empty,
                            IsFragment = false
                        });
                    }
                }

                // RefContent is read in parallel with CurrentActivityInfo.RefRewardInfo: the n-th
                // count belongs to the n-th ref item. For example, a RefContent of [100, 0, 5]
                // keeps items 0 and 2 with counts 100 and 5, and drops item 1. RefContent needs at
                // least as many entries as RefRewardInfo, or the indexer throws.
                for(int rewardItemIndex = 0; rewardItemIndex < activityFinalRewardList.Count; rewardItemIndex++) {
                    DaoChangRewardItemInfo item = activityFinalRewardList[rewardItemIndex];
                    item.ItemNum = (int)(rewardDetailData.RefContent[rewardItemIndex]);
                }

                // Fresh copies are taken because the next rank's loop rewrites ItemNum on the same
                // shared objects.
                List<DaoChangRewardItemInfo> finalRewardList = new List<DaoChangRewardItemInfo>();
                foreach (DaoChangRewardItemInfo item in activityFinalRewardList) {
                    if (item.ItemNum != 0) {
                        finalRewardList.Add(new DaoChangRewardItemInfo() {
                            IconPath = item.IconPath,
                            IsFragment = item.IsFragment,
                            ItemId = item.ItemId,
                            ItemNum = item.ItemNum,
                            ItemName = item.ItemName,
                            ItemType = item.ItemType
                        });
                    }
                }
                // Specific rewards are appended after the shared ones. Zero-count entries are
                // dropped here too, which includes the invalid placeholders.
                finalRewardList.AddRange(specRewardList.FindAll(elem => elem.ItemNum != 0));
                // The first config entry is rank 1, the second is rank 2, and so on.
                rewardList.Add(new KeyValuePair<int, List<DaoChangRewardItemInfo>>(i+1, finalRewardList));
            }
            _gradeRewardCache.Add(gradeId, rewardList);
            return rewardList;
        }

        /// <summary>
        /// 获取作战阶段和休憩阶段持续时间描述
        /// </summary>
        /// <returns>持续时间描述</returns>
        public string GetFightAndRestStateLastTime() {
            // The fight window begins when the application period ends and lasts FightPeriodDays.
            // It is shown as "Y-M-D", then the localized "to" text, then "Y-M-D", with no zero
            // padding, so March is written as 3.
            DateTime startTime = CurrentActivityStartTime.AddDays(_activityTimeConfig.ApplicationPeriodDays);
            DateTime endTime = startTime.AddDays(_activityTimeConfig.FightPeriodDays);
            string startTimeInfo = string.Format("{0}-{1}-{2}", startTime.Year.ToString(), startTime.Month.ToString(), startTime.Day.ToString());
            string endTimeInfo = string.Format("{0}-{1}-{2}", endTime.Year.ToString(), endTime.Month.ToString(), endTime.Day.ToString());
            return startTimeInfo + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_To", string.Empty).Value + endTimeInfo;
        }

        /// <summary>
        /// 获取报名阶段持续时间描述
        /// </summary>
        /// <returns>持续时间描述</returns>
        public string GetApplyStateLastTime() {
            // Same format as the fight window, covering the start through the end of the
            // application period.
            DateTime startTime = CurrentActivityStartTime;
            DateTime endTime = startTime.AddDays(_activityTimeConfig.ApplicationPeriodDays);
            string startTimeInfo = string.Format("{0}-{1}-{2}", startTime.Year.ToString(), startTime.Month.ToString(), startTime.Day.ToString());
            string endTimeInfo = string.Format("{0}-{1}-{2}", endTime.Year.ToString(), endTime.Month.ToString(), endTime.Day.ToString());
            return startTimeInfo + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_To", string.Empty).Value + endTimeInfo;
        }

        /// <summary>
        /// Returns the icons of all cards the player owns, taken from the player context, in that
        /// list's order.
        /// </summary>
        public List<string> GetSelfCardIconPathes() {
            List<string> list = new List<string>();
            foreach (var item in GameClient.instance.playerContext.clientCardInfoList) {
                list.Add(item.confCardPictureInfo.IconRes);
            }
            return list;
        }

        /// <summary>
        /// Reads the card ids recorded for the player's own team in the ranking. A null is added
        /// when either the card config or the picture config is missing, so positions stay aligned
        /// with CardIdList.
        /// </summary>
        public List<string> GetSelfBattleTeamCardIconPathes() {
            List<string> list = new List<string>();
            ProDaoChangPlayerRankInfo playerInfo = GetSelfTeamItemInfo();
            foreach (var item in playerInfo.CardIdList) {
                ConfCardInfo confCardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(item);
                if (confCardInfo == null) {
                    list.Add(null);
                    continue;
                }
                ConfCardPictureInfo confCardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(confCardInfo.CardPictureId);
                if (confCardPictureInfo == null) {
                    list.Add(null);
                    continue;
                }
                list.Add(confCardPictureInfo.IconRes);
            }
            return list;
        }

        /// <summary>
        /// Uses the player's current battle team from the player context, not the team recorded in
        /// the ranking.
        /// </summary>
        public List<string> GetSelfCurrentTeamCardIconPathes() {
            List<string> list = new List<string>();
            foreach (var item in GameClient.instance.playerContext.battleTeamCardList) {
                list.Add(item.confCardPictureInfo.IconRes);
            }
            return list;
        }

        /// <summary>
        /// 验证参加活动的条件
        /// </summary>
        /// <returns>是否能满足参加活动的条件</returns>
        public bool CheckApplicationCondition(List<ConfCardInfo> cardList = null) {
            if (cardList == null) {
                cardList = new List<ConfCardInfo>();
                GameClient.instance.playerContext.battleTeamCardList.ForEach(elem => {
                    cardList.Add(elem.ConfCardInfo);
                }
                    );
            }
            bool isLegal = true;
            var professionSet = new HashSet<ProfessionType>();
            PlayerContext context = GameClient.instance.playerContext;
            for (int i = 0; i < cardList.Count; i++) {
                ConfCardInfo card = cardList[i];
                if (i < ConstDefine.BattleTeamFightingCount) {
                    isLegal = CurrentActivityInfo.FightCardSubStarLimited.Count == 0 || CurrentActivityInfo.FightCardSubStarLimited.Exists(elem => elem == card.SubStar);
                    if (!isLegal) {
                        return false;
                    }

                    isLegal = CurrentActivityInfo.FightCardProfessionLimited.Count == 0 || CurrentActivityInfo.FightCardProfessionLimited.Exists(elem => elem == (int)card.ProfessionType);
                    if (!isLegal) {
                        return false;
                    }

                    isLegal = CurrentActivityInfo.FightCardSexLimited == 0 || card.CharacterSex == 0 || CurrentActivityInfo.FightCardSexLimited == card.CharacterSex;
                    if (!isLegal) {
                        return false;
                    }
                    // 已有职业计算
                    professionSet.Add(card.ProfessionType);
                } else {
                    isLegal = CurrentActivityInfo.ReinforcementCardSubStarLimited.Count == 0 || CurrentActivityInfo.ReinforcementCardSubStarLimited.Exists(elem => elem == card.SubStar);
                    if (!isLegal) {
                        return false;
                    }

                    isLegal = CurrentActivityInfo.ReinforcementCardProfessionLimited.Count == 0 || CurrentActivityInfo.ReinforcementCardProfessionLimited.Exists(elem => elem == (int)card.ProfessionType);
                    if (!isLegal) {
                        return false;
                    }

                    isLegal = CurrentActivityInfo.ReinforcementCardSexLimited == 0 || card.CharacterSex == 0 || CurrentActivityInfo.ReinforcementCardSexLimited == card.CharacterSex;
                    if (!isLegal) {
                        return false;
                    }
                    // 已有职业计算
                    professionSet.Add(card.ProfessionType);
                }

            }

            // The number of distinct professions across all cards must exactly equal
            // FightCardProfessionNumLimited, unless that limit is 0. For example, a limit of 3
            // with professions {A, A, B, C} gives 3 and passes, while {A, B} fails. An empty card
            // list passes only when the limit is 0.
            return CurrentActivityInfo.FightCardProfessionNumLimited == 0 || (CurrentActivityInfo.FightCardProfessionNumLimited == professionSet.Count);
        }

        /// <summary>
        /// 获取下一个敌人的个人信息
        /// </summary>
        /// <returns>下一个敌人的个人信息</returns>
        public ProDaoChangPlayerRankInfo GetNextEnemyInfo() {
            // Opponents are taken in turn from TeamUserIdList using ChallengeCount modulo its
            // length. For example, with 4 ids and ChallengeCount 5, the index is 1. An empty list
            // throws DivideByZeroException, and an id that is not in PlayerList gives null.
            string enemyUserId = TeamUserIdList[ChallengeCount % TeamUserIdList.Count];
            ProDaoChangPlayerRankInfo enemyInfo = PlayerList.Find(elem => elem.UserId == enemyUserId);
            return enemyInfo;
        }

        /// <summary>
        /// Returns one entry per card id, with null where the card config is missing, so positions
        /// match the card list.
        /// </summary>
        public List<string> GetPlayerBattleTeamIconPathes(ProDaoChangPlayerRankInfo playerInfo) {
            List<int> cardIdList = playerInfo.CardIdList;
            List<string> pic0List = new List<string>();
            foreach (int cardId in cardIdList) {
                ConfCardInfo confCardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId);
                if (confCardInfo != null) {
                    ConfCardPictureInfo confCardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(confCardInfo.CardPictureId);
                    pic0List.Add(confCardPictureInfo.IconRes);
                } else {
                    pic0List.Add(null);
                }
            }
            return pic0List;
        }

        /// <summary>
        /// 获取下一个敌人的卡牌列表
        /// </summary>
        /// <returns>下一个敌人的卡牌列表</returns>
        public List<string> GetNextEnemyBattleTeamIconPathes() {
            ProDaoChangPlayerRankInfo enemyInfo = GetNextEnemyInfo();
            return GetPlayerBattleTeamIconPathes(enemyInfo);
        }

        /// <summary>
        /// 获取自己队伍的信息
        /// </summary>
        /// <returns>自己队伍的信息</returns>
        public ProDaoChangPlayerRankInfo GetSelfTeamItemInfo() {
            // The player's own team is found by display name (bjName), not by UserId. The first
            // match wins, and null is returned if none matches.
            return PlayerList.Find(elem => elem.Name == GameClient.instance.playerContext.bjName);
        }

        /// <summary>
        /// 获取自己队伍排名变化
        /// </summary>
        /// <returns>
        /// -1: 比刚才的排名下降了
        /// 0: 和刚才的排名一致
        /// 1: 比刚才的排名上升了
        /// </returns>
        public int GetSelfTeamRankChangeState() {
            // Places the rank against the grade's promotion and relegation bands. For example,
            // with a team size of 10, RiseRankPlayerNum 2 and ReduceRankPlayerNum 3, ranks 1–2
            // give 1, ranks 8–10 give -1, and ranks 3–7 give 0.
            int rank = GetSelfTeamRank();
            ConfDaoChangActivityGroupInfo currentActivityGroupInfo = LogicDataHelper.ConfigDataLoader.GetDaoChangActivityGroupInfo(GradeId);
            int maxNum = ClientConstDefine.DaoChangTeamPlayerNum;
            int returnValue = 0;
            if(rank <= currentActivityGroupInfo.RiseRankPlayerNum) {
                returnValue = 1;
            } else if(rank > maxNum - currentActivityGroupInfo.ReduceRankPlayerNum) {
                returnValue = -1;
            } else {
                returnValue = 0;
            }
            ProDaoChangPlayerRankInfo  playerInfo = GetSelfTeamItemInfo();
            // A Score of 0 cancels a rise, but a drop is kept.
            if (playerInfo.Score == 0) {
                // 没有战斗结果时不视为排名上升
                returnValue = returnValue == 1 ? 0 : returnValue;
            }
            return returnValue ;
        }

        /// <summary>
        /// 获取自己队伍排名，从1开始
        /// </summary>
        public int GetSelfTeamRank() {
            // The rank is the list position plus 1, so it is only meaningful if PlayerList is kept
            // in rank order. No match gives 0.
            return PlayerList.FindIndex(elem => elem.Name == GameClient.instance.playerContext.bjName) + 1;
        }

        /// <summary>
        /// 获取下一个敌人队伍排名，从1开始
        /// </summary>
        /// <returns>下一个敌人队伍排名</returns>
        public int GetNextEnemyTeamRank() {
            // Uses the same turn-by-turn choice as GetNextEnemyInfo. If the opponent is not in
            // PlayerList, the result is 0.
            string enemyUserId = TeamUserIdList[ChallengeCount % TeamUserIdList.Count];
            return PlayerList.FindIndex(elem => elem.UserId == enemyUserId) + 1;
        }

        /// <summary>
        /// 获取下次活动开始时间信息
        /// </summary>
        /// <returns></returns>
        public string GetNextActivityStartTimeInfo() {
            // Year, month and day are not padded, while hour and minute always have two digits;
            // for example, 9:05 becomes "09:05".
            return string.Format("{0}-{1}-{2} {3:00}:{4:00}", NextActivityStartTime.Year, NextActivityStartTime.Month, NextActivityStartTime.Day, NextActivityStartTime.Hour, NextActivityStartTime.Minute);
        }

        /// <summary>
        /// Works as a one-shot flag: it returns true once per time NeedShowSuperBuffEffect is set,
        /// and clears the flag when it does.
        /// </summary>
        public bool HasSuperBuffState() {
            if (NeedShowSuperBuffEffect) {
                NeedShowSuperBuffEffect = false;
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Builds one entry per RefRewardInfo item, all with ItemNum 0.
        /// GetCurrentActivityGradeRewardDetailInfo fills in the counts from RefContent by index,
        /// and invalid placeholders keep that index alignment intact.
        /// </summary>
        private List<DaoChangRewardItemInfo> GetCurrentActivityFinalReward () {
            List<DaoChangRewardItemInfo> rewardList = new List<DaoChangRewardItemInfo>();
            foreach (DaoChangActivityInfoRefRewardInfo rewardItem in CurrentActivityInfo.RefRewardInfo) {
                string iconPath;
                string name;
                bool isFragment = false;
                if(PlayerContext.GetDetailFromItemIdAndType(rewardItem.Type, rewardItem.Id, out iconPath, out name, ref isFragment)){
                    rewardList.Add(new DaoChangRewardItemInfo() {
                        ItemId = rewardItem.Id,
                        ItemName = name,
                        ItemNum = 0,
                        ItemType = rewardItem.Type,
                        IconPath = iconPath,
                        IsFragment = isFragment
                    });
                }
                else{
                    rewardList.Add(new DaoChangRewardItemInfo() {
                        ItemId = 0,
                        ItemName = string.Empty,
                        ItemNum = 0,
                        ItemType = ItemType.ItemType_Invalid,
                        IconPath = string.Empty,
                        IsFragment = false
                    });
                }
            }

            return rewardList;
        }

        /// <summary>
        /// The time config is read once, when the instance is created, since the field initializer
        /// runs before the constructor body. Every time-based method uses this snapshot.
        /// </summary>
        private ConfDaoChangActivityTimeInfo _activityTimeConfig = LogicDataHelper.ConfigDataLoader.GetDaoChangActivityTimeInfo();

        /// <summary>
        /// 当前活动信息
        /// </summary>
        public ConfDaoChangActivityInfo CurrentActivityInfo { get; set; }

        /// <summary>
        /// 另一个活动信息
        /// </summary>
        public ConfDaoChangActivityInfo NextActivityInfo { get; set; }

        /// <summary>
        /// Looked up again from GradeId on every read; nothing is cached.
        /// </summary>
        public ConfDaoChangActivityGroupInfo CurrentActivityGroupInfo {
            get {
                return LogicDataHelper.ConfigDataLoader.GetDaoChangActivityGroupInfo(GradeId);
            }
        }

        /// <summary>
        /// 当前活动阶段
        /// </summary>
        public DaoChangActivityState State { get; set; }

        /// <summary>
        /// 下一次活动的开始时间
        /// </summary>
        public DateTime NextActivityStartTime { get; set; }

        /// <summary>
        /// 当前活动的开始时间
        /// </summary>
        public DateTime CurrentActivityStartTime { get; set; }

        /// <summary>
        /// 报名阶段是否已经完成了
        /// </summary>
        public bool ApplicationFinished { get; set; }

        /// <summary>
        /// 队伍列表
        /// </summary>
        public List<ProDaoChangPlayerRankInfo> PlayerList { get; set; }

        /// <summary>
        /// 超能量状态截止时间
        /// </summary>
        public DateTime SuperBuffEndTime { get; set; }

        /// <summary>
        /// 是否需要显示超能量特效
        /// </summary>
        public bool NeedShowSuperBuffEffect { get; set; }

        /// <summary>
        /// 当前可用次数(外显)
        /// </summary>
        public int ReleaseChallengeCount { get; set; }

        /// <summary>
        /// A value of 0 means the count has not been loaded yet. If the configured value is itself
        /// 0, it is read again on every access.
        /// </summary>
        private int _maxChallengeCount = 0;

        /// <summary>
        /// The ActiveId that the entries in _gradeRewardCache belong to.
        /// </summary>
        private int _currentActivityIdForRewardCache;

        /// <summary>
        /// 最大挑战次数
        /// </summary>
        public int MaxChallengeCount {
            get {
                if (_maxChallengeCount == 0) {
                    _maxChallengeCount = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_DaoChangActivityChallengeCountMax).Value;
                }
                return _maxChallengeCount;
            }
        }

        /// <summary>
        /// 当前完成挑战次数
        /// </summary>
        public int ChallengeCount { get; set; }

        /// <summary>
        /// 今天挑战次数购买次数
        /// </summary>
        public int ChallengeCountPurchaseCount { get; set; }

        /// <summary>
        /// 下次恢复挑战的时间
        /// </summary>
        public DateTime ChallengeCountRecoverTime { get; set; }

        /// <summary>
        /// 钻石队伍排名信息
        /// </summary>
        public List<ProDaoChangPlayerRankInfo> DiamondRankList { get; set; }

        /// <summary>
        /// 金牌队伍排名信息
        /// </summary>
        public List<ProDaoChangPlayerRankInfo> GoldRankList { get; set; }

        /// <summary>
        /// 银牌队伍排名信息
        /// </summary>
        public List<ProDaoChangPlayerRankInfo> SilverRankList { get; set; }

        /// <summary>
        /// 本次活动的分组ID
        /// </summary>
        public int GroupId { get; set; }

        /// <summary>
        /// 本次活动组别ID
        /// </summary>
        public int GradeId { get; set; }

        /// <summary>
        /// 自己处于第几组
        /// </summary>
        public int TeamIndex { get; set; }

        /// <summary>
        /// 自己的队伍玩家列表列表
        /// </summary>
        public List<string> TeamUserIdList { get; set; }

        /// <summary>
        /// 活动开始时了解到的服务器时间
        /// </summary>
        public DateTime DaoChangInfoAckTime { get; set; }

        /// <summary>
        /// A mutable reward entry. GetCurrentActivityGradeRewardDetailInfo rewrites ItemNum in
        /// place on the ref reward entries, which is why it stores copies of them.
        /// </summary>
        public class DaoChangRewardItemInfo { 

            public DaoChangRewardItemInfo(){

            }

            /// <summary>
            /// 物品id
            /// </summary>
            public int ItemId { get; set; }

            /// <summary>
            /// 物品类型
            /// </summary>
            public ItemType ItemType { get; set; }

            /// <summary>
            /// 物品名字
            /// </summary>
            public string ItemName { get; set; }

            /// <summary>
            /// 物品数量
            /// </summary>
            public int ItemNum { get; set;}

            /// <summary>
            /// 是否是碎片
            /// </summary>
            public bool IsFragment { get; set; }

            /// <summary>
            /// 物品图标路径
            /// </summary>
            public string IconPath { get; set;}
        }

        /// <summary>
        /// Maps a grade id to its list of (1-based rank, rewards) pairs, valid only for
        /// _currentActivityIdForRewardCache. The lists are returned directly, so any change a
        /// caller makes to them shows up in later calls.
        /// </summary>
        private Dictionary<int, List<KeyValuePair<int, List<DaoChangRewardItemInfo>>>> _gradeRewardCache = new Dictionary<int, List<KeyValuePair<int, List<DaoChangRewardItemInfo>>>>();
    }
}
