/*
 * Keeps the client-side view of the player's cards and card fragments for PlayerContext, and
 * answers battle-team questions against it. Server acks and notifications in the handle server msg
 * region rebuild or patch clientCardInfoList and clientCardInfoDict (AddCard and RemoveCard keep
 * them in step) and the fragment list. They then stamp update times, recalculate fight power where
 * cards change, and raise events for listeners. The On...Req methods only build a protocol request
 * and send it through _serverConnection, so local state changes wait for the matching ack. The
 * team helpers read battleTeamCardList with the equipment and kongfu dictionaries to spot
 * duplicate characters and to decide whether auto-equip would change a slot.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using ProtoBuf;

namespace Quaterex.ProjectM.Core
{
    public partial class PlayerContext : IClientEventHandler
    {
        /// <summary>
        /// Returns 1 when adding the card with cardInstanceId as an accompany card would give the
        /// team two cards of one character, else 0; GetReasonForCheckBattleTeamCardChange turns the
        /// code into text. Characters are compared by ConfCardInfo.CharacterNameSpell rather than
        /// by card id, so two different card ids of the same character still clash.
        /// </summary>
        public int CheckAccompanyCardChange(ulong srcCardInstanceId, ulong cardInstanceId)
        {
            // The candidate is looked up through GameClient.instance.playerContext rather than
            // this instance, and its ConfCardInfo is read on every pass below without a null
            // check, so the id must be in the card cache.
            ClientCardInfo curCardInfo = GameClient.instance.playerContext.GetClientCardInfoById(cardInstanceId);

            for (int i = 0; i < battleTeamCardList.Count; ++i)
            {
                ClientCardInfo card = battleTeamCardList[i];
                // Empty team slots are either null or hold a card with instance id 0, and they are
                // skipped.
                if ((card == null) || card.CardInstanceId == 0)
                {
                    continue;
                }

                // A main team card of the same character blocks the change at once.
                if (card.ConfCardInfo.CharacterNameSpell == curCardInfo.ConfCardInfo.CharacterNameSpell)
                {
                    return 1;
                }

                // Accompany cards are compared too, except the one whose instance id is
                // srcCardInstanceId, so replacing an accompany card does not clash with the card
                // being replaced.
                if (card.AccompanyCard != null && card.AccompanyCard.CardInstanceId != srcCardInstanceId &&
                    card.AccompanyCard.ConfCardInfo.CharacterNameSpell == curCardInfo.ConfCardInfo.CharacterNameSpell)
                {
                    return 1;
                }
            }

            // Also the result when battleTeamCardList is empty.
            return 0;
        }

        /// <summary>
        /// Maps a code from CheckAccompanyCardChange to display text: 1 gives the string-table
        /// entry BattleTeamUI_SameCardId, while 0 or any other code gives an empty string.
        /// </summary>
        public string GetReasonForCheckBattleTeamCardChange(int retOfCheckBattleTeamCardChange)
        {
            string reason = string.Empty;
            switch (retOfCheckBattleTeamCardChange)
            {
                case 1:
                    reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleTeamUI_SameCardId", string.Empty).Value;
                    break;
                default:
                    break;
            }

            return reason;
        }

        /// <summary>
        /// Builds a fresh PlayerBattleTeamInfo from the current team card list and grid list, in
        /// their stored order. The entries added are the same ClientCardInfo objects held in
        /// battleTeamCardList, so changes made through the result reach the cached team.
        /// </summary>
        public PlayerBattleTeamInfo GetPlayerBattleTeamInfo()
        {
            PlayerBattleTeamInfo rtn = new PlayerBattleTeamInfo();
            foreach (var card in battleTeamCardList)
            {
                rtn.CardInfoList.Add(card);
            }

            foreach (var grid in battleTeamGridList)
            {
                rtn.ActorInitGridIndex.Add(grid);
            }

            return rtn;
        }

        /// <summary>
        /// Overwrites whatever team held with cards and start grids built from the server's slot
        /// data.
        /// </summary>
        public static void InitTeamInfoFromSlotInfo(PlayerBattleTeamInfo team, List<ProBattleSlotInfo> slotInfoList)
        {
            team.CardInfoList.Clear();
            team.ActorInitGridIndex.Clear();
            // The id list covers all slots and is built before any card, because each
            // InitClientCardInfo call is handed the whole team's list, not just its own slot.
            List<int> teamCardNameIdList = GetCardNameIdList(slotInfoList);
            foreach (var slotInfo in slotInfoList)
            {
                ClientCardInfo card = ClientCardInfo.InitClientCardInfo(slotInfo, teamCardNameIdList);

                team.CardInfoList.Add(card);

                // Only slots whose index is below ConstDefine.BattleTeamFightingCount get a
                // starting grid, so ActorInitGridIndex can be shorter than CardInfoList and its
                // entries follow the fighting slots in slot order. If the count were 5 and slots 0
                // to 6 were sent, cards 5 and 6 would be added without grid entries.
                if (card.BattleTeamSlotIndex < ConstDefine.BattleTeamFightingCount)
                {
                    team.ActorInitGridIndex.Add(new Vector2D{ X = slotInfo.Grid.X, Y = slotInfo.Grid.Y });
                }
            }
        }

        /// <summary>
        /// Returns true when auto-equip would change at least one equipment or kongfu slot of the
        /// card at battleTeamIndex. For each slot it picks the best item the player could put there
        /// and compares it with what the card holds now. A slot counts as changed when it is empty
        /// or holds a different item id or enhance level. Returns false when no card has that slot
        /// index or the slot's CardId is 0. A slot with no candidate items is never counted.
        /// </summary>
        public bool TestBattleTeamSlotNeedAutoEquip(int battleTeamIndex)
        {
            ClientCardInfo card = battleTeamCardList.Find(c => c.BattleTeamSlotIndex == battleTeamIndex);
            if (card == null || card.CardId == 0)
            {
                return false;
            }

            ConfCardInfo confCard = card.ConfCardInfo;
            int equipChangeCount = 0;

            // check equip
            for (int i = 0; i < ConstDefine.CardEquipMax; ++i)
            {
                // Each equipment slot index maps to one EquipSubType, and only items of that
                // subtype are candidates for slot i.
                EquipSubType subType = GetEquipSubType(i);
                ulong instanceId = 0;
                int equipId = 0;
                // Linked candidates are items listed in the card's ConfCardInfo.EquipLink. They
                // take precedence, so otherEquipList is used only when no linked item exists for
                // this slot.
                List<MyTuple> linkEquipList = new List<MyTuple>();
                // equipId_linkCard is not reset inside the inner loop, so after the first linked
                // item is seen, later unlinked items are no longer added to otherEquipList. The
                // result is the same either way, because the linked list then wins.
                ulong equipId_linkCard = 0;
                List<MyTuple> otherEquipList = new List<MyTuple>();
                foreach (var pair in clientEquipDict)
                {
                    ClientEquipInfo clientEquip = pair.Value;
                    instanceId = clientEquip.InstanceId;
                    equipId = clientEquip.EquipId;
                    ConfEquip confEquip = clientEquip.ConfEquipInfo;
                    // Skips placeholder entries with equip id 0, instance id 0 or no config.
                    if (equipId == 0 || instanceId == 0 || confEquip == null)
                    {
                        continue;
                    }

                    if (confEquip.SubType != subType)
                    {
                        continue;
                    }

                    // Items worn by another card are left out. Unowned items and this card's own
                    // items stay in, so the card's current gear competes with free items.
                    if (clientEquip.OwnerCard != null && clientEquip.OwnerCard.CardInstanceId != 0 &&
                        (clientEquip.OwnerCard.CardInstanceId != card.CardInstanceId))
                    {
                        continue;
                    }

                    foreach (var equipLink in confCard.EquipLink)
                    {
                        if (equipLink.EquipId == equipId)
                        {
                            // MyTuple layout used by the sorts below: Item1 instance id, Item2
                            // SubStar, Item3 EnhanceLevel, Item4 EquipId.
                            linkEquipList.Add(new MyTuple(instanceId, confEquip.SubStar,
                                clientEquip.EnhanceLevel, clientEquip.EquipId));

                            equipId_linkCard = instanceId;

                            break;
                        }
                    }
                    
                    if (equipId_linkCard == 0)
                    {
                        otherEquipList.Add(new MyTuple(instanceId, confEquip.SubStar,
                            clientEquip.EnhanceLevel, clientEquip.EquipId));
                    }
                }

                if (linkEquipList.Count > 0)
                {
                    // sort by equipEnhanceLevel and equip instanceId
                    linkEquipList.Sort(delegate(MyTuple a, MyTuple b)
                    {
                        // The order is descending, so index 0 is the best: higher enhance level
                        // first, then higher instance id breaks ties. For example, linked items
                        // (instance 10, level 5), (12, level 5) and (15, level 3) sort as 12, 10,
                        // 15.
                        if (b.Item3 != a.Item3)
                        {
                            return (int)(b.Item3 - a.Item3);
                        }

                        return b.Item1.CompareTo(a.Item1);
                    });

                    // Only the equip id and enhance level of the top candidate are compared, not
                    // its instance id, so wearing another copy with the same id and level counts
                    // as no change.
                    if (card.CardEquipList[i] == null || card.CardEquipList[i].EquipId != linkEquipList[0].Item4 ||
                        card.CardEquipList[i].EnhanceLevel != linkEquipList[0].Item3)
                    {
                        equipChangeCount++;
                    }
                }
                else if (otherEquipList.Count > 0)
                {
                    // sort by equipStar, equipEnhanceLevel and equip instanceId
                    otherEquipList.Sort(delegate(MyTuple a, MyTuple b)
                    {
                        // For unlinked items star rank decides first, so a higher-star item at
                        // level 0 beats a lower-star item at level 10. Enhance level and then
                        // instance id decide ties, all in descending order.
                        if (b.Item2 != a.Item2)
                        {
                            return (b.Item2) - (a.Item2);
                        }

                        if (b.Item3 != a.Item3)
                        {
                            return (int)(b.Item3 - a.Item3);
                        }

                        return b.Item1.CompareTo(a.Item1);
                    });

                    if (card.CardEquipList[i] == null || card.CardEquipList[i].EquipId != otherEquipList[0].Item4 ||
                        card.CardEquipList[i].EnhanceLevel != otherEquipList[0].Item3)
                    {
                        equipChangeCount++;
                    }
                }
            }

            // check kongfu
            for (int i = 0; i < ConstDefine.CardKongfuMax; ++i)
            {
                // The kongfu pass repeats the equipment pass against clientKongfuDict,
                // ConfCardInfo.KongfuLink and CardKongfuList. It adds its differences to the same
                // equipChangeCount.
                KongfuSubType subType = GetKongfuSubType(i);
                ulong instanceId = 0;
                int kongfuId = 0;
                List<MyTuple> linkKongfuList = new List<MyTuple>();
                ulong kongfuId_linkCard = 0;
                List<MyTuple> otherKongfuList = new List<MyTuple>();
                foreach (var pair in clientKongfuDict)
                {
                    ClientKongfuInfo clientKongfu = pair.Value;
                    instanceId = clientKongfu.InstanceId;
                    kongfuId = clientKongfu.KongfuId;
                    ConfKongfu confKongfu = clientKongfu.ConfKongfuInfo;
                    if (kongfuId == 0 || instanceId == 0 || confKongfu == null)
                    {
                        continue;
                    }

                    if (confKongfu.SubType != subType)
                    {
                        continue;
                    }

                    // As with equipment, kongfu owned by another card is left out, while unowned
                    // kongfu and this card's own kongfu compete.
                    if (clientKongfu.OwnerCard != null && clientKongfu.OwnerCard.CardInstanceId != 0 &&
                        (clientKongfu.OwnerCard.CardInstanceId != card.CardInstanceId))
                    {
                        continue;
                    }

                    foreach (var kongfuLink in confCard.KongfuLink)
                    {
                        if (kongfuLink.KongfuId == kongfuId)
                        {
                            linkKongfuList.Add(new MyTuple(instanceId, confKongfu.SubStar,
                                clientKongfu.EnhanceLevel, clientKongfu.KongfuId));

                            kongfuId_linkCard = instanceId;
                            break;
                        }
                    }

                    if (kongfuId_linkCard == 0)
                    {
                        otherKongfuList.Add(new MyTuple(instanceId, confKongfu.SubStar,
                            clientKongfu.EnhanceLevel, clientKongfu.KongfuId));
                    }
                }

                if (linkKongfuList.Count > 0)
                {
                    // sort by equipEnhanceLevel and equip instanceId
                    linkKongfuList.Sort(delegate(MyTuple a, MyTuple b)
                    {
                        if (b.Item3 != a.Item3)
                        {
                            return (int)(b.Item3 - a.Item3);
                        }

                        return b.Item1.CompareTo(a.Item1);
                    });

                    // The top kongfu counts as a change when the slot is empty or holds a
                    // different kongfu id or enhance level.
                    if (card.CardKongfuList[i] == null || card.CardKongfuList[i].KongfuId != linkKongfuList[0].Item4 ||
                        card.CardKongfuList[i].EnhanceLevel != linkKongfuList[0].Item3)
                    {
                        equipChangeCount++;
                    }
                }
                else if (otherKongfuList.Count > 0)
                {
                    // sort by equipStar, equipEnhanceLevel and equip instanceId
                    otherKongfuList.Sort(delegate(MyTuple a, MyTuple b)
                    {
                        if (b.Item2 != a.Item2)
                        {
                            return (b.Item2) - (a.Item2);
                        }

                        if (b.Item3 != a.Item3)
                        {
                            return (int)(b.Item3 - a.Item3);
                        }

                        return b.Item1.CompareTo(a.Item1);
                    });

                    if (card.CardKongfuList[i] == null || card.CardKongfuList[i].KongfuId != otherKongfuList[0].Item4 ||
                        card.CardKongfuList[i].EnhanceLevel != otherKongfuList[0].Item3)
                    {
                        equipChangeCount++;
                    }
                }
            }

            // Only whether any slot differs is reported; the count itself is not returned.
            return equipChangeCount > 0;
        }

        /// <summary>
        /// Runs the same check as TestBattleTeamSlotNeedAutoEquip, but on the accompany card
        /// attached to the team card at battleTeamIndex, and only for slots that playerLevel has
        /// unlocked. Returns false when the slot is missing or empty, or when it has no accompany
        /// card.
        /// </summary>
        public bool TestBattleTeamAccompanyNeedAutoEquip(int battleTeamIndex, int playerLevel)
        {
            ClientCardInfo card = battleTeamCardList.Find(c => c.BattleTeamSlotIndex == battleTeamIndex);
            if (card == null || card.CardId == 0 || card.AccompanyCard == null)
            {
                return false;
            }

            // From here on, card is the accompany card, so ownership tests, links and current gear
            // all come from it.
            card = card.AccompanyCard;
            ConfCardInfo confCard = card.ConfCardInfo;
            int equipChangeCount = 0;

            // check equip
            for (int i = 0; i < ConstDefine.CardEquipMax; ++i)
            {
                // Unlock levels are read per slot index from config, and a slot with no unlock
                // entry is never checked.
                var unLockInfo = LogicDataHelper.ConfigDataLoader.GetAccompanyEquipKongfuUnlock(i);
                if (unLockInfo == null)
                {
                    continue;
                }

                // A slot is checked once playerLevel reaches EquipUnlockPlayerLevel. With an
                // unlock level of 30, player level 29 skips the slot and level 30 includes it.
                if (unLockInfo.EquipUnlockPlayerLevel > playerLevel)
                {
                    continue;
                }

                EquipSubType subType = GetEquipSubType(i);
                ulong instanceId = 0;
                int equipId = 0;
                List<MyTuple> linkEquipList = new List<MyTuple>();
                ulong equipId_linkCard = 0;
                List<MyTuple> otherEquipList = new List<MyTuple>();
                foreach (var pair in clientEquipDict)
                {
                    ClientEquipInfo clientEquip = pair.Value;
                    instanceId = clientEquip.InstanceId;
                    equipId = clientEquip.EquipId;
                    ConfEquip confEquip = clientEquip.ConfEquipInfo;
                    if (equipId == 0 || instanceId == 0 || confEquip == null)
                    {
                        continue;
                    }

                    if (confEquip.SubType != subType)
                    {
                        continue;
                    }

                    // Ownership is tested against the accompany card's instance id, so gear worn
                    // by its main card is left out.
                    if (clientEquip.OwnerCard != null && clientEquip.OwnerCard.CardInstanceId != 0 &&
                        (clientEquip.OwnerCard.CardInstanceId != card.CardInstanceId))
                    {
                        continue;
                    }

                    foreach (var equipLink in confCard.EquipLink)
                    {
                        if (equipLink.EquipId == equipId)
                        {
                            linkEquipList.Add(new MyTuple(instanceId, confEquip.SubStar,
                                clientEquip.EnhanceLevel, clientEquip.EquipId));

                            equipId_linkCard = instanceId;

                            break;
                        }
                    }

                    if (equipId_linkCard == 0)
                    {
                        otherEquipList.Add(new MyTuple(instanceId, confEquip.SubStar,
                            clientEquip.EnhanceLevel, clientEquip.EquipId));
                    }
                }

                if (linkEquipList.Count > 0)
                {
                    // sort by equipEnhanceLevel and equip instanceId
                    linkEquipList.Sort(delegate(MyTuple a, MyTuple b)
                    {
                        if (b.Item3 != a.Item3)
                        {
                            return (int)(b.Item3 - a.Item3);
                        }

                        return b.Item1.CompareTo(a.Item1);
                    });

                    if (card.CardEquipList[i] == null || card.CardEquipList[i].EquipId != linkEquipList[0].Item4 ||
                        card.CardEquipList[i].EnhanceLevel != linkEquipList[0].Item3)
                    {
                        equipChangeCount++;
                    }
                }
                else if (otherEquipList.Count > 0)
                {
                    // sort by equipStar, equipEnhanceLevel and equip instanceId
                    otherEquipList.Sort(delegate(MyTuple a, MyTuple b)
                    {
                        if (b.Item2 != a.Item2)
                        {
                            return (b.Item2) - (a.Item2);
                        }

                        if (b.Item3 != a.Item3)
                        {
                            return (int)(b.Item3 - a.Item3);
                        }

                        return b.Item1.CompareTo(a.Item1);
                    });

                    if (card.CardEquipList[i] == null || card.CardEquipList[i].EquipId != otherEquipList[0].Item4 ||
                        card.CardEquipList[i].EnhanceLevel != otherEquipList[0].Item3)
                    {
                        equipChangeCount++;
                    }
                }
            }

            // check kongfu
            for (int i = 0; i < ConstDefine.CardKongfuMax; ++i)
            {
                // Kongfu slots use KongfuUnlockPlayerLevel from the same per-index entry, so one
                // index can unlock equipment and kongfu at different levels.
                var unLockInfo = LogicDataHelper.ConfigDataLoader.GetAccompanyEquipKongfuUnlock(i);
                if (unLockInfo == null)
                {
                    continue;
                }

                if (unLockInfo.KongfuUnlockPlayerLevel > playerLevel)
                {
                    continue;
                }

                KongfuSubType subType = GetKongfuSubType(i);
                ulong instanceId = 0;
                int kongfuId = 0;
                List<MyTuple> linkKongfuList = new List<MyTuple>();
                ulong kongfuId_linkCard = 0;
                List<MyTuple> otherKongfuList = new List<MyTuple>();
                foreach (var pair in clientKongfuDict)
                {
                    ClientKongfuInfo clientKongfu = pair.Value;
                    instanceId = clientKongfu.InstanceId;
                    kongfuId = clientKongfu.KongfuId;
                    ConfKongfu confKongfu = clientKongfu.ConfKongfuInfo;
                    if (kongfuId == 0 || instanceId == 0 || confKongfu == null)
                    {
                        continue;
                    }

                    if (confKongfu.SubType != subType)
                    {
                        continue;
                    }

                    if (clientKongfu.OwnerCard != null && clientKongfu.OwnerCard.CardInstanceId != 0 &&
                        (clientKongfu.OwnerCard.CardInstanceId != card.CardInstanceId))
                    {
                        continue;
                    }

                    foreach (var kongfuLink in confCard.KongfuLink)
                    {
                        if (kongfuLink.KongfuId == kongfuId)
                        {
                            linkKongfuList.Add(new MyTuple(instanceId, confKongfu.SubStar,
                                clientKongfu.EnhanceLevel, clientKongfu.KongfuId));

                            kongfuId_linkCard = instanceId;
                            break;
                        }
                    }

                    if (kongfuId_linkCard == 0)
                    {
                        otherKongfuList.Add(new MyTuple(instanceId, confKongfu.SubStar,
                            clientKongfu.EnhanceLevel, clientKongfu.KongfuId));
                    }
                }

                if (linkKongfuList.Count > 0)
                {
                    // sort by equipEnhanceLevel and equip instanceId
                    linkKongfuList.Sort(delegate(MyTuple a, MyTuple b)
                    {
                        if (b.Item3 != a.Item3)
                        {
                            return (int)(b.Item3 - a.Item3);
                        }

                        return b.Item1.CompareTo(a.Item1);
                    });

                    if (card.CardKongfuList[i] == null || card.CardKongfuList[i].KongfuId != linkKongfuList[0].Item4 ||
                        card.CardKongfuList[i].EnhanceLevel != linkKongfuList[0].Item3)
                    {
                        equipChangeCount++;
                    }
                }
                else if (otherKongfuList.Count > 0)
                {
                    // sort by equipStar, equipEnhanceLevel and equip instanceId
                    otherKongfuList.Sort(delegate(MyTuple a, MyTuple b)
                    {
                        if (b.Item2 != a.Item2)
                        {
                            return (b.Item2) - (a.Item2);
                        }

                        if (b.Item3 != a.Item3)
                        {
                            return (int)(b.Item3 - a.Item3);
                        }

                        return b.Item1.CompareTo(a.Item1);
                    });

                    if (card.CardKongfuList[i] == null || card.CardKongfuList[i].KongfuId != otherKongfuList[0].Item4 ||
                        card.CardKongfuList[i].EnhanceLevel != otherKongfuList[0].Item3)
                    {
                        equipChangeCount++;
                    }
                }
            }

            return equipChangeCount > 0;
        }

        #region handle server msg

        /// <summary>
        /// Replaces the whole card cache from the server's list. Both collections are cleared and
        /// then refilled, so cards missing from the message disappear. Both the battle-team and
        /// card-package timestamps are set, and EventOnCardsListAck fires only after the cache is
        /// rebuilt.
        /// </summary>
        protected void OnCardsListAck(CardsListAck msg)
        {
            Debug.Log(string.Format("PlayerContext OnCardsListAck"));
            
            clientCardInfoList.Clear();
            clientCardInfoDict.Clear();
            foreach (var cardInfo in msg.Cards)
            {
                // A duplicate instance id in the message keeps its first entry; AddCard would
                // reject it as well.
                if (clientCardInfoDict.ContainsKey(cardInfo.InstanceId))
                {
                    continue;
                }

                ClientCardInfo card = new ClientCardInfo(cardInfo);
                AddCard(card);
            }

            LastBattleTeamInfoUpdateTime = DateTime.Now;
            LastCardPackageUpdateTime = DateTime.Now;

            if (EventOnCardsListAck != null) EventOnCardsListAck();
        }

        /// <summary>
        /// Fully replaces the fragment list. Unlike the card list, it raises no event, and only
        /// LastCardFragmentListUpdateTime marks the change.
        /// </summary>
        private void OnCardFragmentsInfoAck(CardFragmentsInfoAck cardFragmentsInfoAck)
        {
            clientCardFragmentList.Clear();

            foreach (var fragment in cardFragmentsInfoAck.Fragment)
            {
                ClientCardFragmentInfo fragmentInfo = new ClientCardFragmentInfo(fragment);

                clientCardFragmentList.Add(fragmentInfo);
            }
            
            LastCardFragmentListUpdateTime = DateTime.Now;
        }

        /// <summary>
        /// Adds newly obtained cards. AddCard ignores an instance id already cached, so a repeated
        /// notification does not make a second copy.
        /// </summary>
        private void OnCardGetNtf(CardGetNtf msg)
        {
            foreach (var cardInfo in msg.Cards)
            {
                ClientCardInfo card = new ClientCardInfo(cardInfo);
                AddCard(card);
            }
            LastCardPackageUpdateTime = DateTime.Now;
        }

        /// <summary>
        /// Drops each listed card from both collections; RemoveCard ignores ids that are not
        /// cached.
        /// </summary>
        private void OnCardRemoveNtf(CardRemoveNtf msg)
        {
            foreach (var cardInstanceId in msg.CardInstanceId)
            {
                RemoveCard(cardInstanceId);
            }
            LastCardPackageUpdateTime = DateTime.Now;
        }

        /// <summary>
        /// Patches one fragment, matched by CardId, with the server's CollectCount. An existing
        /// entry is updated even when the new count is 0, so it stays in the list at 0. An unknown
        /// id is added only when its count is nonzero.
        /// </summary>
        private void OnCardFragmentUpdateNtf(CardFragmentUpdateNtf msg)
        {
            bool isFind = false;
            foreach (var fragment in clientCardFragmentList)
            {
                if (fragment.CardId == msg.Fragment.CardId)
                {
                    // update
                    isFind = true;
                    fragment.CurrCount = msg.Fragment.CollectCount;
                    break;
                }
            }
            
            // new fragment
            if (!isFind && msg.Fragment.CollectCount != 0)
            {
                ClientCardFragmentInfo fragment = new ClientCardFragmentInfo(msg.Fragment);
                clientCardFragmentList.Add(fragment);
            }

            LastCardFragmentListUpdateTime = DateTime.Now;
        }
 
        /// <summary>
        /// Only forwards the ack to listeners; the card cache is not changed here.
        /// </summary>
        protected void OnCardSellAck(CardSellAck msg)
        {
            if (EventOnCardSellAck != null) EventOnCardSellAck(msg);
        }

        /// <summary>
        /// Applies the ack's lock flag to the cached card when it exists, without looking at any
        /// result field. EventOnCardSetLockAck is raised either way.
        /// </summary>
        protected void OnCardSetLockAck(CardSetLockAck msg)
        {
            ClientCardInfo cardInfo = null;
            if (clientCardInfoDict.TryGetValue(msg.InstanceId, out cardInfo) && cardInfo != null)
            {
                cardInfo.IsLock = msg.IsLock;
            }

            if (EventOnCardSetLockAck != null) EventOnCardSetLockAck(msg);
        }

        protected void OnCardFragmentCombineAck(CardFragmentCombineAck msg)
        {
            if (EventOnCardFragmentCombineAck != null) EventOnCardFragmentCombineAck();
        }

        /// <summary>
        /// On Result 0, the cached card takes the server's level and exp, and legacyPoint is
        /// updated; any other result changes nothing. Fight power is recalculated and the event
        /// raised in both cases, so listeners run after the cache update.
        /// </summary>
        protected void OnCardEnhanceAck(CardEnhanceAck ack)
        {
            if (ack.Result == 0)
            {
                ClientCardInfo cardInfo = null;
                if (clientCardInfoDict.TryGetValue(ack.CardInstanceId, out cardInfo))
                {
                    if (cardInfo.Level != ack.Level)
                    {
                        // The protocol level is narrowed to the ushort stored on the card.
                        cardInfo.Level = (ushort)ack.Level;
                    }

                    cardInfo.Exp = ack.Exp;
                }

                legacyPoint = ack.LegacyPoint;
            }
            RecalcFightPower();

            if (EventOnCardEnhanceAck != null) EventOnCardEnhanceAck(ack);
        }

        /// <summary>
        /// Writes the evolution level only on success. Fight power is recalculated before listeners
        /// are told, whatever the result.
        /// </summary>
        protected void OnCardEvolutionAck(CardEvolutionAck ack)
        {
            if (ack.Result == 0)
            {
                ClientCardInfo cardInfo = null;
                if (clientCardInfoDict.TryGetValue(ack.CardInstanceId, out cardInfo))
                {
                    cardInfo.EvolutionLevel = (ushort)ack.EvolutionLevel;
                }
            }
            RecalcFightPower();

            if (EventOnCardEvolutionAck != null) EventOnCardEvolutionAck(ack);
        }

        /// <summary>
        /// The sacrifice ack is reported through EventOnCardDecomposeAck, the counterpart of
        /// OnCardDecomposeReq, which sends CardSacrificeReq.
        /// </summary>
        protected void OnCardSacrificeAck(CardSacrificeAck ack)
        {
            if (EventOnCardDecomposeAck != null) EventOnCardDecomposeAck(ack);
        }

        /// <summary>
        /// On success, evolution level, over-fly level, level and exp are all overwritten from the
        /// ack. RecalcFightPower is not called in this handler.
        /// </summary>
        private void OnCardRebornAck(CardRebornAck ack)
        {
            if (ack.Result == 0)
            {
                ClientCardInfo cardInfo = null;
                if (clientCardInfoDict.TryGetValue(ack.CardInstanceId, out cardInfo))
                {
                    cardInfo.EvolutionLevel = (ushort)ack.EvolutionLevel;
                    cardInfo.OverFlyLevel = (ushort)ack.OverFlyLevel;
                    cardInfo.Level = (ushort)ack.Level;
                    cardInfo.Exp = ack.Exp;
                }
            }

            if (EventOnCardRebornAck != null) EventOnCardRebornAck(ack);
        }

        /// <summary>
        /// On success only OverFlyLevel changes; fight power is recalculated and the event raised
        /// whatever the result.
        /// </summary>
        private void OnCardOverFlyAck(CardOverFlyAck ack)
        {
            if (ack.Result == 0)
            {
                ClientCardInfo cardInfo = null;
                if (clientCardInfoDict.TryGetValue(ack.CardInstanceId, out cardInfo))
                {
                    cardInfo.OverFlyLevel = (ushort)ack.OverFlyLevel;
                }
            }
            RecalcFightPower();

            if (EventOnCardOverFlyAck != null) EventOnCardOverFlyAck(ack);
        }

        /// <summary>
        /// Applies server-pushed exp and level to one card when it is cached. Fight power is
        /// recalculated even when it is not.
        /// </summary>
        private void OnCardExpNtf(CardExpNtf msg)
        {
            ClientCardInfo cardInfo = null;
            if (clientCardInfoDict.TryGetValue(msg.CardInstanceId, out cardInfo) && cardInfo != null)
            {
                cardInfo.Exp = msg.Exp;
                cardInfo.Level = (ushort) msg.Level;
            }

            RecalcFightPower();
        }

        private void OnSellLowStarCardOrEquipOnceAck(SellLowStarCardOrEquipOnceAck msg)
        {
            if (EventOnSellLowStarCardOrEquipOnceAck != null) EventOnSellLowStarCardOrEquipOnceAck(msg);
        }


        /// <summary>
        /// Sends one sell request covering every given instance id; a null or empty list sends
        /// nothing. The cache is left as it is here, and the reply arrives through OnCardSellAck.
        /// </summary>
        public void OnCardSell(List<ulong> cardInstanceId)
        {
            if (cardInstanceId != null && cardInstanceId.Count > 0)
            {
                CardSellReq msg = new CardSellReq();
                msg.CardInstanceId.AddRange(cardInstanceId);

                // A failed send is only logged and is not retried.
                if (!_serverConnection.SendMessage(msg))
                {
                    Debug.LogError("PlayerContext SendMessage CardSellReq fail");
                }
            }
        }

        /// <summary>
        /// Asks the server to lock or unlock a card. The local IsLock flag changes only when
        /// OnCardSetLockAck arrives.
        /// </summary>
        public void OnCardSetLock(ulong cardInstanceId, bool isLock)
        {
            CardSetLockReq msg = new CardSetLockReq();
            msg.InstanceId = cardInstanceId;
            msg.IsLock = isLock;

            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage CardSetLockReq fail");
            }
        }

        public void OnCardFragmentCombine(int cardId)
        {
            CardFragmentCombineReq req = new CardFragmentCombineReq();
            req.FragmentCardId = cardId;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage CardFragmentCombineReq fail");
            }
        }

        public void OnCardEnhanceReq(ulong instanceId, bool isContinuous)
        {
            CardEnhanceReq req = new CardEnhanceReq();
            req.CardInstanceId = instanceId;
            req.IsContinuous = isContinuous;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage CardEnhanceReq fail");
            }
        }

        public void OnCardEvolutionReq(ulong instanceId)
        {
            CardEvolutionReq req = new CardEvolutionReq();
            req.CardInstanceId = instanceId;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage CardEvolutionReq fail");
            }
        }

        public void OnCardOverFlyReq(ulong instanceId)
        {
            CardOverFlyReq req = new CardOverFlyReq();
            req.CardInstanceId = instanceId;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage CardOverFlyReq fail");
            }
        }

        /// <summary>
        /// Sends the whole list as a CardSacrificeReq. Unlike OnCardSell, there is no guard for an
        /// empty list.
        /// </summary>
        public void OnCardDecomposeReq(List<ulong> cardList)
        {
            CardSacrificeReq req = new CardSacrificeReq();
            req.CardInstanceId.AddRange(cardList);

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnCardDecomposeReq fail");
            }
        }

        public void OnCardRebornReq(ulong instanceid)
        {
            CardRebornReq req = new CardRebornReq();
            req.CardInstanceId = instanceid;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnCardRebornReq fail");
            }
        }

        /// <summary>
        /// The two flags are passed straight into the request's Card and Equip fields; the reply
        /// comes back through OnSellLowStarCardOrEquipOnceAck.
        /// </summary>
        public void OnSellLowStarCardOrEquipOnceReq(bool card, bool equip)
        {
            SellLowStarCardOrEquipOnceReq req = new SellLowStarCardOrEquipOnceReq();
            req.Card = card;
            req.Equip = equip;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnSellLowStarCardOrEquipOnceReq fail");
            }
        }
        #endregion
        
        /// <summary>
        /// clientCardInfoList and clientCardInfoDict have to hold the same cards, so RemoveCard and
        /// AddCard always update both together. The list entry is removed by reference, and the
        /// dictionary entry by instance id.
        /// </summary>
        private void RemoveCard(ulong cardInstanceId)
        {
            ClientCardInfo card = null;
            if (clientCardInfoDict.TryGetValue(cardInstanceId, out card) && card != null)
            {
                clientCardInfoList.Remove(card);
                clientCardInfoDict.Remove(cardInstanceId);
            }
        }

        private bool HasCard(ulong cardInstanceId)
        {
            return clientCardInfoDict.ContainsKey(cardInstanceId);
        }

        /// <summary>
        /// Returns false and changes nothing when the instance id is already cached, so the first
        /// copy stays.
        /// </summary>
        private bool AddCard(ClientCardInfo card)
        {
            if (!clientCardInfoDict.ContainsKey(card.CardInstanceId))
            {
                clientCardInfoList.Add(card);
                clientCardInfoDict.Add(card.CardInstanceId, card);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts cards with the given config id that are not in the battle team, not locked, not
        /// in SFExpress, not exceptCard, and at EvolutionLevel and OverFlyLevel 0. For example,
        /// three copies of card 1001, one locked and one at EvolutionLevel 1, give 1. Passing a
        /// card as exceptCard keeps that card itself out of the count.
        /// </summary>
        public uint GetUnEquipedAndUnlockCardCountById(int cardId, ClientCardInfo exceptCard = null)
        {
            uint rtn = 0;
            clientCardInfoList.ForEach(elem =>
            {
                if (elem.CardId == cardId && !elem.IsInBattleTeam() && !elem.IsLock && !elem.IsInSFExpress && (elem != exceptCard) && elem.EvolutionLevel == 0 && elem.OverFlyLevel == 0)
                {
                    rtn++;
                }
            });
            return rtn;
        }

        /// <summary>
        /// Returns null for an unknown instance id instead of throwing.
        /// </summary>
        public ClientCardInfo GetClientCardInfoById(ulong cardInstanceId)
        {
            if (clientCardInfoDict.ContainsKey(cardInstanceId))
            {
                return clientCardInfoDict[cardInstanceId];
            }

            return null;
        }

        /// <summary>
        /// Searches the list from the start and returns the first fragment with that card id, or
        /// null.
        /// </summary>
        public ClientCardFragmentInfo GetClientCardFragmentInfoById(int cardId)
        {
            foreach (var fragment in clientCardFragmentList)
            {
                if (fragment.CardId == cardId)
                {
                    return fragment;
                }
            }
            return null;
        }

        /// <summary>
        /// Sorts cardList in place with the SortComparisons method chosen by sortType. A value with
        /// no case leaves the list unchanged.
        /// </summary>
        public void SortCard(List<ClientCardInfo> cardList, SortType sortType = SortType.Default)
        {
            switch (sortType)
            {
                case SortType.Default:
                    cardList.Sort(SortComparisons.CardSortByDefalut);
                    break;
                case SortType.Profession:
                    cardList.Sort(SortComparisons.CardSortByProfession);
                    break;
                case SortType.Hp:
                    cardList.Sort(SortComparisons.CardSortByHP);
                    break;
                case SortType.Star:
                    cardList.Sort(SortComparisons.CardSortBySubStar);
                    break;
                case SortType.Level:
                    cardList.Sort(SortComparisons.CardSortByLevel);
                    break;
                case SortType.Attack:
                    cardList.Sort(SortComparisons.CardSortByAttack);
                    break;
                case SortType.SubStarDec:
                    cardList.Sort(SortComparisons.CardSortBySubStarDec);
                    break;
            }
        }
    }
}
