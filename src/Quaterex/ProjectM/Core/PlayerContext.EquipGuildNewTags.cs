/*
 * Builds and sends client requests for equipment, gallery, game-money supplement, guild and guild
 * prayer actions, and handles the guild acknowledgements that come back. Every request method
 * fills a protocol message, hands it to _serverConnection.SendMessage and only logs an error when
 * that returns false. The private ack handlers copy reply fields into GuildCtx, often only on
 * RESULT_OK, and then raise the matching event for subscribers. Local helpers read the shared
 * clientEquipDict and clientEquipFragmentList, sort equipment lists and fill catalog lists from
 * config data. They also compute the HasNewTag_* flags, most of which first compare bjLevel
 * against a configured unlock level.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Core
{
    public partial class PlayerContext : IClientEventHandler
    {
        /// <summary>
        /// Sends all given instance ids in one EquipSellReq by appending the list into the request,
        /// so an empty list still sends a request with no ids; no local equipment state changes
        /// here.
        /// </summary>
        public void OnEquipSell(List<ulong> instanceIdList)//出售装备
        {
            EquipSellReq req = new EquipSellReq();
            req.EquipInsIdList.AddRange(instanceIdList);
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnEquipSell fail");
            }
        }

        /// <summary>
        /// Takes a config equipment id, not an instance id; the fragment counts in
        /// clientEquipFragmentList are not touched by this method.
        /// </summary>
        public void OnEquipFragmentCombine(int equipId)//合成装备碎片
        {
            EquipFragmentCombineReq req = new EquipFragmentCombineReq();
            req.EquipId = equipId;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnEquipFragmentCombine fail");
            }
        }

        /// <summary>
        /// Sends the instance id and the isAuto flag exactly as given; local equipment data is not
        /// changed here.
        /// </summary>
        public void OnEquipEnhance(ulong equipInstanceId, bool isAuto)
        {
            EquipEnhanceReq req = new EquipEnhanceReq();
            req.EquipInsId = equipInstanceId;
            req.IsAuto = isAuto;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnEquipEnhance fail");
            }
        }

        /// <summary>
        /// Same pattern as OnEquipSell: the whole id list goes into one request and nothing local
        /// is removed here.
        /// </summary>
        public void OnEquipDecompose(List<ulong> equipInstanceIdList)
        {
            EquipDecomposeReq req = new EquipDecomposeReq();
            req.EquipInsIdList.AddRange(equipInstanceIdList);
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnEquipDecompose fail");
            }
        }

        public void OnEquipReform(ulong equipInstanceId, int reformType, int reformCount)
        {
            EquipReformReq req = new EquipReformReq();
            req.EquipInsId = equipInstanceId;
            req.ReformType = reformType;
            // The int is cast to uint in the default unchecked context, so a negative count wraps
            // to a large unsigned value, for example -1 becomes 4294967295.
            req.ReformCount = (uint)reformCount;
            // Builds a new ClientEquipInfo from the item's current entry and stores it in
            // currentEquipReformResult before sending. The indexer throws KeyNotFoundException for
            // an id missing from clientEquipDict, and then no request is sent. The field is set
            // even when SendMessage afterwards returns false.
            this.currentEquipReformResult = new ClientEquipInfo(clientEquipDict[equipInstanceId]);
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnEquipReform fail");
            }
        }

        /// <summary>
        /// Sends an EquipReformSaveResultReq with no fields set, so no equipment id travels with
        /// it; currentEquipReformResult is left as it is.
        /// </summary>
        public void OnEquipReformSave()
        {
            EquipReformSaveResultReq req = new EquipReformSaveResultReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnEquipReformSave fail");
            }
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing, unlike the dictionary indexer used
        /// in OnEquipReform.
        /// </summary>
        internal ClientEquipInfo GetClientEquipInfoById(ulong instanceId)
        {
            ClientEquipInfo ci = null; 
            if (!clientEquipDict.TryGetValue(instanceId, out ci)) 
                ci = null;
            return ci;
        }

        /// <summary>
        /// Linear scan keyed by config equipment id; it returns the first matching entry, so a
        /// later duplicate id is never returned, and null when nothing matches.
        /// </summary>
        internal ClientEquipFragmentInfo GetClientEquipFragmentInfoById(int equipId)
        {
            foreach (ClientEquipFragmentInfo cleqfi in clientEquipFragmentList)
            {
                if (cleqfi.EquipId == equipId)
                    return cleqfi;
            }
            return null;
        }

        /// <summary>
        /// Sorts equipList in place with the comparison chosen by sortType. Any value not listed
        /// falls to EquipSortByDefault, the same as SortType.Default. List.Sort is not stable, so
        /// items the comparison ranks equal may swap places.
        /// </summary>
        internal void SortEquip(List<ClientEquipInfo> equipList, SortType sortType)
        {
            switch (sortType)
            {
                case SortType.Default:
                    {
                        equipList.Sort(SortComparisons.EquipSortByDefault);
                        break;
                    }
                case SortType.Type:
                    {
                        equipList.Sort(SortComparisons.EquipSortByType);
                        break;
                    }
                case SortType.Hp:
                    {
                        equipList.Sort(SortComparisons.EquipSortByHP);
                        break;
                    }
                case SortType.Star:
                    {
                        equipList.Sort(SortComparisons.EquipSortBySubStar);
                        break;
                    }
                case SortType.Level:
                    {
                        equipList.Sort(SortComparisons.EquipSortLevel);
                        break;
                    }
                case SortType.Attack:
                    {
                        equipList.Sort(SortComparisons.EquipSortByAttack);
                        break;
                    }
                case SortType.SubStarDec:
                    {
                        equipList.Sort(SortComparisons.EquipSortBySubStarDec);
                        break;
                    }
                default:
                    {
                        equipList.Sort(SortComparisons.EquipSortByDefault);
                        break;
                    }
            }
        }

        /// <summary>
        /// Sorts in place by three keys: combinable fragments first, then higher Star first, then
        /// higher CurrCount first. Example: a combinable 3-star fragment precedes a non-combinable
        /// 5-star one, and of two combinable 4-star fragments with counts 10 and 7, the one with 10
        /// comes first.
        /// </summary>
        internal void SortEquipFragment(List<ClientEquipFragmentInfo> _cachedEquipFragmentList, SortType sortType)
        {
            _cachedEquipFragmentList.Sort((ClientEquipFragmentInfo p1, ClientEquipFragmentInfo p2) =>
            {
                // First key: -1 puts p1 ahead only when p1 is combinable and p2 is not, 1 is the
                // mirror case, and 0 hands the decision to the later keys.
                int result = 0;
                if (p1.IsCombineable())
                {
                    if (p2.IsCombineable())
                    {
                        result = 0;
                    }
                    else
                    {
                        result = -1;
                    }
                }
                else
                {
                    if (p2.IsCombineable())
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                if (result == 0)
                    result = p1.Star < p2.Star ? 1 : (p1.Star == p2.Star ? 0 : -1);
                if (result == 0)
                    result = p1.CurrCount < p2.CurrCount ? 1 : (p1.CurrCount == p2.CurrCount ? 0 : -1);
                return result;
            });
        }

        //获取碎片数量
        public int GetEquipFragmentCount(int id)
		{
			// Returns the CurrCount of the first entry with this config equipment id, cast to int,
			// or 0 when no entry exists, so a missing entry and a zero count give the same answer.
			foreach(var info in clientEquipFragmentList)
			{
				if(info.EquipId == id)
				{
					return (int)info.CurrCount;
				}
			}
			return 0;
		}

		/// <summary>
		/// Maps index 0, 1 and 2 to weapon, armor and jewelry; every other index, negative ones
		/// included, yields EquipSubType_Invalid.
		/// </summary>
		public static EquipSubType GetEquipSubType(int index)
		{
			EquipSubType result = EquipSubType.EquipSubType_Invalid;
			switch(index)
			{
			case 0:
				result = EquipSubType.EquipSubType_Weapon;
				break;
			case 1:
				result = EquipSubType.EquipSubType_Armor;
				break;
			case 2:
				result = EquipSubType.EquipSubType_Jewelry;
				break;
			default:
				break;
			}
			return result;	
		}

		/// <summary>
		/// Same index mapping for kongfu subtypes, but any index other than 0, 1 or 2 falls back to
		/// KongfuSubType_QiTaGong, so the result is never an invalid value.
		/// </summary>
		public static KongfuSubType GetKongfuSubType(int index)
		{
			KongfuSubType  result = KongfuSubType.KongfuSubType_QiTaGong;
			switch(index)
			{
			case 0:
				result = KongfuSubType.KongfuSubType_WaiGong;
				break;
			case 1:
				result = KongfuSubType.KongfuSubType_NeiGong;
				break;
			case 2:
				result = KongfuSubType.KongfuSubType_QingGong;
				break;
			default:
				break;
			}
			return result;
		}

        //判断是否存在较低等级装备，用于自动售出
        public bool HasMoreLowLevelEquip()
        {
            int equipNum = 0;
            foreach (KeyValuePair<ulong, ClientEquipInfo> kv in clientEquipDict)
            {
                // Only unequipped items whose config Star is below 3 are counted; equipped items
                // never count, whatever their star.
                if (!kv.Value.IsEquiped() && kv.Value.ConfEquipInfo.Star < 3)
                {
                    equipNum++;
                }
            }
            // The count is compared with a configured threshold using >=, so with a threshold of
            // 10, exactly 10 qualifying items already returns true.
            return equipNum >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_SellLowerLevelEquipCount).Value;
        }

        public DateTime LastEquipListUpdateTime { get; set; }

        public void OnGalleryInfoReq()
        {
            GalleryInfoReq req = new GalleryInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGalleryInfoReq fail");
            }
        }

        /// <summary>
        /// Replaces AllCardInfoMap with the config card map and rebuilds AllCardInfoList as a new
        /// list, so repeated calls never accumulate entries.
        /// </summary>
        public void FillAllCardInfo()
        {
            AllCardInfoMap = LogicDataHelper.ConfigDataLoader.GetCardInfoMap();
            AllCardInfoList = new List<ConfCardInfo>();
            foreach (KeyValuePair<int, ConfCardInfo> kv in AllCardInfoMap)
            {
                // Cards with BookSort -1 stay in the map but are left out of the list.
                if (kv.Value.BookSort != -1)
                    AllCardInfoList.Add(kv.Value);
            }
            // Ascending by BookSort. Equal values compare as 0, and because List.Sort is unstable,
            // their relative order is not fixed.
            AllCardInfoList.Sort(delegate(ConfCardInfo elem1, ConfCardInfo elem2) 
            {
                if (elem1.BookSort < elem2.BookSort)
                {
                    return -1;
                }
                else if (elem1.BookSort > elem2.BookSort)
                {
                    return 1;
                }
                return 0;
            });
        }

        /// <summary>
        /// Same rebuild as FillAllCardInfo, applied to the kongfu config map and AllKongfuInfoList.
        /// </summary>
        public void FillAllKongfuInfo()
        {
            AllKongfuInfoMap = LogicDataHelper.ConfigDataLoader.GetKongfuMap();
            AllKongfuInfoList = new List<ConfKongfu>();
            foreach (KeyValuePair<int, ConfKongfu> kv in AllKongfuInfoMap)
            {
                if (kv.Value.BookSort != -1)
                    AllKongfuInfoList.Add(kv.Value);
            }
            AllKongfuInfoList.Sort(delegate(ConfKongfu elem1, ConfKongfu elem2)
            {
                if (elem1.BookSort < elem2.BookSort)
                {
                    return -1;
                }
                else if (elem1.BookSort > elem2.BookSort)
                {
                    return 1;
                }
                return 0;
            });
        }

        /// <summary>
        /// Same rebuild for equipment config: entries with BookSort -1 are dropped and the rest are
        /// sorted by BookSort ascending.
        /// </summary>
        internal void FillAllEquipInfo()
        {
            AllEquipInfoMap = LogicDataHelper.ConfigDataLoader.GetEquipMap();
            AllEquipInfoList = new List<ConfEquip>();
            foreach (KeyValuePair<int, ConfEquip> kv in AllEquipInfoMap)
            {
                if (kv.Value.BookSort != -1)
                    AllEquipInfoList.Add(kv.Value);
            }
            AllEquipInfoList.Sort(delegate(ConfEquip elem1, ConfEquip elem2)
            {
                if (elem1.BookSort < elem2.BookSort)
                {
                    return -1;
                }
                else if (elem1.BookSort > elem2.BookSort)
                {
                    return 1;
                }
                return 0;
            });
        }

        public void OnGameMoneySupplementAck(GameMoneySupplementAck msg)
        {
            // GameMoneySupplementCount changes only on RESULT_OK, but the event below fires for
            // every reply, so subscribers also see failures.
            if (msg.Result == (int)ResultCode.RESULT_OK)
                this.GameMoneySupplementCount = msg.GameMoneySupplementCount;
            if (EventOnGameMoneySupplementAck != null)
                EventOnGameMoneySupplementAck(msg);
        }

        public void OnGameMoneySupplementReq()
        {
            GameMoneySupplementReq req = new GameMoneySupplementReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage GameMoneySupplementReq fail");
            }
        }

        /// <summary>
        /// Only PlayerContext can write this; within this file only a successful supplement ack
        /// sets it.
        /// </summary>
        public int GameMoneySupplementCount { get; private set; }

        public void OnGuildInfoReq()
        {
            GuildInfoReq req = new GuildInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildInfoReq fail");
            }
        }

        public void OnGuildSearchReq(string _StrSearch)
        {
            GuildSearchReq req = new GuildSearchReq();
            // The search text is sent exactly as given, with no trimming or length check here.
            req.StrSearch = _StrSearch;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildSearchReq fail");
            }
        }

        public void OnGuildApplyReq(string _guildId)
        {
            GuildApplyReq req = new GuildApplyReq();
            req.GuildId = _guildId;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildApplyReq fail");
            }
        }

        public void OnGuildCreateReq(string _GuildName)
        {
            GuildCreateReq req = new GuildCreateReq();
            req.GuildName = _GuildName;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildCreateReq fail");
            }
        }

        public void OnGuildPromotionReq(string _MemberUserId, bool _BSetCEO, bool _BSetVP, bool _BSetStaff, bool _BFire)
        {
            GuildPromotionReq req = new GuildPromotionReq();
            // The four flags are copied as given; this method does not check how many of them are
            // set.
            req.MemberUserId = _MemberUserId;
            req.BSetCEO = _BSetCEO;
            req.BSetVP = _BSetVP;
            req.BSetStaff = _BSetStaff;
            req.BFire = _BFire;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildPromotionReq fail");
            }
        }

        public void OnGuildMemberObserveReq(string _MemberUserId)
        {
            GuildMemberObserveReq req = new GuildMemberObserveReq();
            req.MemberUserId = _MemberUserId;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildMemberObserveReq fail");
            }
        }

        public void OnGuildEventReq()
        {
            GuildEventReq req = new GuildEventReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildEventReq fail");
            }
        }

        public void OnGuildResignReq()
        {
            GuildResignReq req = new GuildResignReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildResignReq fail");
            }
        }

        public void OnGuildNotcieSetReq(string _NewNotice)
        {
            GuildNotcieSetReq req = new GuildNotcieSetReq();
            req.NewNotice = _NewNotice;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildNotcieSetReq fail");
            }
        }

        public void OnGuildDismissReq()
        {
            GuildDismissReq req = new GuildDismissReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildDismissReq fail");
            }
        }

        /// <summary>
        /// Overwrites guildId, the brief list and the detail info without checking any result code.
        /// It then sets isNeedUpdateGuildTitleInfo, which the apply, create and promotion handlers
        /// also set whenever they replace proGuildDetailInfo.
        /// </summary>
        private void OnGuildInfoAck(GuildInfoAck guildInfoAck)
        {
            this.GuildCtx.guildId = guildInfoAck.GuildId;
            this.GuildCtx.proGuildBriefInfoList = guildInfoAck.BriefList;
            this.GuildCtx.proGuildDetailInfo = guildInfoAck.DetailInfo;
            this.GuildCtx.isNeedUpdateGuildTitleInfo = true;
            if (EventOnGuildInfoAck != null)
                EventOnGuildInfoAck(guildInfoAck);
        }

        private void OnGuildSearchAck(GuildSearchAck guildSearchAck)
        {
            // Replaces only the brief list, so a search result overwrites the list stored by the
            // last info ack; guildId and the detail info are kept.
            this.GuildCtx.proGuildBriefInfoList = guildSearchAck.BriefList;
            if (EventOnGuildSearchAck != null)
                EventOnGuildSearchAck(guildSearchAck);
        }

        private void OnGuildApplyAck(GuildApplyAck guildApplyAck)
        {
            // On success this stores the new detail info, sets the title flag and sets
            // releasePrayBuyCount to 5, the same value OnGuildCreateAck uses. On failure GuildCtx
            // is unchanged, but the event still fires.
            if (guildApplyAck.Result == (int)ResultCode.RESULT_OK) 
            {
                this.GuildCtx.proGuildDetailInfo = guildApplyAck.DetailInfo;
                this.GuildCtx.isNeedUpdateGuildTitleInfo = true;
                this.GuildCtx.releasePrayBuyCount = 5;
            }
            if (EventOnGuildApplyAck != null)
                EventOnGuildApplyAck(guildApplyAck);
        }

        private void OnGuildCreateAck(GuildCreateAck guildCreateAck)
        {
            // Follows the same pattern as OnGuildApplyAck, including the fixed releasePrayBuyCount
            // of 5 on success.
            if (guildCreateAck.Result == (int)ResultCode.RESULT_OK)
            {
                this.GuildCtx.proGuildDetailInfo = guildCreateAck.DetailInfo;
                this.GuildCtx.isNeedUpdateGuildTitleInfo = true;
                this.GuildCtx.releasePrayBuyCount = 5;
            }
            if (EventOnGuildCreateAck != null)
                EventOnGuildCreateAck(guildCreateAck);
        }


        private void OnGuildPromotionAck(GuildPromotionAck guildPromotionAck)
        {
            // On success only the detail info and the title flag change; the prayer counters are
            // left alone.
            if (guildPromotionAck.Result == (int)ResultCode.RESULT_OK)
            {
                this.GuildCtx.proGuildDetailInfo = guildPromotionAck.DetailInfo;
                this.GuildCtx.isNeedUpdateGuildTitleInfo = true;
            }
            if (EventOnGuildPromotionAck != null)
                EventOnGuildPromotionAck(guildPromotionAck);
        }

        private void OnGuildMemberObserveAck(GuildMemberObserveAck guildMemberObserveAck)
        {
            if (guildMemberObserveAck.Result == (int)ResultCode.RESULT_OK)
            {
                // A successful observe stores the member's battle team in
                // GuildDetailInfoUITak.proBattleSlotInfoList rather than in GuildCtx; a failed one
                // keeps the previous list.
                GuildDetailInfoUITak.proBattleSlotInfoList = guildMemberObserveAck.MemberBattleTeam;
            }
            if (EventOnGuildMemberObserveAck != null)
                EventOnGuildMemberObserveAck(guildMemberObserveAck);
        }

        private void OnGuildEventAck(GuildEventAck guildEventAck)
        {
            // Pass-through handler: the event and resign acks change no state here and only reach
            // subscribers.
            if (EventOnGuildEventAck != null)
                EventOnGuildEventAck(guildEventAck);
        }

        private void OnGuildResignAck(GuildResignAck guildResignAck)
        {
            if (EventOnGuildResignAck != null)
                EventOnGuildResignAck(guildResignAck);
        }

        //玩家请求自己祈福信息
        public void OnGuildPrayInfoReq()
        {
            GuildPrayInfoReq req = new GuildPrayInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildPrayInfoReq fail");
            }
        }

        private void OnGuildPrayInfoAck(GuildPrayInfoAck guildPrayInfoAck)
        {
            // Copies both prayer counters without checking a result code, so every info reply
            // resets them to the values carried in the ack.
            this.GuildCtx.todayPrayBuyCount = guildPrayInfoAck.GoldMoneyBuyPrayCount;
            this.GuildCtx.releasePrayBuyCount = guildPrayInfoAck.PrayCountLeft;
            if (EventOnGuildPrayAck != null)
                EventOnGuildPrayAck(guildPrayInfoAck);
        }

        //玩家进行祈福操作
        public void OnProcessGuildPrayReq()
        {
            GuildPrayReq req = new GuildPrayReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildPrayInfoReq fail");
            }
        }

        private void OnProcessGuildPrayAck(GuildPrayAck ack)
        {
            if (ack.Result == (int)ResultCode.RESULT_OK)
            {
                // On success this writes the new guild level into the stored detail info. That
                // dereferences proGuildDetailInfo, so it throws NullReferenceException if no
                // detail info has been stored yet.
                this.GuildCtx.releasePrayBuyCount = ack.PrayCountLeft;
                this.GuildCtx.proGuildDetailInfo.Level = ack.GuildLevel;
            }
            if (EventProcessGuildPrayAck != null)
                EventProcessGuildPrayAck(ack);
        }

        //玩家购买祈福次数操作
        public void OnGuildPrayCountPurchaseReq()
        {
            GuildPrayCountPurchaseReq req = new GuildPrayCountPurchaseReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildPrayInfoReq fail");
            }
        }

        private void OnGuildPrayCountPurchasAck(GuildPrayCountPurchaseAck ack)
        {
            // Both counters update only on RESULT_OK; the event below fires either way.
            if (ack.Result == (int)ResultCode.RESULT_OK)
            {
                this.GuildCtx.todayPrayBuyCount = ack.GoldMoneyBuyPrayCount;
                this.GuildCtx.releasePrayBuyCount = ack.PrayCountLeft;
            }

            if (EventGuildPrayCountPurchaseAck != null)
                EventGuildPrayCountPurchaseAck(ack);
        }

        public void OnGuildPrayRankListReq(bool typeReq)
        {
            GuildPrayRankListReq req = new GuildPrayRankListReq();
            // typeReq is sent as IsGuildRankList; the reply is not stored in GuildCtx and only
            // reaches EventOnGuildPrayRankListAck subscribers.
            req.IsGuildRankList = typeReq;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildPrayInfoReq fail");
            }
        }

        private void OnGuildPrayRankListAck(GuildPrayRankListAck ack)
        {
            if (EventOnGuildPrayRankListAck != null)
                EventOnGuildPrayRankListAck(ack);
        }

        private void OnGuildNotcieSetAck(GuildNotcieSetAck guildNotcieSetAck)
        {
            if (guildNotcieSetAck.Result == (int)ResultCode.RESULT_OK)
            {
                // On success this writes the notice echoed in the ack into the stored detail info.
                // As in OnProcessGuildPrayAck, proGuildDetailInfo must be non-null by then.
                this.GuildCtx.proGuildDetailInfo.Notice = guildNotcieSetAck.NewNotice;
            }
            if (EventOnGuildNotcieSetAck != null)
                EventOnGuildNotcieSetAck(guildNotcieSetAck);
        }

        private void OnGuildDismissAck(GuildDismissAck guildDismissAck)
        {
            // Leaves guildId and the detail info as they were; only subscribers see the dismissal.
            if (EventOnGuildDismissAck != null)
                EventOnGuildDismissAck(guildDismissAck);
        }

        /// <summary>
        /// Public read access to the guild state filled by the ack handlers above; only
        /// PlayerContext can replace the instance.
        /// </summary>
        public GuildContext GuildCtx { get { return this.guildCtx; } private set { this.guildCtx = value; } }

        public static string GetGuildTitleStr(GuildTitle title)
        {
            string result = string.Empty;
            // The localized title text is looked up by string-table key; any title other than CEO,
            // VP or Staff yields an empty string.
            switch (title)
            {
                case GuildTitle.GuildTitle_CEO:
                    result = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildTitleCEO", "GuildTitleCEO").Value;
                    break;
                case GuildTitle.GuildTitle_VP:
                    result = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildTitleVP", "GuildTitleVP").Value;
                    break;
                case GuildTitle.GuildTitle_Staff:
                    result = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildTitleStaff", "GuildTitleStaff").Value;
                    break;
                default:
                    break;
            }
            return result;
        }


        public bool HasNewTag_Mall()
        {
            // Returns false below the configured unlock level or while MallInfo is null; otherwise
            // it returns true if any of the three gacha counters is positive.
            ConfMainSceneUIFunctionLevelRequirement uiConfig = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_MallItem);
            if (this.bjLevel < uiConfig.NeedLevel)
                return false;

            if (MallInfo == null)
                return false;

            if (MallInfo.GachaCountLeft > 0 || MallInfo.RareGachaCountLeft > 0 || MallInfo.SuperRareGachaCountLeft >0)
                return true;

            return false;
        }

        //悬赏令
        public bool HasNewTag_dailyTask()
        {                               
            // True when a finished task has an unclaimed reward, or when a bonus box is unlocked
            // but not yet claimed.
            ConfMainSceneUIFunctionLevelRequirement uiCfg = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_DailyTask);            
            if (this.bjLevel < uiCfg.NeedLevel)//没有开放的任务
                return false;

            // Counts finished tasks whose reward was already taken; a finished but unrewarded task
            // returns true before this count is used.
            int finishedTaskCount = 0;            
            foreach (var taskInfo in DailyTaskInfoList)            
            {   
                ConfDailyTaskInfo cfgDailyTask = LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo((DailyTaskType)taskInfo.Type);                
                // A task with no config entry is logged and skipped, so it neither lights the dot
                // nor counts toward the boxes.
                if (cfgDailyTask == null)                             
                {                    
                    Debug.LogError("task not found, type:" + (DailyTaskType)taskInfo.Type);                     
                    continue;                                 
                }                 
                // The level here is read from GameClient.instance.playerContext rather than this
                // instance; tasks above the player's level are skipped.
                if (cfgDailyTask.NeedLevel > GameClient.instance.playerContext.bjLevel)//等级不够
                    continue;                 
                //可以领取任务奖励 
                if (taskInfo.CompletedNumToday >= cfgDailyTask.AchieveNum)                
                {                                        
                    if (!taskInfo.HasRewarded)//有未领取的任务奖励 红点提示
                        return true;                    
                    else                    
                        ++finishedTaskCount;                
                }                        
            }
            //判断宝箱是否可领取 
            int[] valueArray = new int[] { LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(0).AchieveNum, LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(1).AchieveNum, LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(2).AchieveNum };            
            // Box i is claimable when bit i of BonusTakenCount is clear and finishedTaskCount
            // reaches that box's AchieveNum. Because << binds tighter than &, the test is (1 << i)
            // & BonusTakenCount. Example: with BonusTakenCount 1, thresholds 2, 4, 6 and 4
            // finished tasks, box 0 is skipped because its bit is set, and box 1 returns true.
            for (int i = 0; i < 3; i++)            
            {                
                if ((1 << i & BonusTakenCount) == 0                    && finishedTaskCount >= valueArray[i])//显示按钮
                    return true;
            }

            return false;
        }


        public bool HasNewTag_Sigin()
        {
            // Once the unlock level is reached, the dot shows until HasSignInToday becomes true.
            ConfMainSceneUIFunctionLevelRequirement uiConfig = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_SignIn);
            if (this.bjLevel < uiConfig.NeedLevel)
                return false;

            return !this.HasSignInToday;
        }


        public bool HasNewTag_Mail()
        {
            // NewMailFlag alone lights the dot; otherwise any brief in MailBriefInfoDic with
            // IsRead false does. An empty dictionary with the flag clear gives false.
            if (NewMailFlag)
                return true;
            foreach (KeyValuePair<ulong, ProMailBriefInfo> kv in MailBriefInfoDic)
            {
                if (kv.Value.IsRead == false)
                    return true;
            }
            return false;
        }

        public bool HasNewTag_ChatLog()
        {
            return hasNewChatLog;
        }

        public bool HasNewTag_GameActivity()
        {
            // Ordered OR over the activity checks that stops at the first true; no unlock-level
            // gate is applied at this level.
            if (HasNewTag_Messhall())
                return true;

            if (HasNewTag_TotalRecharge())
                return true;

            // TimeLimitedGachaCountLeft is the only condition here tested directly rather than
            // through a HasNewTag_ method.
            if (TimeLimitedGachaCountLeft > 0)
                return true;

            if (HasNewTag_MonthVIP())
                return true;

            if (HasNewTag_BiaoJuProfit())
                return true;

            if (HasNewTag_TresureHunt())
            {
                return true;
            }
            if (HasNewTag_FightPowerGift())
                return true;
            if (HasNewTag_DailyRechargeReward())
                return true;
            if (HasNewTag_VIPProfit())
                return true;
            if (HasNewTag_MysteryBussinessman())
                return true;
            return false;
        }

        public bool HasNewTag_PVEEvent()
        {
            // The game-event unlock level gates everything. The sub-checks then run left to right
            // and stop at the first true, and the three shown below each test their own unlock
            // level as well.
            ConfMainSceneUIFunctionLevelRequirement uiConfig = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_GameEvent);
            if (this.bjLevel < uiConfig.NeedLevel)
                return false;
            return HasNewTag_ChuangWangBaoZang() || HasNewTag_JieBiao() || HasNewTag_JuXianZhuang() || HasNewTag_Adventure() || HasNewTag_SFExpressage() || HasNewTag_DaoChangActivity();
        }

        public bool HasNewTag_Decompose()
        {
            // After the decompose unlock level, the dot shows only while at least one free
            // card-soul shop refresh remains.
            ConfMainSceneUIFunctionLevelRequirement uiConfig = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Decompose);
            if (this.bjLevel < uiConfig.NeedLevel)
                return false;
            return CardSoulShopFreeRefreshCount > 0;
        }

        public bool HasNewTag_PVP()
        {
            // No level gate here; the result is IsExistNewArenaRecord as it stands.
            return IsExistNewArenaRecord;
        }

        public bool HasNewTag_ChuangWangBaoZang()
        {
            ConfMainSceneUIFunctionLevelRequirement uiConfig = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_ActiveInstance);
            if (GameClient.instance.playerContext.bjLevel < uiConfig.NeedLevel)
                return false;
            // Instance id 1 selects MoneyInstanceChallengeCount, and every other id selects
            // ExpInstanceChallengeCount. The test is != 0, so any non-zero count lights the dot.
            if (ChuangWangBaoZangInstanceId == 1)
            {
                return MoneyInstanceChallengeCount != 0;
            }
            else
            {
                return ExpInstanceChallengeCount != 0;
            }
        }

        public bool HasNewTag_JieBiao()
        {
            ConfMainSceneUIFunctionLevelRequirement uiConfig = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_KongfuRob);
            if (GameClient.instance.playerContext.bjLevel < uiConfig.NeedLevel)
                return false;

            // True once energy has reached or passed energyMax, both read from
            // GameClient.instance.playerContext.
            return GameClient.instance.playerContext.energy >= GameClient.instance.playerContext.energyMax;
        }

        public bool HasNewTag_JuXianZhuang()
        {
            ConfMainSceneUIFunctionLevelRequirement uiConfig = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_JuxianzhuangTask);
            if (GameClient.instance.playerContext.bjLevel < uiConfig.NeedLevel)
                return false;
            // After the unlock level check, true while JuXianZhuangRemainChallengeCount is above
            // zero.
            return JuXianZhuangRemainChallengeCount > 0;
        }
    }


}
