/*
 * Keeps the client's copy of treasure-hunt, adventure and arena state in step with the server,
 * along with level, stamina, money and legacy-point notifications. Each ack handler copies fields
 * from a protocol message into state held on PlayerContext (_treasureHuntCtx, clientAdventrueInfo
 * and the arena properties) and then raises the matching event, so subscribers read the updated
 * state. Request methods build a message, hand it to _serverConnection and return nothing; the
 * reply arrives later through an ack handler. Many handlers change state only when Result is
 * RESULT_OK but raise their event in every case. Arena reward tiers loaded from config are
 * searched by rank with a binary search.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Tasks;

namespace Quaterex.ProjectM.Core
{
    //自定义逻辑数据
    public partial class PlayerContext : IClientEventHandler
    {
        #region 秘境
        /// <summary>
        /// Applies a move result: on success stores the new food count and position, and rebuilds
        /// the board when the server sends one.
        /// </summary>
        void OnTreasureHuntStepMoveAck(TreasureHuntStepMoveAck treasureHuntStepMoveAck)
        {
            if (treasureHuntStepMoveAck.Result == (int)ResultCode.RESULT_OK)
            {
                _treasureHuntCtx.CurrentFood = treasureHuntStepMoveAck.CurrentFood;
                // LastStep must be copied before CurrentStep is overwritten; reversing these two
                // lines would leave both holding the new position.
                _treasureHuntCtx.LastStep = _treasureHuntCtx.CurrentStep;
                _treasureHuntCtx.CurrentStep = treasureHuntStepMoveAck.CurrentStep;

                // An empty or null board list leaves the existing StepList and the update time
                // unchanged, so a plain move keeps the board already shown.
                if (treasureHuntStepMoveAck.CheckerboardList != null && treasureHuntStepMoveAck.CheckerboardList.Count > 0)
                {
                    // Records when the board was last replaced, using the server clock rather than
                    // local time.
                    LastTreasureHuntStepCtxUpdateTime = GameClient.instance.playerContext.CurrentServerTime;
                    _treasureHuntCtx.StepList.Clear();
                    foreach (var _checkBoxItemId in treasureHuntStepMoveAck.CheckerboardList)
                    {
                        // Each server id is resolved to its checkerboard config entry, so StepList
                        // holds config objects in the order the server sent the ids.
                        var confTreasureHuntCheckerboardInfo = LogicDataHelper.ConfigDataLoader.GetTreasureHuntCheckerboardInfoById(_checkBoxItemId);
                        _treasureHuntCtx.StepList.Add(confTreasureHuntCheckerboardInfo);
                    }
                }
            }

            // The event fires even when Result is not OK, so listeners must check Result
            // themselves before trusting the context.
            if (EventOnTreasureHuntStepMoveAck != null)
            {
                EventOnTreasureHuntStepMoveAck(treasureHuntStepMoveAck);
            }
        }
        /// <summary>
        /// Holds no state for the item list; it only forwards the ack to subscribers.
        /// </summary>
        void OnTreasureHuntItemListAck(TreasureHuntItemListAck treasureHuntItemListAck)
        {
            if (EventOnTreasureHuntItemListAck != null)
            {
                EventOnTreasureHuntItemListAck(treasureHuntItemListAck);
            }
        }
        /// <summary>
        /// This overload takes the refresh ack and replaces the whole treasure-hunt context:
        /// reward, position, food, board, refresh counts and end time.
        /// </summary>
        void OnTreasureHuntItemListAck(TreasureHuntRefreshAck treasureHuntRefreshAck)
        {
            if (treasureHuntRefreshAck.Result == (int)ResultCode.RESULT_OK)
            {
                _treasureHuntCtx.RewardItemId = treasureHuntRefreshAck.RewardItemId;
                _treasureHuntCtx.RewardItemType = (ItemType)treasureHuntRefreshAck.RewardItemType;
                _treasureHuntCtx.CurrentStep = treasureHuntRefreshAck.CurrentStep;
                // LastStep is set equal to CurrentStep, so after a refresh there is no previous
                // position to animate from.
                _treasureHuntCtx.LastStep = treasureHuntRefreshAck.CurrentStep;
                _treasureHuntCtx.CurrentFood = treasureHuntRefreshAck.CurrentFood;
                _treasureHuntCtx.StepList.Clear();
                // Unlike the move handler, the board list is not checked for null here before it
                // is enumerated.
                foreach (var _checkBoxItemId in treasureHuntRefreshAck.CheckerboardList)
                {
                    var confTreasureHuntCheckerboardInfo = LogicDataHelper.ConfigDataLoader.GetTreasureHuntCheckerboardInfoById(_checkBoxItemId);
                    _treasureHuntCtx.StepList.Add(confTreasureHuntCheckerboardInfo);
                }
                _treasureHuntCtx.FreeRefreshNumLeft = treasureHuntRefreshAck.FreeRefreshNumLeft;
                _treasureHuntCtx.GoldRefreshNum = treasureHuntRefreshAck.GoldRefreshNum;
                // new DateTime(long) reads the value as ticks, so the server's EndTime must be
                // sent in .NET ticks for IsTreasureHuntActive to compare it correctly.
                _treasureHuntCtx.EndTime = new DateTime(treasureHuntRefreshAck.EndTime);
            }

            if (EventOnTreasureHuntRefreshAck != null)
            {
                EventOnTreasureHuntRefreshAck(treasureHuntRefreshAck);
            }
        }
        // 获取秘境的简略
        public void OnTreasureHuntBriefInfoReq()
        {
            TreasureHuntBriefInfoReq req = new TreasureHuntBriefInfoReq();
            // SendMessage returning false is only logged; nothing is retried and the caller is not
            // told, so no ack will follow for this request.
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage TreasureHuntBriefInfoReq fail");
            }
        }
        // 获取秘境的详细信息
        public void OnTreasureHuntDetailInfoReq()
        {
            TreasureHuntDetailInfoReq req = new TreasureHuntDetailInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage TreasureHuntDetailInfoReq fail");
            }
        }
        // 移动
        public void OnTreasureHuntStepMoveReq(int moveCount, bool isFoodMove10)
        {
            // moveCount becomes StepMoveNum and the isFoodMove10 flag is sent as IsFreeMove; the
            // result arrives in OnTreasureHuntStepMoveAck.
            TreasureHuntStepMoveReq req = new TreasureHuntStepMoveReq();
            req.StepMoveNum = moveCount;
            req.IsFreeMove = isFoodMove10;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage TreasureHuntStepMoveReq fail");
            }
        }
        // 秘境物品列表获取
        public void TreasureHuntItemListReq()
        {
            TreasureHuntItemListReq req = new TreasureHuntItemListReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage TreasureHuntStepMoveReq fail");
            }
        }
        // 秘境刷新
        public void TreasureHuntRefreshReq(bool isGoldRefresh)
        {
            // The reply comes back as TreasureHuntRefreshAck and is handled by the
            // OnTreasureHuntItemListAck overload that takes that type.
            TreasureHuntRefreshReq req = new TreasureHuntRefreshReq();
            req.IsGoldRefresh = isGoldRefresh;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage TreasureHuntRefreshReq fail");
            }
        }
        // 秘境活动是否进行中
        public bool IsTreasureHuntActive()
        {
            // The hunt counts as active strictly before EndTime; at the exact end instant it is
            // already inactive.
            return (CurrentServerTime < treasureHuntContext.EndTime);
        }

        // 从秘境的格子配置信息中得到描述符的信息
        public static bool GetDetailFromConfTreasureHuntCheckerboardInfo(ConfTreasureHuntCheckerboardInfo stepConfInfo, ItemType itemType, int itemId, out string _atlasInfo, out string _itemName, out string _des, ref bool _isFragment)
        {
            // Every branch either assigns the three out strings itself or passes them to
            // GetDetailFromItemIdAndType, which is what lets the method compile with out
            // parameters.
            bool result = false;
            switch (stepConfInfo.EventType)
            {
                // Double-reward and add-food cells describe themselves, so their name, icon and
                // description come straight from the cell config and _isFragment is left as the
                // caller passed it.
                case CheckerboardType.CheckerboardType_DoubleReward:
                case CheckerboardType.CheckerboardType_AddFood:
                    {
                        _itemName = stepConfInfo.Name; //使用格子自己的名字
                        _atlasInfo = stepConfInfo.IconPath; //格子的图集
                        _des = stepConfInfo.Desc;
                        result = true;
                    }
                    break;
                case CheckerboardType.CheckerboardType_FinalPrize:
                    {
                        // The final-prize cell shows the reward chosen for this hunt, so it uses
                        // the itemType and itemId passed in by the caller rather than anything
                        // stored on the cell.
                        result = GetDetailFromItemIdAndType(itemType, itemId, out _atlasInfo, out _itemName, out _des, ref _isFragment);
                    }
                    break;
                case CheckerboardType.CheckerboardType_GetItem:
                    {
                        // An item cell carries its own item type and id in config, so those are
                        // used instead of the caller's arguments.
                        result = GetDetailFromItemIdAndType(stepConfInfo.ItemType, stepConfInfo.ItemId, out _atlasInfo, out _itemName, out _des, ref _isFragment);
                    }
                    break;
                case CheckerboardType.CheckerboardType_Invalid:
                default:
                    {
                        // Invalid or unknown cell types report success with all strings null, so
                        // callers must handle null text and icon paths.
                        _itemName = null;
                        _atlasInfo = null;
                        _des = null;
                        result = true;
                    }
                    break;
            }
            return result;
        }

        // 获取秘境上下文
        public TreasureHuntContext treasureHuntContext { get { return _treasureHuntCtx; } }

        #endregion

        #region 冒险
        /// <summary>
        /// Rebuilds the full adventure context from the server snapshot, creating it on first use;
        /// the other adventure handlers read clientAdventrueInfo without a null check and so depend
        /// on this one having run first.
        /// </summary>
        public void OnAdventrueInfoAck(AdventrueInfoAck ack)
        {
            if( clientAdventrueInfo == null )
                clientAdventrueInfo = new Quaterex.ProjectM.ClientLogicData.ClientAdventrueContext();
            clientAdventrueInfo.RefreshCountLeftNum = ack.RefreshCountLeftNum;
            clientAdventrueInfo.RebornCountLeftNum = ack.RebornCountLeftNum;
            clientAdventrueInfo.Honour = ack.Honour;
            clientAdventrueInfo.CurrentLevel = ack.CurrentLevel;
            clientAdventrueInfo.State = (AdventrueState)ack.State;
            // Lists are cleared and refilled in place rather than replaced, so any code holding a
            // reference to them sees the new contents.
            clientAdventrueInfo.RoadEventList.Clear();
            for (int i = 0; i < ack.RoadTypeList.Count; i++)
                clientAdventrueInfo.RoadEventList.Add(new KeyValuePair<AdventrueRoadType, AdventrueEventType>((AdventrueRoadType)ack.RoadTypeList[i], (AdventrueEventType)ack.EventTypeList[i]));
            clientAdventrueInfo.CurrentEvent = (AdventrueEventType)ack.CurrentEvent;
            clientAdventrueInfo.PveLevelId = ack.PveLevelId;
            clientAdventrueInfo.PveMonsterLevel = ack.PveMonsterLevel;
            clientAdventrueInfo.PveExtraBuf.Clear();
            clientAdventrueInfo.PveExtraBuf.AddRange(ack.PveExtraBuf);
            clientAdventrueInfo.RewardItemList.Clear();
            clientAdventrueInfo.RewardItemList.AddRange(ack.RewardItemList);
            clientAdventrueInfo.RewardBufId = ack.RewardBufId;
            clientAdventrueInfo.RewardHonour = ack.RewardHonour;
            clientAdventrueInfo.FightHonour = ack.FightHonour;
            clientAdventrueInfo.FightStar = ack.FightStar;
            clientAdventrueInfo.HonourExchangeBufList.Clear();
            clientAdventrueInfo.HonourExchangeBufList.AddRange(ack.HonourExchangeBufList);
            clientAdventrueInfo.HonourBufList.Clear();
            clientAdventrueInfo.HonourBufList.AddRange(ack.HonourBufList);
            clientAdventrueInfo.BonusTaken = ack.BonusTaken;
            clientAdventrueInfo.PveDifficulty = ack.PveDifficulty;

            if (EventOnAdventrueInfoAck != null)
            {
                EventOnAdventrueInfoAck(ack);
            }
        }
        /// <summary>
        /// On success replaces the road choices, state and reborn count; other context fields are
        /// left unchanged.
        /// </summary>
        public void OnAdventureRoadListAck(AdventureRoadListAck ack)
        {
            if (ack.Result == (int)ResultCode.RESULT_OK)
            {
                clientAdventrueInfo.RoadEventList.Clear();
                for (int i = 0; i < ack.RoadTypeList.Count; i++)
                    clientAdventrueInfo.RoadEventList.Add(new KeyValuePair<AdventrueRoadType, AdventrueEventType>((AdventrueRoadType)ack.RoadTypeList[i], (AdventrueEventType)ack.EventTypeList[i]));
                clientAdventrueInfo.State = (AdventrueState)ack.State;
                clientAdventrueInfo.RebornCountLeftNum = ack.RebornCountLeftNum;
            }

            if (EventOnAdventureRoadListAck != null)
            {
                EventOnAdventureRoadListAck(ack);
            }
        }
        /// <summary>
        /// Applies state and current event on every ack; PVE level, monster level, extra buffs and
        /// difficulty change only when the chosen road leads to a fight.
        /// </summary>
        public void OnAdventureRoadChoooseAck(AdventureRoadChoooseAck ack)
        {
            clientAdventrueInfo.State = (AdventrueState)ack.State;
            clientAdventrueInfo.CurrentEvent = (AdventrueEventType)ack.CurrentEvent;

            if (ack.NeedFight)
            {
                clientAdventrueInfo.PveLevelId = ack.PveLevelId;
                clientAdventrueInfo.PveMonsterLevel = ack.PveMonsterLevel;
                clientAdventrueInfo.PveExtraBuf.Clear();
                clientAdventrueInfo.PveExtraBuf.AddRange(ack.PveExtraBuf);
                clientAdventrueInfo.PveDifficulty = ack.PveDifficulty;
            }

            if (EventOnAdventureRoadChoooseAck != null)
            {
                EventOnAdventureRoadChoooseAck(ack);
            }
        }

        /// <summary>
        /// Stores the verified fight outcome: state, earned honour and star count, with the
        /// unsigned StarNum cast to int.
        /// </summary>
        public void OnAdventurePVEFightResultVerifyAck(AdventurePVEFightResultVerifyAck ack)
        {
            clientAdventrueInfo.State = (AdventrueState)ack.State;
            clientAdventrueInfo.CurrentEvent = (AdventrueEventType)ack.CurrentEvent;
            clientAdventrueInfo.RewardHonour = ack.RewardHonour;
            clientAdventrueInfo.FightHonour = ack.FightHonour;
            clientAdventrueInfo.FightStar = (int)ack.StarNum;

            // Level-up reporting uses bjLevel as it stands when this runs, so it reflects the new
            // level only if the level notification was processed earlier.
            if(ack.DropInfo!=null && ack.DropInfo.IsPlayerLevelUp)
                DataEyeManger.instance.OnLevelUp(GameClient.instance.playerContext.bjLevel);

            if (EventOnAdventurePVEFightResultVerifyAck != null)
            {
                EventOnAdventurePVEFightResultVerifyAck(ack);
            }
        }

        /// <summary>
        /// After the reward is collected, FightHonour, RewardHonour and FightStar are reset to zero
        /// so the next fight starts from a clean result.
        /// </summary>
        public void OnAdventureGetRewardAck(AdventureGetRewardAck ack)
        {
            clientAdventrueInfo.State = (AdventrueState)ack.State;
            clientAdventrueInfo.CurrentEvent = (AdventrueEventType)ack.CurrentEvent;
            clientAdventrueInfo.RewardItemList.Clear();
            clientAdventrueInfo.RewardItemList.AddRange(ack.RewardItemList);
            clientAdventrueInfo.RewardBufId = ack.RewardBufId;
            clientAdventrueInfo.CurrentLevel = ack.CurrentLevel;
            clientAdventrueInfo.Honour = ack.Honour;
            clientAdventrueInfo.HonourExchangeBufList.Clear();
            clientAdventrueInfo.HonourExchangeBufList.AddRange(ack.HonourExchangeBufList);
            clientAdventrueInfo.FightHonour = 0;
            clientAdventrueInfo.RewardHonour = 0;
            clientAdventrueInfo.FightStar = 0;

            if (EventOnAdventureGetRewardAck != null)
            {
                EventOnAdventureGetRewardAck(ack);
            }
        }
        /// <summary>
        /// A successful exchange spends honour, so the remaining honour, the owned honour buffs and
        /// the new road list are all replaced together.
        /// </summary>
        public void OnAdventureHonourExchangeAck(AdventureHonourExchangeAck ack)
        {
            if (ack.Result == (int)ResultCode.RESULT_OK)
            {
                clientAdventrueInfo.State = (AdventrueState)ack.State;
                clientAdventrueInfo.Honour = ack.Honour;
                clientAdventrueInfo.HonourBufList.Clear();
                clientAdventrueInfo.HonourBufList.AddRange(ack.HonourBufList);
                clientAdventrueInfo.RoadEventList.Clear();
                for (int i = 0; i < ack.RoadTypeList.Count; i++)
                    clientAdventrueInfo.RoadEventList.Add(new KeyValuePair<AdventrueRoadType, AdventrueEventType>((AdventrueRoadType)ack.RoadTypeList[i], (AdventrueEventType)ack.EventTypeList[i]));
            }

            if (EventOnAdventureHonourExchangeAck != null)
            {
                EventOnAdventureHonourExchangeAck(ack);
            }
        }
        public void OnAdventureRefreshAck(AdventureRefreshAck ack)
        {
            if (ack.Result == (int)ResultCode.RESULT_OK)
            {
                // RefreshCountLeftNum is assigned after RefreshData, so the server's count is the
                // value kept whatever RefreshData does to the context.
                clientAdventrueInfo.RefreshData();
                clientAdventrueInfo.RefreshCountLeftNum = ack.RefreshCountLeftNum;
            }

            if (EventOnAdventureRefreshAck != null)
            {
                EventOnAdventureRefreshAck(ack);
            }
        }
        protected void OnAdventureBonusBoxAck(AdventureBonusBoxAck ack)
        {
            if (ack.Result == (int)ResultCode.RESULT_OK)
            {
                // Only BonusTaken is updated; its meaning is carried over from the server as is.
                clientAdventrueInfo.BonusTaken = ack.BonusTaken;
            }

            if (EventOnAdventureBonusBoxAck != null)
            {
                EventOnAdventureBonusBoxAck(ack);
            }
        }

        public void OnAdventrueInfoReq()
        {
            AdventrueInfoReq req = new AdventrueInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage AdventrueInfoReq fail");
            }
        }
        public void OnAdventureRoadListReq()
        {
            AdventureRoadListReq req = new AdventureRoadListReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage AdventureRoadListReq fail");
            }
        }
        public void OnAdventureRoadChoooseReq(int roadIndex)
        {
            AdventureRoadChoooseReq req = new AdventureRoadChoooseReq();
            req.RoadIndex = roadIndex;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage AdventureRoadChoooseReq fail");
            }
        }
        /// <summary>
        /// Copies the local battle simulation into a protocol message: the level id, the random
        /// seed, the winning team and every player input command in order.
        /// </summary>
        public void OnAdventurePVEFightResultVerifyReq(int levelId, PveBattleSimCtx simCtx)
        {
            AdventurePVEFightResultVerifyReq req = new AdventurePVEFightResultVerifyReq();
            req.PveLevelId = levelId;
            req.RandomSeed = simCtx.RandomSeed;
            req.SimCtx = new ProPveBattleSimCtx();
            req.SimCtx.Result = simCtx.WinTeam;
            foreach (var input in simCtx.PlayerInputCmdList)
            {
                ProPlayerInputCmd serverInput = new ProPlayerInputCmd();
                serverInput.SrcActor = input.SrcActor;
                serverInput.Param = input.Param;
                serverInput.InputTime = input.InputTime;
                // The command type travels as the enum's name string, so renaming an enum member
                // changes what is sent.
                serverInput.CmdType = input.CmdType.ToString();
                // Each vector is copied into a new ProVector2D field by field, so the request does
                // not share objects with the simulation context.
                serverInput.DestGridIndex = new ProVector2D();
                serverInput.DestGridIndex.X = input.DestGridIndex.X;
                serverInput.DestGridIndex.Y = input.DestGridIndex.Y;
                serverInput.DestLocation = new ProVector2D();
                serverInput.DestLocation.X = input.DestLocation.X;
                serverInput.DestLocation.Y = input.DestLocation.Y;
                req.SimCtx.PlayerInput.Add(serverInput);
            }
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnAdventurePVEFightResultVerifyReq fail");
            }
        }

        public void OnAdventureGetRewardReq()
        {
            AdventureGetRewardReq req = new AdventureGetRewardReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage AdventureRoadChoooseReq fail");
            }
        }
        public void OnAdventureHonourExchangeReq(int Index)
        {
            AdventureHonourExchangeReq req = new AdventureHonourExchangeReq();
            req.Index = Index;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage AdventureRoadChoooseReq fail");
            }
        }
        public void OnAdventureRefreshReq()
        {
            AdventureRefreshReq req = new AdventureRefreshReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage AdventureRoadChoooseReq fail");
            }
        }
        public void OnAdventureBonusBoxReq(int LevelId)
        {
            AdventureBonusBoxReq req = new AdventureBonusBoxReq();
            req.LevelId = LevelId;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage AdventureRoadChoooseReq fail");
            }
        }
        #endregion

        #region 竞技场

        protected void OnArenaInfoAck(ArenaInfoAck ack)
        {
            // A rank of 0 from the server is stored as 15000 instead, so currentArenaRank is never
            // 0 after this handler and reward lookups always receive a positive rank.
            currentArenaRank = ack.CurrentRank == 0 ? 15000 : ack.CurrentRank;
            // ChallengeNumLeft is cast to int; arenaRefreshChallengeCount holds how many refreshes
            // have already been bought and feeds the cost and remaining-count lookups below.
            arenaRemainChallengeCount = (int)ack.ChallengeNumLeft;
            arenaRefreshChallengeCount = ack.ChallengeNumSupply;

            if (EventOnArenaInfoAck != null)
            {
                EventOnArenaInfoAck(ack);
            }
        }

        /// <summary>
        /// A successful refresh records the new purchase count and restores the remaining
        /// challenges to the configured maximum, not to a value sent by the server.
        /// </summary>
        public void OnArenaChallengeNumRefreshAck(ArenaChallengeNumRefreshAck msg)
        {
            if (msg.Result == (int)ResultCode.RESULT_OK)
            {
                arenaRefreshChallengeCount = msg.ChallengeNumSupply;
                arenaRemainChallengeCount = arenaMaxChallengeCount;
            }

            if (EventOnArenaChallengeNumRefreshAck != null)
            {
                EventOnArenaChallengeNumRefreshAck(msg);
            }
        }

        public void OnArenaTopRankAck(ArenaTopRankAck msg)
        {
            if (EventOnArenaTopRankAck != null)
            {
                EventOnArenaTopRankAck(msg);
            }
        }

        /// <summary>
        /// Stores the rank change from the fight; lower rank numbers are better, so a newRank below
        /// oldHighestRank means a new personal best.
        /// </summary>
        protected void OnArenaPVPFightAck(ArenaPVPFightAck ack)
        {
            arenaRemainChallengeCount = (int)ack.ChallengeNumLeft;
            oldRank = ack.OldRank;
            newRank = ack.NewRank;
            oldHighestRank = ack.OldHighestRank;
            highestRankAward = ack.HighestRankAward;
            if (newRank < oldHighestRank)
            {
                // This handler only raises the flag and never clears it, so it stays true until
                // other code resets it.
                isExistHighestRankReward = true;
            }
            if (EventOnArenaPVPFightAck != null)
            {
                EventOnArenaPVPFightAck(ack);
            }
        }

        protected void OnPVPFightResultNtf(PVPFightResultNtf msg)
        {
            if( msg.DropInfo != null && msg.DropInfo.IsPlayerLevelUp )
                 DataEyeManger.instance.OnLevelUp(GameClient.instance.playerContext.bjLevel);
            
            if (EventOnPVPFightResultNtf != null)
            {
                EventOnPVPFightResultNtf(msg);
            }
        }

        protected void OnPVPRecordReplayAck(PVPRecordReplayAck ack)
        {
            if (EventOnPVPRecordReplayAck != null)
            {
                EventOnPVPRecordReplayAck(ack);
            }
        }

        protected void OnPVPRecordShareAck(PVPRecordShareAck ack)
        {
            if (EventOnPVPRecordShareAck != null)
            {
                EventOnPVPRecordShareAck(ack);
            }
        }

        protected void OnPVPRecordListAck(PVPRecordListAck ack)
        {
            if (EventOnPVPRecordListAck != null)
            {
                EventOnPVPRecordListAck(ack);
            }
        }

        protected void OnPVPFightNewRecordNtf(PVPFightNewRecordNtf ntf)
        {
            // Marks that unseen records exist for the matching fight type; any other type is
            // ignored. OnPVPRecordListReq clears the same flags.
            if (ntf.PVPFightType == (int)PVPFightType.PVPFightType_Arena)
            {
                IsExistNewArenaRecord = true;
            }
            else if (ntf.PVPFightType == (int)PVPFightType.PVPFightType_KongfuRob)
            {
                IsExistNewKongfuRobRecord = true;
            }
        }

        public void OnArenaInfoReq()
        {
            ArenaInfoReq req = new ArenaInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage ArenaInfoReq fail");
            }
        }

        public void OnArenaPVPFightReq(string enemyId, int enemyRank)
        {
            ArenaPVPFightReq req = new ArenaPVPFightReq();
            req.PlayerUserId = enemyId;
            req.Rank = enemyRank;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage ArenaPVPFightReq fail");
            }
        }

        public void OnArenaChallengeNumRefreshReq()
        {
            ArenaChallengeNumRefreshReq req = new ArenaChallengeNumRefreshReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage ArenaChallengeNumRefreshReq fail");
            }
        }

        public void OnArenaTopRankReq()
        {
            ArenaTopRankReq req = new ArenaTopRankReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage ArenaTopRankReq fail");
            }
        }

        public void OnPvpFightChooseDropItemReq(int _idx)
        {
            PVPFightChooseDropItemReq req = new PVPFightChooseDropItemReq();
            req.Index = _idx;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage PVPFightChooseDropItemReq fail");
            }
        }

        public void OnPVPRecordListReq(PVPFightType fightType)
        {
            PVPRecordListReq req = new PVPRecordListReq();
            req.PVPFightType = (int)fightType;

            // The new-record flag for the requested type is cleared before sending, so it is
            // cleared even if SendMessage fails.
            if (fightType == PVPFightType.PVPFightType_Arena)
            {
                IsExistNewArenaRecord = false;
            }
            else if (fightType == PVPFightType.PVPFightType_KongfuRob)
            {
                IsExistNewKongfuRobRecord = false;
            }

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage PVPRecordListReq fail");
            }
        }

        public void OnPVPRecordReplayReq(UInt64 instanceId)
        {
            PVPRecordReplayReq req = new PVPRecordReplayReq();
            req.InstanceId = instanceId;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage PVPRecordReplayReq fail");
            }
        }

        public void OnPVPRecordShareReq(UInt64 instanceID, bool shareToWorld, bool shareToGuild)
        {
            PVPRecordShareReq req = new PVPRecordShareReq();
            req.InstanceId = instanceID;
            req.ShareToWorld = shareToWorld;
            req.ShareToGuild = shareToGuild;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnPVPRecordShareReq fail");
            }
        }
        #endregion

        #region 竞技场外围

        /// <summary>
        /// Appends every tier from the config map to ArenaRewardData without sorting or clearing,
        /// so calling it twice duplicates entries, and the order is the dictionary's enumeration
        /// order.
        /// </summary>
        protected void FillArenaRewardData()
        {
            Dictionary<int, ConfArenaReward> dict = LogicDataHelper.ConfigDataLoader.GetArenaRewardMap();
            foreach (KeyValuePair<int, ConfArenaReward> data in dict)
            {
                ArenaRewardData.Add(data.Value);
            }
        }
        /// <summary>
        /// Binary search for the tier whose RankMin..RankMax holds rank; it needs ArenaRewardData
        /// sorted by RankMin with no overlapping ranges. Example with tiers 1-1, 2-10, 11-50: rank
        /// 7 checks middle index 1 (2-10) and returns it; rank 60 moves left past the end and
        /// returns null.
        /// </summary>
        public ConfArenaReward GetArenaRewardByRank(int rank)
        {
            if (ArenaRewardData.Count == 0)
            {
                return null;
            }
            int left = 0;
            int right = ArenaRewardData.Count - 1;
            while (left <= right)
            {
                int middle = (left + right) / 2;
                ConfArenaReward confArenaReward = ArenaRewardData[middle];
                if (rank >= confArenaReward.RankMin && rank <= confArenaReward.RankMax)
                {
                    return confArenaReward;
                }
                else if (rank < confArenaReward.RankMin)
                {
                    right = middle - 1;
                }
                else
                {
                    left = middle + 1;
                }
            }
            return null;
        }
        /// <summary>
        /// Finds the tier just above the current one by looking up RankMin - 1. Example: rank 30 in
        /// tier 11-50 looks up rank 10 and returns tier 2-10; in a tier starting at 1 it looks up 0
        /// and returns null.
        /// </summary>
        public ConfArenaReward GetNextRankArenaReward()
        {
            ConfArenaReward confArenaReward = GetArenaRewardByRank(currentArenaRank);
            if (confArenaReward != null)
            {
                return GetArenaRewardByRank(confArenaReward.RankMin - 1);
            }
            return null;
        }
        /// <summary>
        /// Remaining paid refreshes are the VIP allowance minus refreshes already used, floored at
        /// zero. Example: allowance 5 and 2 used gives 3; 6 used gives 0.
        /// </summary>
        public int GetReleaseArenaRefreshCount()
        {
            ConfVIPPrivilege confVIPPrivilege = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel);
            return confVIPPrivilege.ArenaChallengeRefreshCount > arenaRefreshChallengeCount ? confVIPPrivilege.ArenaChallengeRefreshCount - arenaRefreshChallengeCount : 0;
        }
        public int GetArenaRefreshCost()
        {
            ConfVIPPrivilege confVIPPrivilege = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel);
            // The cost array is indexed by the number of refreshes already bought, so it needs an
            // entry for that count; with a count equal to the array length the index is out of
            // range, and callers should check GetReleaseArenaRefreshCount first.
            return confVIPPrivilege.ArenaChallengeRefreshCost[arenaRefreshChallengeCount];
        }

        public int arenaRemainChallengeCount { get; set; }
        public int arenaMaxChallengeCount
        {
            get
            {
                // Read from config on every access rather than cached, so it always matches the
                // currently loaded constants.
                return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ArenaChallengeNumMax).Value;
            }
        }
        public int arenaRefreshChallengeCount { get; set; }
        public int currentArenaRank { get; set; }
        public int oldRank { get; set; }
        public int newRank { get; set; }
        public int oldHighestRank { get; set; }
        public int highestRankAward { get; set; }
        public bool isExistHighestRankReward { get; set; }
        public bool IsExistNewArenaRecord { get; private set; }

      
        /// <summary>
        /// The old level is compared before bjLevel is overwritten, so OnPlayerLevelUp receives the
        /// old and new levels; any difference, not only an increase, triggers the user guide check
        /// and the level-up call.
        /// </summary>
        void OnPlayerExpNtf(PlayerExpNtf msg)
        {
            if (bjLevel != (int)msg.CurrentLevel)
            {
                UserGuideUITask.TriggerUserGuide(UserGuideUITask.CreateTriggerCondByPlayerLevel((int)msg.CurrentLevel));
                OnPlayerLevelUp(bjLevel, (int)msg.CurrentLevel);
            }
            bjExp = msg.Exp;
            bjLevel = (int)msg.CurrentLevel;
        }

        void OnPlayerStrengthEnergyNtf(PlayerStrengthEnergyNtf msg)
        {
            strength = msg.Strength;
            energy = msg.Energy;
            // The server sends countdowns in seconds; they are turned into absolute times on the
            // server clock so the client can show when strength and energy next increase.
            strengthIncTime = CurrentServerTime.AddSeconds(msg.StrengthCountdown);
            energyIncTime = CurrentServerTime.AddSeconds(msg.EnergyCountdown);
            strengthSupplementCount = msg.StrengthSupplementCount;
            energySupplementCount = msg.EnergySupplementCount;
            
            // One shared update event covers both stamina and money changes, so listeners refresh
            // all player info on either.
            if (EventOnPlayerInfoUpdate != null)
            {
                EventOnPlayerInfoUpdate();
            }
        }

        void OnPlayerMoneyInfoNtf(PlayerMoneyInfoNtf msg)
        {
            gameMoney = msg.CurrentGameMoney;
            goldMoney = msg.CurrentGoldMoney;
            if (EventOnPlayerInfoUpdate != null)
            {
                EventOnPlayerInfoUpdate();
            }
        }

        void OnPlayerLegacyPointNtf(PlayerLegacyPointNtf msg)
        {
            // Stores the value only; no event is raised, so listeners must read legacyPoint
            // themselves.
            legacyPoint = msg.LegacyPoint;
        }
        #endregion
    }

}
