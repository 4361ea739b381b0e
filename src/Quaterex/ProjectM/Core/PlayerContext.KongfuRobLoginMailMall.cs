/*
 * Keeps the player's client-side state in step with the server for kongfu items, kongfu robbing,
 * login, mail and the mall. Each public request method builds one protocol message and hands it to
 * _serverConnection; on a send failure it only logs, so no reply and no event follows. The
 * matching ack handlers copy the reply into fields and caches on this PlayerContext, then raise
 * the event of the same name if anyone subscribed. Some replies depend on state saved at request
 * time: the reform ack reads the instance id stored by OnKongfuReform, and the recharge ack
 * reports the order serial kept from the earlier serial ack.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.Tasks;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    public partial class PlayerContext : IClientEventHandler
    {
        //卡组
        protected void OnKongfuEnhanceAck(KongfuEnhanceAck msg)
        {
            // A result of 0 means success; on any other result the cached kongfu is left alone,
            // but the fight power is still recalculated and the event still fires.
            if (msg.Result == 0)
            {
                // The ack carries the full updated kongfu, so its instance id is used to find the
                // cached copy, and four progress fields are copied onto it.
                ClientKongfuInfo kongfu = GameClient.instance.playerContext.GetClientKongfuInfoById(msg.Kongfu.InstanceId);

                kongfu.EnhanceLevel = msg.Kongfu.EnhanceLevel;
                kongfu.ReformLevel = msg.Kongfu.ReformLevel;
                kongfu.CurrentExp = msg.Kongfu.CurrentExp;
                kongfu.TotalExp = msg.Kongfu.TotalExp;

                // A kongfu equipped on a card must mark that card dirty so that card-level data
                // built from its kongfu is refreshed; an unequipped kongfu has no owner, so
                // nothing is marked.
                ClientCardInfo card = kongfu.GetOwner();
                if (card != null)
                {
                    card.SetKongfuDirtyFlag();
                }
            }
            RecalcFightPower();
            if (EventOnKongfuEnhanceAck != null)
            {
                EventOnKongfuEnhanceAck(msg);
            }
        }

        protected void OnKongfuReformAck(KongfuReformAck msg)
        {
            if (msg.Result == 0)
            {
                // Unlike the enhance ack, this reply carries only the new ReformLevel and no
                // instance id. The target is the id that OnKongfuReform stored just before
                // sending, so only one reform should be in flight at a time.
                ClientKongfuInfo kongfu = GameClient.instance.playerContext.GetClientKongfuInfoById(currReformKongfuInstanceId);

                kongfu.ReformLevel = msg.ReformLevel;

                ClientCardInfo card = kongfu.GetOwner();
                if (card != null)
                {
                    card.SetKongfuDirtyFlag();
                }
            }
            if (EventOnKongfuReformAck != null)
            {
                EventOnKongfuReformAck(msg);
            }
        }

        protected void OnKongfuDecomposeAck(KongfuDecomposeAck msg)
        {
            // Decompose results are not applied to any cache here; subscribers get the raw ack.
            if (EventOnKongfuDecomposeAck != null)
            {
                EventOnKongfuDecomposeAck(msg);
            }
        }

        public void OnKongfuDecompose(List<ulong> kongfuList)
        {
            KongfuDecomposeReq req = new KongfuDecomposeReq();
            // Every id in the list is sent in one request; an empty list still sends a request
            // with no ids.
            req.KongfuInsIdList.AddRange(kongfuList);

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnKongfuDecompose fail");
                return;
            }
        }

        public void OnKongfuEnhance(ulong targetInstanceId, List<ulong> costInstanceIdList)
        {
            KongfuEnhanceReq req = new KongfuEnhanceReq();
            req.KongfuInsId = targetInstanceId;
            // costInstanceIdList is the set of kongfu consumed to feed the target; the server
            // reply arrives later through OnKongfuEnhanceAck.
            req.MaterialInsId.AddRange(costInstanceIdList);

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage KongfuEnhanceReq fail");
                return;
            }
        }

        public void OnKongfuReform(ulong targetInstanceId)
        {
            KongfuReformReq req = new KongfuReformReq();
            req.KongfuInsId = targetInstanceId;
            // Stored before sending because OnKongfuReformAck needs it to find the kongfu. It
            // stays set even when the send fails.
            currReformKongfuInstanceId = targetInstanceId;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage KongfuReformReq fail");
                return;
            }
        }

        public void OnKongfuFragmentListReq()
        {
            KongfuFragmentListReq req = new KongfuFragmentListReq();

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage KongfuFragmentListReq fail");
                return;
            }
        }

        public void OnKongfuFragmentCombineReq(int kongfuId)
        {
            KongfuFragmentCombineReq req = new KongfuFragmentCombineReq();
            req.KongfuId = kongfuId;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage KongfuFragmentCombineReq fail");
                return;
            }
        }

        /// <summary>
        /// Returns null for an unknown instance id. Callers such as the enhance and reform acks use
        /// the result without a null check.
        /// </summary>
        internal ClientKongfuInfo GetClientKongfuInfoById(ulong instanceId)
        {
            ClientKongfuInfo ret = null;
            if (!(clientKongfuDict.TryGetValue(instanceId, out ret)))
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Linear scan that returns the first fragment entry with this kongfu id, or null when
        /// there is none.
        /// </summary>
        internal ClientKongfuFragmentInfo GetClientKongfuFragmentInfoById(int kongfuId)
        {
            foreach (var fragment in clientKongfuFragmentList)
            {
                if (fragment.KongfuId == kongfuId)
                {
                    return fragment;
                }
            }
            return null;
        }

        /// <summary>
        /// Sorts the caller's list in place; any sort type other than SubStarDec falls back to the
        /// default comparison.
        /// </summary>
        internal void SortKongfu(List<ClientKongfuInfo> kongfuList, SortType sortType)
        {
            switch (sortType)
            {
                case SortType.Default:
                    kongfuList.Sort(SortComparisons.KongfuSortByDefault);
                    break;
                case SortType.SubStarDec:
                    kongfuList.Sort(SortComparisons.KongfuSortBySunstartDec);
                    break;
                default:
                    kongfuList.Sort(SortComparisons.KongfuSortByDefault);
                    break;           
            }
        }

        /// <summary>
        /// 获取未装备卡组数量
        /// </summary>
        /// <param name="kongfuId"></param>
        /// <param name="exceptKongfu">置换的</param>
        /// <returns></returns>
        public int GetUnEquipedKongfuCountById(int kongfuId, ClientKongfuInfo exceptKongfu = null)
        {
            // Counts spare copies of one kongfu type, for example to show how many are free to use
            // as material.
            int result = 0;
            foreach (KeyValuePair<ulong,ClientKongfuInfo> info in clientKongfuDict)
            {
                // exceptKongfu is compared by reference and left out of the count. With three
                // unequipped copies of id 12, passing one of them as exceptKongfu gives 2, and the
                // default null gives 3.
                if (info.Value.KongfuId == kongfuId && (!info.Value.IsEquiped()) && exceptKongfu != info.Value)
                {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// 判定是否带有此种卡组类型
        /// </summary>
        /// <param name="card"></param>
        /// <param name="kongfu"></param>
        /// <param name="exchangeSlot">置换现有</param>
        /// <returns></returns>
        public bool CheckKongfuType(ClientCardInfo card, ClientKongfuInfo kongfu, int exchangeSlot)
        {
            // Reports whether the card already holds another kongfu of the same SubType, which
            // blocks equipping a second one.
            bool isEquiped = false;
            for (int i = 0; i < card.kongfuList.Count; i++)
            {
                // The slot at exchangeSlot is skipped because its occupant is the one being
                // replaced. For example, if slot 1 holds SubType 3 and exchangeSlot is 1,
                // equipping another SubType 3 returns false. An index outside the list skips no
                // slot, and empty slots are ignored.
                if (card.kongfuList[i] != null && i != exchangeSlot && card.kongfuList[i].ConfKongfuInfo.SubType == kongfu.ConfKongfuInfo.SubType)
                {
                    isEquiped = true;
                    break;
                }
            }
            return isEquiped;
        }

        public int GetKongfuFragmentCount(int id)
        {
            foreach (var fragment in clientKongfuFragmentList)
            {
                if (fragment.KongfuId == id)
                {
                    // Returns the count of the first matching entry. A kongfu with no fragment
                    // entry counts as 0, not as an error.
                    return fragment.CurrCount;
                }
            }

            return 0;
        }

        public DateTime lastKongfuListUpdateTime { get; set; }

        /// <summary>
        /// Written by OnKongfuReform and read by OnKongfuReformAck, which links a reform reply to
        /// its target.
        /// </summary>
        public ulong currReformKongfuInstanceId { get; set; }

        protected void OnKongfuRobAvoidingFightAck(KongfuRobAvoidingFightAck ack)
        {
            // The avoid-fight end time is stored only on success; the event fires either way so
            // the UI can show the result.
            if (ack.Result == 0)
            {
                avoidBattleEndTime = ack.AvoidFightEndTime;
            }

            if (EventOnKongfuRobAvoidingFightAck != null)
            {
                EventOnKongfuRobAvoidingFightAck(ack);
            }
        }

        protected void OnKongfuRobWinningStreakBonusAck(KongfuRobWinningStreakBonusAck ack)
        {
            if (EventOnKongfuRobWinningStreakBonusAck != null)
            {
                EventOnKongfuRobWinningStreakBonusAck(ack);
            }
        }

        protected void OnKongfuRobPlayerListAck(KongfuRobPlayerListAck ack)
        {
            if (EventOnKongfuRobPlayerListAck != null)
            {
                EventOnKongfuRobPlayerListAck(ack);
            }
        }

        protected void OnKognfuRobPVPFightAck(KognfuRobPVPFightAck ack)
        {
            // This check is result >= 0, not == 0 as in the other acks, so any non-negative result
            // updates the avoid-fight end time.
            if (ack.Result >= 0)
            {
                avoidBattleEndTime = ack.AvoidFightEndTime;
            }

            if (EventOnKongfuRobPVPFightAck != null)
            {
                EventOnKongfuRobPVPFightAck(ack);
            }
        }

        protected void OnKognfuContinueRobPVPFightAck(KognfuContinueRobPVPFightAck ack)
        {
            if (EventOnKongfuContinueRobPVPFightAck != null)
            {
                EventOnKongfuContinueRobPVPFightAck(ack);
            }
        }

        public void OnKongfuRobAvoidingFightReq()
        {
            KongfuRobAvoidingFightReq req = new KongfuRobAvoidingFightReq();

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage KongfuRobAvoidingFightReq fail");
                return;
            }
        }

        public void OnKongfuRobWinningStreakBonusReq(uint boxIndex)
        {
            KongfuRobWinningStreakBonusReq req = new KongfuRobWinningStreakBonusReq();
            req.BonusIndex = boxIndex;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage KongfuRobWinningStreakBonusReq fail");
                return;
            }
        }

        public void OnKongfuRobPlayerListReq(int kongfuId,int kongfuFragmentIndex)
        {
            // The target kongfu id and fragment index are recorded before sending, even if the
            // send then fails, so later rob screens can tell which fragment is being fought for.
            CurrentRobKongfuId = kongfuId;
            CurrentRobKongfuIndex = kongfuFragmentIndex;
            KongfuRobPlayerListReq req = new KongfuRobPlayerListReq();
            req.KongfuId = kongfuId;
            req.KongfuFragmentIndex = kongfuFragmentIndex;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage KongfuRobPlayerListReq fail");
                return;
            }
        }

        public void OnKongfuRobRefreshReq()
        {
            KongfuRobRefreshReq req = new KongfuRobRefreshReq();

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage KongfuRobRefreshReq fail");
                return;
            }
        }

        public void OnKognfuRobPVPFightReq(uint opponentIndex)
        {
            KognfuRobPVPFightReq req = new KognfuRobPVPFightReq();
            // opponentIndex selects an entry in the opponent list from the last player-list reply,
            // not a player id.
            req.Index = opponentIndex;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage KognfuRobPVPFightReq fail");
                return;
            }
        }

        public void OnKognfuContinueRobPVPFightReq(uint opponentIndex)
        {
            KognfuContinueRobPVPFightReq req = new KognfuContinueRobPVPFightReq();
            req.Index = opponentIndex;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage KognfuContinueRobPVPFightReq fail");
                return;
            }
        }

        public bool IsExistNewKongfuRobRecord { get; private set; }

        //登陆过程---------------------------------------------------
        public virtual void StartGameAuthLogin(string serverAddress, int serverPort, string authToken)//game认证登陆
        {
            // The token itself is never written to the log. It is shown as "null" when empty and
            // as "***" otherwise.
            Debug.Log(string.Format("PlayerContext StartGameAuthLogin serverAddress={0} port={1} token={2} t={3}", serverAddress,
                serverPort, string.IsNullOrEmpty(authToken) ? "null" : "***",
                DateTime.Now));

            // The connection is taken from GameClient only on first use. Once set, it is kept even
            // if GameClient's connection is swapped later.
            if (_serverConnection == null)
            {
                _serverConnection = GameClient.instance.serverConnection;
            }

            // Moves the login state machine into the auth-login phase before connecting; the
            // return value is not checked here.
            _fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnAuthLoginStart);
            // AuthToken

            string deviceIdStr = string.Empty;
            // Without the platform SDK a fixed device id string is sent; otherwise the SDK
            // supplies the real device id.
            if (!GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                deviceIdStr = "longininwithoutsdk";
            }
            else
            {
                deviceIdStr = SDKManager.instance.GetDeviceId();
            }

            // A false return means the login could not be started at all. Listeners of the
            // auth-login ack get -100 in place of a server result, so one handler can cover both
            // cases.
            if (!_serverConnection.LoginByAuthToken(serverAddress, serverPort, authToken, ClientVersion, deviceIdStr))
            {
                Debug.LogError(string.Empty + "PlayerContext LoginByAuthToken fail");

                if (EventOnLoginByAuthTokenAck != null)
                {
                    EventOnLoginByAuthTokenAck(-100);
                }
                return;
            }
        }
        public void StartFakeGameAuthLogin(string serverAddress, int serverPort, string authToken)//game认证登陆
        {
            // Puts a FakeLibClient into GameClient unless one is already there, then runs the
            // normal auth-login path against it.
            if (!(GameClient.instance.serverConnection is FakeLibClient))
            {
                GameClient.instance.serverConnection = new FakeLibClient(this);
            }
            StartGameAuthLogin(serverAddress, serverPort, authToken);
        }

        public int StartGameSessionLogin()
        {
            Debug.Log("PlayerContext StartGameSessionLogin");
            // Return codes: -1 means no session token was kept from an earlier login, -2 means the
            // connection refused to send, and 0 is returned otherwise. That includes the case
            // where the state machine rejects the session-login event, which is only logged.
            if (_sessionToken == null)
            {
                return -1;
            }

            if (_fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnSessionLoginStart) != PlayerContextStateMachine.StateCode.Invalid)
            {
                if (!_serverConnection.LoginBySessionToken(_sessionToken, ClientVersion))
                {
                    Debug.LogError(string.Empty + "PlayerContext LoginBySessionToken fail");
                    return -2;
                }
            }
            else
            {
                Debug.LogError(string.Empty + "PlayerContext LoginBySessionToken SetStateCheck fail");
            }
            return 0;
        }

        public bool CheckForSessionLogin()
        {
            // Returns true when the state machine answers the session-login event with any state
            // other than Invalid. The extra arguments are passed straight to SetStateCheck.
            return !(_fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnSessionLoginStart, PlayerContextStateMachine.StateCode.Invalid, true)
                == PlayerContextStateMachine.StateCode.Invalid);
        }

        //roleinfo

        public void GetSortedClientInstanceList(List<ClientPveInstanceInfo> fillList)
        {
            // The caller's list is cleared and refilled, so it can be reused across calls; entries
            // are ordered by ascending InstanceId.
            fillList.Clear();
            foreach (var pair in clientInstanceDict)
            {
                fillList.Add(pair.Value);
            }
            fillList.Sort((lhs, rhs) =>
            {
                return lhs.InstanceId.CompareTo(rhs.InstanceId);
            });

        }
        public string CreateFakeAuthToken(string platformUserId, string password)
        {
            // Builds a pipe-separated token with seven fields: a leading 1, the user id twice, the
            // password, the literal Self, then two zeros.
            string authToken = string.Format("1|{0}|{1}|{2}|{3}|0|0", platformUserId, platformUserId, password, "Self");
            return authToken;
        }

        protected void OnPlayerInfoAck(PlayerInfoAck msg)
        {
            Debug.Log(string.Format("PlayerContext OnPlayerInfoAck"));

            // The server time and the local time of receipt are recorded on every player-info ack,
            // whatever Result holds.
            _serverGameStartTime = msg.ServerCurrentTime;
            _clientGameStartDateTime = DateTime.Now;
            if (msg.Result == 1)
            {

            }
            else if (msg.Result == 0)
            {
                bjName = msg.Name;
                bjLevel = msg.Level;
                bjExp = msg.Exp;
                strength = msg.Strength;
                energy = msg.Energy;
                fightPower = msg.FightPower;
                gameMoney = msg.GameMoney;
                goldMoney = msg.GoldMoney;
                legacyPoint = msg.LegacyPoint;
                VIPLevel = msg.VIPLevel;
                // The strength and energy countdowns are seconds from now, so they are turned into
                // absolute times by adding them to the current server time.
                strengthIncTime = CurrentServerTime.AddSeconds(msg.StrengthCountdown);
                energyIncTime = CurrentServerTime.AddSeconds(msg.EnergyCountdown);

                UserGuideCurrStep = msg.LastUserGuideId;
                ServerDNName = msg.ServerDNName;
                CardSelectOneInThreeFlag = msg.SelectOneInThreeFlag;
                GameMoneySupplementCount = msg.GameMoneySupplementCount;
                GuildCtx.releasePrayBuyCount = msg.GuildPrayLeftCount;
            }

            // msg.LastUserGuideId is read even when Result is not 0, but bjLevel is updated only
            // on success. A failed ack therefore tests the level that was cached before.
            if (msg.LastUserGuideId == 1 && bjLevel == 1)
            {
                UserGuideUITask.TriggerUserGuide(UserGuideUITask.CreateTriggerCondByChangeNameFinished());
            }

            if (EventOnOnPlayerInfoAck != null)
            {
                EventOnOnPlayerInfoAck(msg);
            }
        }

        protected void OnPlayerInitEndNtf(PlayerInitEndNtf msg)
        {
            Debug.Log(string.Format("PlayerContext OnPlayerInitEndNtf"));

            //初始化完毕
            _fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnPlayerInitEnd);
            if (EventOnPlayerInitEndNtf != null)
            {
                EventOnPlayerInitEndNtf();
            }
        }

        void OnConfigDataMD5Ntf(ConfigDataMD5Ntf msg)
        {
            bool md5Match = true;
            // MD5List is indexed in step with FileList, so both lists must be the same length and
            // in the same order. Each server name is looked up under the ConfigData/ folder.
            for (int i = 0; i < msg.FileList.Count; i++)
            {
                string filePath = "ConfigData/" + msg.FileList[i];
                string serverMd5 = msg.MD5List[i];
                // The comparison ignores case, so an upper-case and a lower-case hex digest of the
                // same file match. Every mismatch is logged, and the loop goes on so that all bad
                // files are listed.
                if (string.Compare(serverMd5, LavaDownloadManager.Instance.GetConfigFileMD5(filePath), true) != 0)
                {
                    Debug.LogError(string.Format("MD5 check fail for {0} S[{1}] C[{2}]", filePath, serverMd5, LavaDownloadManager.Instance.GetConfigFileMD5(filePath)));
                    md5Match = false;
                }
            }
            if (EventOnConfigDataMD5Ntf != null)
            {
                EventOnConfigDataMD5Ntf(md5Match);
            }
        }

        void OnServerDataInconsistentNtf(ServerDataInconsistentNtf serverDataInconsistentNtf)
        {
            if (EventOnServerDataInconsistentNtf != null)
            {
                EventOnServerDataInconsistentNtf();
            }
        }
        void OnLoginAnnouncementAck(LoginAnnouncementAck ack)
        {
            // The announcement list is stored as received, with no event; readers pick it up
            // later.
            proLoginAnnouncementInfo = ack.InfoList;
        }

        public void OnMailBriefInfoAck(MailBriefListAck msg)
        {
            // A full brief list clears the new-mail flag, and the dictionary is rebuilt from
            // scratch, so mails the server no longer lists disappear.
            NewMailFlag = false;
            MailBriefInfoDic.Clear();
            for (int i = 0; i < msg.MailList.Count; i++)
            {
                ProMailBriefInfo proMailBriefInfo = msg.MailList[i];
                // Keyed by InstanceId; if the list repeated an id, the later entry would replace
                // the earlier one.
                MailBriefInfoDic[proMailBriefInfo.InstanceId] = proMailBriefInfo;
            }
            if (EventOnMailBriefInfoAck != null)
            {
                EventOnMailBriefInfoAck();
            }
        }

        public void OnMailDetailInfoAck(MailDetailInfoAck msg)
        {
            if (EventOnMailDetailInfoAck != null)
            {
                EventOnMailDetailInfoAck(msg);
            }
        }

        public void OnMailAttachmentAck(MailAttachmentAck msg)
        {
            if (EventOnMailAttachmentAck != null)
            {
                EventOnMailAttachmentAck(msg);
            }
        }

        public void OnNewMailReceiveNtf(NewMailReceiveNtf msg)
        {
            // Only the flag is set here; the mail list is not fetched until OnMailBriefListReq is
            // called.
            NewMailFlag = true;
            if (EventOnNewMailReceiveNtf != null)
            {
                EventOnNewMailReceiveNtf();
            }
        }

        public void OnMailBriefListReq()
        {
            MailBriefListReq req = new MailBriefListReq();

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage MailBriefListReq fail");
                return;
            }
        }

        public void OnMailDetailInfoReq(ulong _instanceId)
        {
            MailDetailInfoReq req = new MailDetailInfoReq();
            req.InstanceId = _instanceId;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage MailDetailInfoReq fail");
                return;
            }
        }

        public void OnMailAttachmentReq(ulong _instanceId)
        {
            MailAttachmentReq req = new MailAttachmentReq();
            req.InstanceId = _instanceId;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage MailAttachmentReq fail");
                return;
            }
        }

        public void UpdateMailReadState(ProMailDetailInfo _detailInfo)//点击附件更改状态
        {
            // An id that is not cached is ignored, but the state-update event fires in every case
            // so views can refresh.
            if (MailBriefInfoDic.ContainsKey(_detailInfo.InstanceId))
            {
                MailBriefInfoDic[_detailInfo.InstanceId].IsRead = true;
                // Mails flagged delete-after-read are dropped from the brief list once opened,
                // rather than shown as read.
                if (_detailInfo.DeleteAfterRead)
                {
                    MailBriefInfoDic.Remove(_detailInfo.InstanceId);
                }
            }
            if (EventOnMailStateUpdate != null)
            {
                EventOnMailStateUpdate();
            }
        }

        public void UpdateMailAttachmentState(ulong _instanceid)//领取附件更改
        {
            // The mail is marked read, and mails with an attachment are removed from the brief
            // list once the attachment has been claimed.
            if (MailBriefInfoDic.ContainsKey(_instanceid))
            {
                MailBriefInfoDic[_instanceid].IsRead = true;
                ConfMailInfo info = LogicDataHelper.ConfigDataLoader.GetMailInfo(MailBriefInfoDic[_instanceid].ConfigId);
                if (MailBriefInfoDic[_instanceid].IsAttach)
                {
                    MailBriefInfoDic.Remove(_instanceid);
                }
            }
            if (EventOnMailStateUpdate != null)
            {
                EventOnMailStateUpdate();
            }
        }

        protected void OnMallInfoAck(MallInfoAck msg)//MallShopCtxCache
        {
            // Each mall info ack replaces MallInfo outright, so references to the old object held
            // elsewhere go stale.
            MallInfo = new MallInfo(msg);

            // The map is cleared first because Add throws on a key that is already present. Each
            // of the three gacha kinds then starts with an empty string.
            MallInfoGachaDate.Clear();
            MallInfoGachaDate.Add(GachaType.GachaType_Gacha, string.Empty);
            MallInfoGachaDate.Add(GachaType.GachaType_RareGacha, string.Empty);
            MallInfoGachaDate.Add(GachaType.GachaType_SuperRareGacha, string.Empty);
            MallRechargeNumTotal = msg.RechargeNum;

            FirstRechargeInfoList.Clear();
            FirstRechargeInfoList.AddRange(msg.RechargeList);
           

            // The next recharge counts as the first only when the recharged total is exactly 0.
            if (MallRechargeNumTotal == 0)
            {
                IsNextRechargeFirstRecharge = true;
            }
            else
            {
                IsNextRechargeFirstRecharge = false;
            }

            if (EventOnMallInfoAck != null)
            {
                EventOnMallInfoAck(MallInfo);
            }
        }

        void OnMallRechargeOrderSerialAck(MallRechargeOrderSerialAck msg)//MallShopCtxCache
        {
            // An empty serial leaves the previous order serial in place; the event still passes on
            // the raw ack.
            if (!string.IsNullOrEmpty(msg.OrderSerial))
            {
                _mallRechargeOrderIdStr = msg.OrderSerial;
            }
            if (EventOnMallRechargeOrderSerialAck != null)
            {
                EventOnMallRechargeOrderSerialAck(msg);
            }
        }

        protected void OnMallRechargeAck(MallRechargeAck msg)//用前置编号  不需要编号//MallShopCtxCache
        {
            if (msg.Result == 0)
            {
                // The serial saved by OnMallRechargeOrderSerialAck is reported on success if one
                // was ever received. The field is not cleared here, so a later recharge without a
                // new serial reports the old one.
                if (_mallRechargeOrderIdStr != null)
                {
                    DataEyeManger.instance.OnChargeSuccess(_mallRechargeOrderIdStr);
                }

                // On success the VIP level, the total recharged and the per-item recharge list are
                // all taken from this reply.
                VIPLevel = msg.VIPLevel;
                MallRechargeNumTotal = msg.RechargeNum;

                FirstRechargeInfoList.Clear();
                FirstRechargeInfoList.AddRange(msg.RechargeList);
            }
            if (EventOnMallRechargeAck != null)
            {
                EventOnMallRechargeAck(msg);
            }
        }

        protected void OnMallItemListAck(MallItemListAck msg)//商城 列表 根据Type返回CacheClientMallItemInfo//MallShopCtxCache
        {
            // The ack's type picks which cached list is replaced. Any type other than ITEM or GIFT
            // is logged as an error and caches nothing, but the event is still raised.
            switch ((MallItemType)msg.MallItemType)
            {
                case MallItemType.MallItemType_ITEM:
                    MallItemList.Clear();
                    for (int i = 0; i < msg.ItemList.Count; i++)
                    {
                        MallItemListAck.ProMallItem proMallItemInfo = msg.ItemList[i];
                        ClientMallItemInfo clientMallItemInfo = new ClientMallItemInfo(proMallItemInfo);

                        GameClient.instance.playerContext.MallItemList.Add(clientMallItemInfo);
                    }
                    break;

                case MallItemType.MallItemType_GIFT:
                    MallGiftList.Clear();
                    for (int i = 0; i < msg.ItemList.Count; i++)
                    {
                        MallItemListAck.ProMallItem proMallItemInfo = msg.ItemList[i];
                        ClientMallItemInfo clientMallItemInfo = new ClientMallItemInfo(proMallItemInfo);
                        MallGiftList.Add(clientMallItemInfo);
                    }
                    break;

                default:
                    Debug.LogError("OnMallItemListAck :: cache MallItemType is Fail"); break;
            }

            if (EventOnMallItemListAck != null)
            {
                EventOnMallItemListAck(msg);
            }
        }

        protected void OnMallItemPurchaseAck(MallItemPurchaseAck msg)//商城 购买 更新返回数据缓存//MallShopCtxCache
        {
            if (msg.Result == 0)
            {
                switch ((MallItemType)msg.MallItemType)
                {
                    case MallItemType.MallItemType_ITEM:
                        // Every cached entry with this mall item id gets the new buy counts; the
                        // loop does not stop at the first match.
                        foreach (ClientMallItemInfo cacheMallItem in MallItemList)
                        {
                            if (cacheMallItem.MallItemID == msg.MallItemId)
                            {
                                cacheMallItem.TodayBuyCount = msg.TodayPurchaseNum;
                                cacheMallItem.TotalBuyCount = msg.TotalPurchaseNum;
                            }
                        }
                        break;

                    case MallItemType.MallItemType_GIFT:
                    // VIP special gifts are updated in the gift list, although the list ack above
                    // does not cache that type.
                    case MallItemType.MallItemType_VIPSpecialGift:
                        foreach (ClientMallItemInfo cacheMallItem in MallGiftList)
                        {
                            if (cacheMallItem.MallItemID == msg.MallItemId)
                            {
                                cacheMallItem.TodayBuyCount = msg.TodayPurchaseNum;
                                cacheMallItem.TotalBuyCount = msg.TotalPurchaseNum;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            if (EventOnMallItemBuyAck != null)
            {
                EventOnMallItemBuyAck(msg);
            }
        }

        protected void OnMallGachaAck(MallGachaAck msg)//gacha  From Gold and GameMoney//MallShopCtxCache
        {
            MallInfo.SuperRareGachaOutBurstCount = msg.SuperRareGachaOutBurstCount;
            MallInfo.GachaCountLeft = msg.GachaCountLeft;
            // The three next-time values in the ack are passed to the DateTime(long) constructor,
            // so they are read as ticks.
            MallInfo.GachaCountAddNextTime = new DateTime(msg.GachaCountAddNextTime);
            MallInfo.RareGachaCountLeft = msg.RareGachaCountLeft;
            MallInfo.RareGachaCountAddNextTime = new DateTime(msg.RareGachaCountAddNextTime);
            MallInfo.SuperRareGachaCountLeft = msg.SuperRareGachaCountLeft;
            MallInfo.SuperRareGachaCountAddNextTime = new DateTime(msg.SuperRareGachaCountAddNextTime);

            if (EventOnMallGachaReturnInfo != null)
            {
                EventOnMallGachaReturnInfo(msg);
            }
        }

        public void OnMallInfoReq()
        {
            MallInfoReq req = new MallInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnMallInfoReq fail");
                return;
            }
        }

        public void OnMallRechargeOrderSerialReq()//商城 充值订单余 这个不需要钻石编号
        {
            MallRechargeOrderSerialReq req = new MallRechargeOrderSerialReq();

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnMallRechargeOrderSerialReq fail");
                return;
            }
        }
        public void OnMallRechargeReq(int id)//用前置编号
        {
            MallRechargeReq req = new MallRechargeReq();
            req.RechargeId = id;  //是充值的 配置ID编号
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnMallRechargeReq fail");
                return;
            }
        }


        public void OnMallItemListReq(MallItemType type)//MallItemList  返回后 缓存  并且按照type向 UI部分填充数据
        {
            // The requested type is kept in MallItemTypeTemp so that the reply can be matched to
            // the tab that asked for it.
            MallItemTypeTemp = type;
            MallItemListReq req = new MallItemListReq();
            req.MallItemType = (int)type;//为了 向UI表格添加数据 需要缓存 条目 的 type

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnMallItemListReq fail");
                return;
            }
        }

        public void OnMallItemPurchaseReq(int mallItemID, int num)
        {
            MallItemPurchaseReq req = new MallItemPurchaseReq();
            req.MallItemId = mallItemID;
            req.PurchaseCount = num;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnMallItemListReq fail");
                return;
            }
        }

        /// <summary>
        /// The caller builds the whole gacha request; this method only sends it.
        /// </summary>
        public void OnMallGachaReq(Quaterex.ProjectM.Protocol.MallGachaReq req)
        {
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage ShopExchangeReq fail");
                return;
            }
        }

        public ConfStaticBox GetVIPPrivilegeGiftBox(int vipLevel)
        {
            // Follows a three-step chain: the VIP privilege names a gift item, and that item's
            // UseParam names the static box. A missing privilege or item returns null.
            ConfVIPPrivilege vipPF = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(vipLevel);
            if (null != vipPF)
            {
                ConfItem giftBox = LogicDataHelper.ConfigDataLoader.GetItemInfo(vipPF.VIPGiftBoxID);
                if (null != giftBox)
                {                    
                    return LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(giftBox.UseParam);
                }
            }

            return null;
        }

        public int GetNextVipLevelRechargeNum()//CacheClientMallItemInfo//MallShopCtxView中调用  下一个VIP等级差异值
        {
            int leftNum;
            ConfVIPPrivilege vipPF = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel);
            // The amount still to recharge is the privilege's LevelUpRechargeNum minus the total
            // recharged so far. For example, 500 - 320 gives 180, while 500 - 600 is clamped to 0.
            leftNum = vipPF.LevelUpRechargeNum - MallRechargeNumTotal;
            if(leftNum < 0)
            {
                leftNum = 0;
            }
                     
            return leftNum;
        }

        public ClientMallItemInfo GetVIPGiftBoxMallItem(int vipLevel)////CacheClientMallItemInfo//MallShopCtxView中调用
        {
            ConfVIPPrivilege vipPF = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(vipLevel);
            if (null != vipPF)
            {
                ClientMallItemInfo vipGiftMallItem;
                // Searches only MallGiftList, which is filled by a GIFT item-list ack. The result
                // is null until that list has been loaded or when no gift matches the box item id.
                for (int i = 0; i < MallGiftList.Count; ++i)
                {
                    vipGiftMallItem = MallGiftList[i];
                    if (vipGiftMallItem.ItemID == vipPF.VIPGiftBoxID)
                    {
                        return vipGiftMallItem;
                    }
                }
            }

            return null;
        }

        public bool IsRechargeInfoFirstRecharge(ConfMallRecharge confMallRechargeInfo)//是否首次充值
        {
            // Counts as a first recharge unless some entry for this config id has HasRecharged
            // set; an empty list therefore gives true.
            bool isFirstRecharge = true;
            foreach (ProRechargeInfo proRechargeInfo in FirstRechargeInfoList)
            {
                if (proRechargeInfo.RechargeConfigId == confMallRechargeInfo.ID && proRechargeInfo.HasRecharged == true)
                {
                    isFirstRecharge = false;
                }
            }
            return isFirstRecharge;
        }
    }
}
