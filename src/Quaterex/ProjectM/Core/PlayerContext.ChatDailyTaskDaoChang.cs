/*
 * Keeps part of the player's client-side state in step with the game server and answers small
 * queries from it. Each Req method builds one protocol message, sends it through _serverConnection
 * and only logs when the send fails. The matching Ack or Ntf handler then updates fields on
 * PlayerContext, such as the chat logs, challenge counts, the daily task list, clientDaoChangInfo
 * and the equipment collections, and raises its event when a subscriber is attached. Some handlers
 * read state that a request left behind: OnActiveSweepInfoAck reads levelType, which
 * OnActiveSweepReq sets, and CheckReqVisible reads SendTime, which OnUserChatReq sets.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.BattleSimulater;

namespace Quaterex.ProjectM.Core
{
	public partial class PlayerContext : IClientEventHandler
	{
		// 卡片碎片
		public void SortCardFragment (List<ClientCardFragmentInfo> _cachedCardFragmentList, SortType sortType)
		{
			// Comparator order: combinable fragments come first, then higher Star, then higher
			// CurrCount. For example, a combinable 3-star fragment gives -1 against a
			// non-combinable 5-star one, so it sorts ahead. List.Sort is not stable, so fragments
			// that tie on all three keys may change places.
			_cachedCardFragmentList.Sort (delegate(ClientCardFragmentInfo p1, ClientCardFragmentInfo p2) {
				int ret = 0;
				if (p1.IsCombineable ()) {
					ret = p2.IsCombineable () ? 0 : -1;
				} else {
					ret = p2.IsCombineable () ? 1 : 0;
				}
				if (ret == 0) {
					// Sorts stars from high to low: p1.Star 5 against p2.Star 3 gives -1, so p1
					// comes first.
					ret = p1.Star < p2.Star ? 1 : p1.Star == p2.Star ? 0 : -1;
				}
				if (ret == 0) {
					ret = p1.CurrCount < p2.CurrCount ? 1 : p1.CurrCount == p2.CurrCount ? 0 : -1;
				}
				return ret;
			});
		}

		/// <summary>
		/// Does a linear scan and returns the first fragment whose CardId matches, cast to int.
		/// Returns 0 when the player holds no fragment for that card.
		/// </summary>
		public int GetCardFragmentCount (int id)
		{
			foreach (var cardFragment in clientCardFragmentList) {
				if (cardFragment.CardId == id) {
					return (int)cardFragment.CurrCount;
				}
			}
			return 0;
		}
		#region 业务接口
		public static FightProcessType GetCardFightProcessType (ClientCardInfo card, int index = -1)
		{
			FightProcessType ret = FightProcessType.FightProcessType_Invalid;
			// -1 means the caller left the choice open. The int overload of
			// UnityEngine.Random.Range excludes its upper bound, so this picks 0, 1 or 2.
			if (index == -1) {
				index = UnityEngine.Random.Range (0, 3);
			}
		
			// 0 picks a normal hit, 1 a critical hit and 2 the card's active-skill process. Any
			// other index returns FightProcessType_Invalid. Attackers and Defenders get the Slash
			// variants, and every other profession gets Shoot.
			switch (index) {
			case 0: {
				if (card.GetCardProfession () == ProfessionType.ProfessionType_Attacker || card.GetCardProfession () == ProfessionType.ProfessionType_Defender) {
					ret = FightProcessType.FightProcessType_Slash;
				} else {
					ret = FightProcessType.FightProcessType_Shoot;
				}
				break;
			}
			case 1: {
				if (card.GetCardProfession () == ProfessionType.ProfessionType_Attacker || card.GetCardProfession () == ProfessionType.ProfessionType_Defender) {
					ret = FightProcessType.FightProcessType_SlashCritical;
				} else {
					ret = FightProcessType.FightProcessType_ShootCritical;
				}
				break;
			}
			case 2: {
				ret = card.GetActiveSkillProcessType ();
				break;
			}
			default:
				break;
			}
			return ret;
		}

		public static string GetCardTalkSound (ClientCardInfo card)
		{
			// Gathers at most two candidate strings and skips the null config entries. With both
			// present, Range(0, 2) picks either one with equal chance. With neither present, the
			// method returns null.
			List<string> soundList = new List<string> ();
			if (card.ConfCardInfo.SkillDialog != null)
				soundList.Add (card.ConfCardInfo.SkillDialog);
			if (card.ConfCardInfo.MainUIDialogList != null)
				soundList.Add (card.ConfCardInfo.MainUIDialogList);
			int index = 0;
			if (soundList.Count != 0) {
				index = UnityEngine.Random.Range (0, soundList.Count);
				return soundList [index];
			}
			return null;
		}

		public static string GetCardTalkText (ClientCardInfo card)
		{
			string talkText = string.Empty;
			List<string> TalkTextList = new List<string> ();
			// The freshly allocated list is replaced at once by the config list. The result is a
			// random entry from it, or the empty string when it has no entries.
			TalkTextList = card.ConfCardInfo.TalkText;
			if (TalkTextList.Count != 0) {
				int index = UnityEngine.Random.Range (0, TalkTextList.Count);
				talkText = TalkTextList [index];
			}
			return talkText;
		}
		#endregion
		
		public bool HasMoreLowLevelCard ()
		{
			// Counts the cards below 3 stars that are not in the battle team. The method returns
			// true once that count reaches the configured threshold; with a threshold of 5, five
			// such cards are enough.
			int count = 0;

			foreach (var card in clientCardInfoList) {	
				if (!card.IsInBattleTeam ()) {
					if (card.Star < 3) {
						count++;
					}
				}
			}	
			
			return count >= LogicDataHelper.ConfigDataLoader.GetConfigableConst (ConfigableConstId.ConfigableConstId_SellLowerLevelCardCount).Value;
		}

		#region －－－－－－－－－－－－随机选牌－－－－－－－－－－－－
		public void OnCardSelectOneInThreeAck (PlayerSelectOneInThreeAck msg)
		{
			// The flag is set only by a non-null message with Result 0. The event below still
			// fires for null or failed messages, so subscribers must handle those cases.
			if (msg != null) {
				if (msg.Result == 0) {
					CardSelectOneInThreeFlag = true;
				}
			}
			if (EventOnCardSelectOneInThreeAck != null) {
				EventOnCardSelectOneInThreeAck (msg);
			}
		}

		public void OnCardSelectOneInThreeReq (int idx)
		{
			PlayerSelectOneInThreeReq req = new PlayerSelectOneInThreeReq ();
			// The chosen slot index is sent to the server as given.
			req.Index = idx;
			
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage OnCardSelectOneInThreeReq fail");
			}
		}

		public bool CardSelectOneInThreeFlag { get; private set; }

		#endregion
		#region－－－－－－－－－－－－聊天－－－－－－－－－－－－
		public void OnUserChatInfoNtf (UserChatInfoNtf msg)
		{
			ChatLogItem item = new ChatLogItem ();
			// Per the inline labels, type 1 goes to the world/system log and type 3 to the guild
			// log. Type 2 only logs an error. Every type, unknown ones included, still sets
			// hasNewChatLog and raises both events below.
			switch (msg.Type) {
			case 1://世界
				item.ChatMessageType = ChatLogItem.ChatLogType.Word;
				item.UserMessage = msg;
				// Each log is capped at chatLogMaxCount. The oldest entry at index 0 is dropped
				// before the new one is appended, so the list keeps the most recent messages in
				// arrival order.
				if (ChatLogWorldAndSystemList.Count >= chatLogMaxCount) {
					ChatLogWorldAndSystemList.RemoveAt (0);
				}
				ChatLogWorldAndSystemList.Add (item);
				break;
			case 2://私聊
				Debug.LogError ("Private Message is Null");
				break;
			case 3://公会
				item.ChatMessageType = ChatLogItem.ChatLogType.Guild;
				item.UserMessage = msg;
				// The guild title id is cast straight to GuildTitle with no range check.
				item.FormGuildTitle = (GuildTitle)msg.FromGuildTitleId;
				if (ChatLogGuildList.Count >= chatLogMaxCount) {
					ChatLogGuildList.RemoveAt (0);
				}
				ChatLogGuildList.Add (item);
				break;
			default:
				break;
			}
			hasNewChatLog = true;
			if (EventOnUserChatInfoNtf != null) {
				EventOnUserChatInfoNtf (msg);
			}
			UpdateChatState ();
		}

		public void OnUserChatAck (UserChatAck msg)
		{
			if (EventOnUserChatAck != null) {
				EventOnUserChatAck (msg);
			}
		}

		public bool CheckReqVisible ()
		{
			bool visible = false;
			// Measures the seconds since the last chat send, using local DateTime.Now just as
			// OnUserChatReq does. A send at 12:00:00 checked at 12:00:11 gives 11, which is above
			// 10, so visible is true. Exactly 10 seconds still returns false.
			int seconds = (int)(DateTime.Now - SendTime).TotalSeconds;
			if (seconds > 10) {
				visible = true;
			} else {
				visible = false;
			}
			return visible;
		}

		public void OnUserChatReq (int chatType, string userID, string content)
		{
			UserChatReq req = new UserChatReq ();
			req.Type = chatType;
			req.DestUserId = userID;
			req.Content = content;
			// SendTime is stamped before sending, so the 10-second gate in CheckReqVisible applies
			// even when the send fails.
			SendTime = DateTime.Now;
			
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage ChatBriefListReq fail");
			}
		}

		public ChatLogItem GetOneChatLogItem (ChatLogItem.ChatLogType chatLogType)
		{
			// Reading the newest item counts as having seen the log: the new-message flag is
			// cleared and listeners are told the chat state changed.
			hasNewChatLog = false;
			UpdateChatState ();
			ChatLogItem msg = null;
			switch (chatLogType) {
			case ChatLogItem.ChatLogType.Guild:
				// Returns the last, newest entry. The selected list must not be empty, because
				// indexing Count - 1 on an empty list throws.
				msg = ChatLogGuildList [ChatLogGuildList.Count - 1];
				break;
			case ChatLogItem.ChatLogType.Private:
			case ChatLogItem.ChatLogType.System:
			case ChatLogItem.ChatLogType.Word:
			default:
				// Private, System, World and unknown types all read the shared world/system list.
				msg = ChatLogWorldAndSystemList [ChatLogWorldAndSystemList.Count - 1];
				break;
			}
			return msg;
		}

		public List<ChatLogItem> GetChatLogListForLogType (ChatLogItem.ChatLogType chatLogType)
		{
			List<ChatLogItem> chatLogList = new List<ChatLogItem> ();
			switch (chatLogType) {
			case ChatLogItem.ChatLogType.Guild:
				// Returns the stored list itself rather than a copy, so changes a caller makes go
				// straight into the chat log. The list allocated above is discarded.
				chatLogList = ChatLogGuildList;
				break;
			case ChatLogItem.ChatLogType.Private:
			case ChatLogItem.ChatLogType.System:
			case ChatLogItem.ChatLogType.Word:
			default:
				chatLogList = ChatLogWorldAndSystemList;
				break;
			}
			return chatLogList;
		}

		public void AddChatLogItem (UserChatInfoNtf msg)
		{

		}

		public void AddChatLogItem (PlayerAnnouncementNtf msg)
		{

		}

		public void UpdateChatState ()
		{
			// Raised after each incoming chat message and after each read through
			// GetOneChatLogItem.
			if (EventOnChatStateUpdate != null) {
				EventOnChatStateUpdate ();
			}
		}

		public void ClearLastSendMessageTime ()
		{
			// Resets lastSendMessageTime, a field separate from the SendTime that CheckReqVisible
			// reads.
			lastSendMessageTime = 0;
			
		}

		#endregion
		#region－－－－－－－－经验金头活动－－－－－－－－－－－
		public void OnActiveInstanceInfoAck (ActiveInstanceInfoAck msg)
		{
			// Instance id 1 updates the money counter and id 2 the exp counter.
			// ChuangWangBaoZangInstanceId ends up as the last open entry in list order, and it
			// keeps its old value if no entry is open.
			foreach (var info in msg.InstanceInfo) {
				if (info.ActiveInstanceId == 1) {
					MoneyInstanceChallengeCount = info.ChallengeCountLeft;
				} else if (info.ActiveInstanceId == 2) {
					ExpInstanceChallengeCount = info.ChallengeCountLeft;
				}
				if (info.IsOpen) {
					this.ChuangWangBaoZangInstanceId = info.ActiveInstanceId;
				}
			}

			if (EventOnActiveInstanceInfoAck != null) {
				EventOnActiveInstanceInfoAck (msg);
			}
		}

		public void OnActiveSweepInfoAck (ActiveInstanceSweepAck msg)
		{
			// Challenge counts change only on Result 0. levelType holds the activity id from the
			// most recent OnActiveSweepReq: 1 updates the money counter, and any other value
			// updates the exp counter.
			if (msg.Result == 0) {
				if (levelType == 1) {
					MoneyInstanceChallengeCount = msg.ChallengeNumLeft;
				} else {
					ExpInstanceChallengeCount = msg.ChallengeNumLeft;
				}
			}
			if (EventOnActiveSweepInfoAck != null) {
				EventOnActiveSweepInfoAck (msg);
			}
		}

		protected void OnPVEActiveFightResultVerifyAck (PVEActiveFightResultVerifyAck ack)
		{
			// Applies the same id mapping as OnActiveInstanceInfoAck: 1 is money and 2 is exp.
			// Other ids change neither counter.
			if (ack.PveInstanceId == 1) {
				MoneyInstanceChallengeCount = ack.ChallengeCountLeft;
			} else if (ack.PveInstanceId == 2) {
				ExpInstanceChallengeCount = ack.ChallengeCountLeft;
			}
			if (ack.DropInfo != null) {
				// On a level-up, the current bjLevel is read from the global GameClient player
				// context and passed to DataEyeManger.
				if (ack.DropInfo.IsPlayerLevelUp == true) {
					DataEyeManger.instance.OnLevelUp (GameClient.instance.playerContext.bjLevel);
				}
			}
			if (EventOnPVEActiveFightResultVerifyAck != null) {
				EventOnPVEActiveFightResultVerifyAck (ack);
			}
		}

		public int MoneyInstanceChallengeCount { get; protected set; }

		public int ExpInstanceChallengeCount { get; protected set; }

		public int ChuangWangBaoZangInstanceId { get; protected set; }

		public void OnActiveInstanceReq ()
		{
			ActiveInstanceInfoReq req = new ActiveInstanceInfoReq ();
			
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage ActiveInstanceInfoReq fail");
			}
		}

		public void OnActiveSweepReq (int activityId, int levelId)
		{
			ActiveInstanceSweepReq req = new ActiveInstanceSweepReq ();
			req.PveInstanceId = activityId;
			req.PveLevelId = levelId;
			// levelType is remembered before the send and even if the send fails. This is how
			// OnActiveSweepInfoAck later knows which counter the reply belongs to.
			levelType = activityId;
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage ActiveInstanceSweepReq fail");
			}
		}

		public void OnPveActiveFightResultVerify (int instanceId, int levelId, PveBattleSimCtx simCtx)
		{
			PVEActiveFightResultVerifyReq verifyReq = new PVEActiveFightResultVerifyReq ();
			verifyReq.PveInstanceId = instanceId;
			verifyReq.PveLevelId = levelId;
			verifyReq.RandomSeed = simCtx.RandomSeed;
			//序列化
			Quaterex.ProjectM.Protocol.ProPveBattleSimCtx proSimCtx = new Quaterex.ProjectM.Protocol.ProPveBattleSimCtx ();
			// Copies each input command field by field into its protocol form, keeping the
			// original order. CmdType is sent as the enum's name string, and grid index and
			// location become ProVector2D pairs.
			foreach (var inputCmd in simCtx.PlayerInputCmdList) {
				ProPlayerInputCmd proCmd = new ProPlayerInputCmd ();
				proCmd.CmdType = inputCmd.CmdType.ToString ();
				proCmd.DestGridIndex = new ProVector2D () { X = inputCmd.DestGridIndex.X, Y = inputCmd.DestGridIndex.Y };
				proCmd.DestLocation = new ProVector2D () { X = inputCmd.DestLocation.X, Y = inputCmd.DestLocation.Y };
				proCmd.InputTime = inputCmd.InputTime;
				proCmd.Param = inputCmd.Param;
				proCmd.SrcActor = inputCmd.SrcActor;
				proSimCtx.PlayerInput.Add (proCmd);
			}
			// The winning team from the local simulation is sent as the result, together with the
			// seed and inputs above.
			proSimCtx.Result = simCtx.WinTeam;
			verifyReq.SimCtx = proSimCtx;
			if (!_serverConnection.SendMessage (verifyReq)) {
				Debug.LogError ("PlayerContext SendMessage PVEActiveFightResultVerifyReq fail");
			}
		}

		#endregion

		#region －－－－－－－－日常任务－－－－－－－－－－－－
		public void OnDailyTaskInfoAck (DailyTaskInfoAck msg)
		{
			// Replaces the whole task list with the server's list, sorts it for display and stores
			// how many bonuses were taken.
			DailyTaskInfoList.Clear ();
			foreach (ProDailyTaskInfo info in msg.TaskInfo) {
				DailyTaskInfoList.Add (info);
			}
			SortDailyTaskList ();
			this.BonusTakenCount = msg.BonusTaken;
			
			if (EventOnDailyTaskInfoAck != null) {
				EventOnDailyTaskInfoAck ();
			}
		}

		public void OnDailyTaskSingleRewardAck (DailyTaskSingleRewardAck msg)
		{
			if (EventOnDailyTaskSingleRewardAck != null) {
				// The local update runs only while a subscriber is attached and Result is 0.
				// UpdateDailyTaskSingleTaskInfo also raises EventOnDailyTaskInfoAck before this
				// event fires.
				if (msg.Result == 0) {
					UpdateDailyTaskSingleTaskInfo (msg.TaskInfo);
				}
				EventOnDailyTaskSingleRewardAck (msg);
			}
		}

		public void OnDailyTaskBonusBoxAck (DailyTaskBonusBoxAck msg)
		{
			// BonusTaken is stored whatever the result is.
			this.BonusTakenCount = msg.BonusTaken;
			if (EventOnDailyTaskBonusBoxAck != null) {
				EventOnDailyTaskBonusBoxAck (msg);
			}

		}

		public void OnDailyTaskInfoReq ()
		{
			DailyTaskInfoReq req = new DailyTaskInfoReq ();
			
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage DailyTaskInfoReq fail");
			}
		}

		public void OnDailyTaskSingleRewardReq (int type)
		{
			DailyTaskSingleRewardReq req = new DailyTaskSingleRewardReq ();
			req.Type = type;
			
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage DailyTaskSingleRewardReq fail");
			}
		}	

		public void OnDailyTaskBonusBoxReq (int idx)
		{
			DailyTaskBonusBoxReq req = new DailyTaskBonusBoxReq ();
			req.BoxIndex = idx;
			
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage DailyTaskBonusBoxReq fail");
			}
		}

		public void UpdateDailyTaskSingleTaskInfo (ProDailyTaskInfo _taskInfo)
		{
			// Matches on Type and copies only HasRewarded into the first match. If nothing
			// matches, the list is still re-sorted and the event still fires.
			foreach (ProDailyTaskInfo info in DailyTaskInfoList) {
				if (info.Type == _taskInfo.Type) {
					info.HasRewarded = _taskInfo.HasRewarded;
					break;
				}
			}
			SortDailyTaskList ();

			if (EventOnDailyTaskInfoAck != null) {
				EventOnDailyTaskInfoAck ();
			}
		}

		protected void SortDailyTaskList ()
		{
			// Each comparison looks up both tasks' config. Status 1 means reached but unrewarded,
			// 2 means in progress and 3 means rewarded; the list sorts by status ascending, then
			// by Type. For example, a rewarded task (3) against one with 5 of 5 done (1) gives 3 -
			// 1 = 2, so the finished-but-unclaimed task comes first.
			DailyTaskInfoList.Sort (
				delegate(ProDailyTaskInfo e1, ProDailyTaskInfo e2) {
					int status1, status2;
					ConfDailyTaskInfo conf1 = LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo ((DailyTaskType)e1.Type);
					ConfDailyTaskInfo conf2 = LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo ((DailyTaskType)e2.Type);
					if (e1.HasRewarded) {
						status1 = 3;
					} else if (e1.CompletedNumToday >= conf1.AchieveNum) {
						status1 = 1;
					} else {
						status1 = 2;
					}
					if (e2.HasRewarded) {
						status2 = 3;
					} else if (e2.CompletedNumToday >= conf2.AchieveNum) {
						status2 = 1;
					} else {
						status2 = 2;
					}
					if (status1 != status2) {
						return status1 - status2;
					}
					return e1.Type - e2.Type;
				}
			);
		}

		public int BonusTakenCount { get; set; }

		#endregion

		#region －－－－－－－－道成活动－－－－－－－－－－－－
		public void OnDaoChangInfoAck (DaoChangInfoAck ack)
		{
			clientDaoChangInfo.ApplicationFinished = ack.ApplicationFinished;
			// The server's long values are passed to new DateTime(long), which reads them as
			// ticks.
			clientDaoChangInfo.CurrentActivityStartTime = new DateTime (ack.CurrentActivityStartTime);
			clientDaoChangInfo.ChallengeCountPurchaseCount = ack.ChallengeCountPurchaseCount;
			clientDaoChangInfo.ReleaseChallengeCount = ack.ReleaseChallengeCount;
			clientDaoChangInfo.ChallengeCount = ack.ChallengeCount;
			clientDaoChangInfo.ChallengeCountRecoverTime = new DateTime (ack.ChallengeCountRecoverTime);

			// The activity ids are turned into config records here, so the client holds config
			// data rather than raw ids.
			clientDaoChangInfo.CurrentActivityInfo = LogicDataHelper.ConfigDataLoader.GetDaoChangActivityInfo (ack.CurrentActivityId);
			clientDaoChangInfo.DiamondRankList = ack.DiamondRankList;
			clientDaoChangInfo.GoldRankList = ack.GoldRankList;
			clientDaoChangInfo.NextActivityInfo = LogicDataHelper.ConfigDataLoader.GetDaoChangActivityInfo (ack.NextActivityId);
			clientDaoChangInfo.NextActivityStartTime = new DateTime (ack.NextActivityStartTime);
			clientDaoChangInfo.PlayerList = ack.PlayerList;
			clientDaoChangInfo.SilverRankList = ack.SilverRankList;
			
			clientDaoChangInfo.State = (DaoChangActivityState)ack.State;
			clientDaoChangInfo.SuperBuffEndTime = new DateTime (ack.SuperBuffEndTime);
			clientDaoChangInfo.GroupId = ack.GroupId;
			clientDaoChangInfo.GradeId = ack.GradeId;
			clientDaoChangInfo.TeamIndex = ack.TeamIndex;
			// The time is taken from the server clock, not DateTime.Now, so later comparisons
			// against server times stay in one timebase.
			clientDaoChangInfo.DaoChangInfoAckTime = GameClient.instance.playerContext.CurrentServerTime;

			//当前对手列表，包括本人和其他三个对手
			clientDaoChangInfo.TeamUserIdList = ack.TeamUserIdList;

			// Removes the player's own UserId from TeamUserIdList, matching on bjName. The list is
			// shared by reference with the ack, so subscribers to the event see the trimmed list
			// too. A non-empty PlayerList must contain an entry with the player's name, because
			// otherwise Find returns null and reading UserId throws.
			if (ack.PlayerList != null && ack.PlayerList.Count > 0) {
				//排序好的列表，排在第一个的为本人。需要把本人从TeamUserIdList删除掉
				string id = ack.PlayerList.Find (
					(elem) => {
						return elem.Name == GameClient.instance.playerContext.bjName;
					}
				).UserId;

				clientDaoChangInfo.TeamUserIdList.Remove (id);
			}

			if (EventOnDaoChangInfoAck != null) {
				EventOnDaoChangInfoAck (ack);
			}
		}
		public void OnDaoChangApplicationAck (DaoChangApplicationAck ack)
		{
			// Any non-zero result sets ApplicationFinished to false.
			clientDaoChangInfo.ApplicationFinished = (ack.Result == 0);

			if (EventOnDaoChangApplicationAck != null) {
				EventOnDaoChangApplicationAck (ack);
			}
		}

		public void OnDaoChangChallengeCountPurchaseAck (DaoChangChallengeCountPurchaseAck ack)
		{
			if (ack.Result == 0) {
				clientDaoChangInfo.ChallengeCountPurchaseCount = ack.ChallengeCountPurchaseCount;
				//剩余挑战次数增加
				clientDaoChangInfo.ReleaseChallengeCount += LogicDataHelper.ConfigDataLoader.GetConfigableConst (ConfigableConstId.ConfigableConstId_DaoChangActivityPurcharseChallengeCount).Value;
				if (clientDaoChangInfo.ReleaseChallengeCount > clientDaoChangInfo.MaxChallengeCount) {
					clientDaoChangInfo.ReleaseChallengeCount = clientDaoChangInfo.MaxChallengeCount;
				}
			}

			if (EventOnDaoChangChallengeCountPurchaseAck != null) {
				EventOnDaoChangChallengeCountPurchaseAck (ack);
			}
		}

		public void OnDaoChangPVPFightResultVerifyAck (DaoChangPVPFightResultVerifyAck ack)
		{
			// Unlike the other handlers, any non-negative Result counts as success here. The
			// remaining count comes from the server, while ChallengeCount is incremented locally.
			if (ack.Result >= 0) {
				clientDaoChangInfo.SuperBuffEndTime = new DateTime (ack.SuperBuffEndTime);
				clientDaoChangInfo.ReleaseChallengeCount = (int)ack.ChallengeNumLeft;
				clientDaoChangInfo.PlayerList = ack.PlayerList;
				clientDaoChangInfo.ChallengeCount++;
				clientDaoChangInfo.NeedShowSuperBuffEffect = ack.SuperBuffOpen;
			}

			if (EventOnDaoChangPVPFightResultVerifyAck != null) {
				EventOnDaoChangPVPFightResultVerifyAck (ack);
			}
		}

		public void OnDaoChangInfoReq ()
		{
			DaoChangInfoReq req = new DaoChangInfoReq ();
			
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage DaoChangInfoReq fail");
			}
		}
		public void OnDaoChangApplicationReq ()
		{
			DaoChangApplicationReq req = new DaoChangApplicationReq ();
			
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage DaoChangApplicationReq fail");
			}
		}

		public void OnDaoChangChallengeCountPurchaseReq ()
		{
			DaoChangChallengeCountPurchaseReq req = new DaoChangChallengeCountPurchaseReq ();
			
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage DaoChangChallengeCountPurchaseReq fail");
			}
		}


		public void OnDaoChangPVPFightResultVerifyReq (string userId, bool useCurrentBattleTeam)
		{
			DaoChangPVPFightResultVerifyReq req = new DaoChangPVPFightResultVerifyReq ();
			req.UserId = userId;
			// Names the opponent and says whether the current battle team is used.
			req.UseCurrentBattleTeam = useCurrentBattleTeam;
			if (!_serverConnection.SendMessage (req)) {
				Debug.LogError ("PlayerContext SendMessage DaoChangPVPFightResultVerifyReq fail");
			}
		}

		#endregion

		#region －－－－－－－－－装备－－－－－－－－－－－－
		// 装备
		void OnEquipListAck (EquipListAck equipListAck)
		{
			// Rebuilds the dictionary, keyed by InstanceId. Dictionary.Add throws if one list
			// carries the same id twice.
			clientEquipDict.Clear ();
			foreach (var info in equipListAck.Equip) {
				ClientEquipInfo clientEquipInfo = new ClientEquipInfo (info);
				clientEquipDict.Add (info.InstanceId, clientEquipInfo);
			}
			LastEquipListUpdateTime = DateTime.Now;
		}

		protected void OnEquipGetNtf (EquipGetNtf msg)
		{
			// Add throws for an id already in the dictionary, so each notification must carry only
			// instances that are new to the client.
			foreach (var info in msg.Equips) {
				ClientEquipInfo clientEquipInfo = new ClientEquipInfo (info);
				clientEquipDict.Add (info.InstanceId, clientEquipInfo);
			}
			LastEquipListUpdateTime = DateTime.Now;
			if (EventOnEquipGetNtf != null) {
				EventOnEquipGetNtf ();
			}
		}

		protected void OnEquipRemoveNtf (EquipRemoveNtf msg)
		{
			foreach (var id in msg.EquipInstanceId) {
				// Dictionary.Remove ignores ids that are not present.
				clientEquipDict.Remove (id);
			}
			LastEquipListUpdateTime = DateTime.Now;
			if (EventOnEquipRemoveNtf != null) {
				EventOnEquipRemoveNtf ();
			}
		}

		protected void OnEquipSellAck (EquipSellAck msg)
		{
			// Only the update timestamp moves here; the equipment collections are left unchanged.
			LastEquipListUpdateTime = DateTime.Now;
			if (EventOnEquipSellAck != null) {
				EventOnEquipSellAck (msg);
			}
		}

		// 装备碎片
		void OnEquipFragmentListAck (EquipFragmentListAck equipFragmentListAck)
		{
			// Replaces the fragment list with the server's full list.
			clientEquipFragmentList.Clear ();
			foreach (ProEquipFragmentInfo info in equipFragmentListAck.Fragment) {
				ClientEquipFragmentInfo clientEquipFragmentInfo = new ClientEquipFragmentInfo (info);
				clientEquipFragmentList.Add (clientEquipFragmentInfo);
			}
			LastEquipFragmentListUpdateTime = DateTime.Now;
		}

		void OnEquipFragmentUpdateNtf (EquipFragmentUpdateNtf msg)
		{
			bool bUpdated = false;
			// Updates the first entry with the same EquipId in place. An entry whose count drops
			// to 0 is kept with CurrCount 0.
			foreach (ClientEquipFragmentInfo i in clientEquipFragmentList) {
				if (i.EquipId == msg.Fragment.EquipId) {
					bUpdated = true;
					i.CurrCount = msg.Fragment.CollectCount;
					break;
				}
			}
			// A fragment not already held is added only when its count is non-zero.
			if (!bUpdated && msg.Fragment.CollectCount != 0) {
				ClientEquipFragmentInfo clientEquipFragmentInfo = new ClientEquipFragmentInfo (msg.Fragment);
				clientEquipFragmentList.Add (clientEquipFragmentInfo);
			}
			LastEquipFragmentListUpdateTime = DateTime.Now;
		}

		protected void OnEquipFragmentCombineAck (EquipFragmentCombineAck msg)
		{
			if (EventOnEquipFragmentCombineAck != null) {
				EventOnEquipFragmentCombineAck (msg);
			}
		}

		protected void OnEquipDecomposeAck (EquipDecomposeAck msg)
		{
			if (EventOnEquipDecomposeAck != null) {
				EventOnEquipDecomposeAck (msg);
			}
		}

		void OnEquipEnhanceAck (EquipEnhanceAck equipEnhanceAck)
		{
			int levelAdd = 0;
			int beforeHP = 0;
			int beforeAttack = 0;
			
			if (equipEnhanceAck.Result == 0) {
				ClientEquipInfo clientEquipInfo = null;
				
				if (clientEquipDict.TryGetValue (equipEnhanceAck.EquipInstanceId, out clientEquipInfo)) {
					// levelAdd is the server's new level minus the cached level. Moving from level
					// 3 to 5 gives 2.
					levelAdd = (int)(equipEnhanceAck.EnhanceLevel - clientEquipInfo.EnhanceLevel);
					
					// beforeHP and beforeAttack first hold the old bonuses and are then reused to
					// hold the increase. If HPAdd goes from 100 to 140 after the level change,
					// beforeHP ends as 40. On failure or an unknown id, all three values stay 0.
					beforeHP = clientEquipInfo.HPAdd;
					beforeAttack = clientEquipInfo.AttackAdd;
					
					clientEquipInfo.EnhanceLevel = equipEnhanceAck.EnhanceLevel;
					clientEquipInfo.EnhanceGameMoney = equipEnhanceAck.EnhanceGameMoney;
					LastEquipListUpdateTime = DateTime.Now;
					
					beforeHP = clientEquipInfo.HPAdd - beforeHP;
					beforeAttack = clientEquipInfo.AttackAdd - beforeAttack;
					
					ClientCardInfo cardInfo = clientEquipInfo.GetOwner ();
					if (cardInfo != null) {
						// Marks the owning card's equipment as changed, so values that depend on
						// it can be rebuilt.
						cardInfo.SetEquipDirtyFlag ();
					}
				}
			}
			// Fight power is recalculated even when the enhance failed.
			RecalcFightPower ();
			if (EventOnEquipEnhanceAck != null) {
				EventOnEquipEnhanceAck (equipEnhanceAck, levelAdd, beforeHP, beforeAttack);
			}
		}

		void OnEquipReformAck (EquipReformAck equipReformAck)
		{
			// The reform result is written into the pending currentEquipReformResult, not into the
			// equipment dictionary. It takes effect only once OnEquipReformSaveResultAck commits
			// it.
			if (equipReformAck.Result == 0
				&& currentEquipReformResult != null
				&& equipReformAck.ReformProperty != null) {
				if (currentEquipReformResult.ReformInfo == null) {
					currentEquipReformResult.ReformInfo = new EquipReformPropertyInfo ();
				}
				currentEquipReformResult.ReformInfo.Attack = equipReformAck.ReformProperty.Attack;
				currentEquipReformResult.ReformInfo.HP = equipReformAck.ReformProperty.HP;
				currentEquipReformResult.ReformInfo.DamageRecvAdd = equipReformAck.ReformProperty.DamageRecvAdd;
				currentEquipReformResult.ReformInfo.DamageAdd = equipReformAck.ReformProperty.DamageAdd;
				
				ClientCardInfo cardInfo = currentEquipReformResult.GetOwner ();
				if (cardInfo != null) {
					cardInfo.SetEquipDirtyFlag ();
				}
			}
			if (EventOnEquipReformAck != null) {
				EventOnEquipReformAck (equipReformAck);
			}
		}

		void OnEquipReformSaveResultAck (EquipReformSaveResultAck equipReformSaveResultAck)
		{
			// The save is applied only when the pending reform belongs to the same instance. A
			// mismatched ack leaves the pending result in place.
			if (currentEquipReformResult != null && currentEquipReformResult.InstanceId == equipReformSaveResultAck.EquipInstanceId) {
				ClientEquipInfo clientEquipInfo = null;
				
				if (clientEquipDict.TryGetValue (equipReformSaveResultAck.EquipInstanceId, out clientEquipInfo)) {
					clientEquipInfo.ReformCount = equipReformSaveResultAck.ReformCount;
					if (clientEquipInfo.ReformInfo == null) {
						clientEquipInfo.ReformInfo = new EquipReformPropertyInfo ();
					}
					// Copies the saved properties from the ack into the cached equipment. Only
					// then is the pending result cleared.
					clientEquipInfo.ReformInfo.Attack = equipReformSaveResultAck.ReformProperty.Attack;
					clientEquipInfo.ReformInfo.HP = equipReformSaveResultAck.ReformProperty.HP;
					clientEquipInfo.ReformInfo.DamageRecvAdd = equipReformSaveResultAck.ReformProperty.DamageRecvAdd;
					clientEquipInfo.ReformInfo.DamageAdd = equipReformSaveResultAck.ReformProperty.DamageAdd;
					LastEquipListUpdateTime = DateTime.Now;
				}
				currentEquipReformResult = null;
			}
			RecalcFightPower ();
			if (EventOnEquipReformSaveResultAck != null) {
				EventOnEquipReformSaveResultAck (equipReformSaveResultAck);
			}
		}

		#endregion
	}
}
