/*
 * Acts as a network client without any connection: it implements IClient by turning each outgoing
 * request into canned replies that are handed straight back to the PlayerContext, used here as the
 * IClientEventHandler. The public entry points (the two logins, Disconnect, SendMessage) never
 * reply directly; they only add a closure to _waitForCall, and the replies appear when Tick runs
 * that queue, so the owner must keep calling Tick. SendMessage resolves the message's numeric id
 * through LibClientProtoProvider and picks one On... handler per id. Each handler fills protobuf
 * ack or notification objects with fixed, random or context-derived values and passes them to
 * OnMessage together with their id. Arena opponents drawn by the arena info handler are kept in
 * currentPVPEnemyList so a later fight request can find the chosen opponent's team.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.ClientLogicData;
using ProtoBuf;

namespace Quaterex.ProjectM.Core
{
    class FakeLibClient : IClient
    {
        /// <summary>
        /// Receives every reply: the handlers convert it to IClientEventHandler and call OnMessage
        /// on it. Handlers also read its battle team, arena counters, legacy points and card
        /// lookups to shape their replies.
        /// </summary>
        private PlayerContext playerContext;
        /// <summary>
        /// Filled by OnArenaInfoReq and searched by OnArenaPVPFightReq by enemy id. Nothing in this
        /// class clears it, so opponents from earlier arena info requests stay in it.
        /// </summary>
        private List<ArenaEnemyInfo> currentPVPEnemyList = new List<ArenaEnemyInfo>();

        /// <summary>
        /// Seeds the arena state that OnArenaInfoReq reports. The remaining challenge count starts
        /// at the configured maximum, and the current rank starts at 100.
        /// </summary>
        public FakeLibClient (PlayerContext playerContext)
        {
            this.playerContext = playerContext;
            // Value of the configurable constant for the maximum number of arena challenges, so
            // every fresh client starts with all challenges left.
            this.playerContext.arenaRemainChallengeCount = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ArenaChallengeNumMax).Value;
            this.playerContext.currentArenaRank = 100;
        }

        /// <summary>
        /// Ignores all connection arguments. It only queues the login reply, so
        /// OnLoginByAuthTokenAck arrives during the next Tick and not inside this call.
        /// </summary>
        public bool LoginByAuthToken(
            string serverAddress, 
            int serverPort, 
            string authToken, 
            string clientVersion, 
            string clientDeviceId)
        {
            _waitForCall.Add(OnLoginByAuthToken);
            return true;
        }
        	//! 通过session token进行登陆
        public bool LoginBySessionToken(string sessionToken, string clientVersion)
        {
            Debug.Log("LoginBySessionToken called");
            _waitForCall.Add(() => { OnLoginBySessionToken(500); });
            return true;
        }
        /// <summary>
        /// Queues the disconnect event for the next Tick and returns true straight away.
        /// </summary>
        public bool Disconnect()
        {
            _waitForCall.Add(OnDisconnect);
            return true;
        }
        public void Close()
        {    
        
        }

        /// <summary>
        /// The as-cast cannot yield null for a non-null context, because other handlers convert
        /// PlayerContext to IClientEventHandler implicitly, which compiles only if PlayerContext
        /// implements that interface.
        /// </summary>
        private void OnDisconnect()
        {
            var eventHandler = playerContext as IClientEventHandler;
            eventHandler.OnDisconnected();
        }
        /// <summary>
        /// Maps the message's type to its protocol id and queues the matching handler for the next
        /// Tick. Ids with no case fall to default: nothing is queued, no reply is ever sent, and
        /// the method still returns true. Handlers that need the request body capture msg in a
        /// closure and cast it with as, so the object must be of the type the case expects.
        /// </summary>
        public bool SendMessage(object msg)
        {
            var id = _protoProvider.GetIdByType(msg.GetType());
            switch(id)
            {
                case 1216: //PlayerInfoReq
                    _waitForCall.Add(OnPlayerInfoReqSend);
                    break;
                case 1231:
                    _waitForCall.Add(OnPlayerTimeRelatedInfoReq);
                    break;
                case 1198:
                    _waitForCall.Add(OnPVECommonFightResultVerifyReqSend);
                    break;
                case 1201:
                    _waitForCall.Add(OnPVPDemoFightStartReqSend);
                    break;
                case 1038:
                    _waitForCall.Add(OnCardEmbattleReqSend);
                    break;
                case 1031:
                    _waitForCall.Add(OnBattleTeamChangeCardReq);
                    break;

                case (int)ProMessageId.ProMessageId_CardSellReq:
                    _waitForCall.Add(OnCardSellReq);
                    break;

                case (int)ProMessageId.ProMessageId_CardFragmentCombineReq:
                    _waitForCall.Add(OnCardFragmentCombineReq);
                    break;

                case 1105://装备设置战斗阵容
                    _waitForCall.Add(OnEquipSetReq);
                    break;
                case 1107://装备取消战斗阵容
                    _waitForCall.Add(OnEquipUnSetReq);
                    break;
                case 1088://装备强化
                    // The lambda captures msg so the handler can read the equipment instance id
                    // from the request when Tick runs it.
                    _waitForCall.Add(() => { OnEquipEnhanceReq(msg as EquipEnhanceReq); });
                    break;
                case 1098://装备洗练
                    _waitForCall.Add(() => { OnEquipReformReq(msg as EquipReformReq); });
                    break;
                case 1100://装备洗练效果保存
                    _waitForCall.Add(() => { OnEquipReformSaveResultReq(msg as EquipReformSaveResultReq); });
                    break;
                case 1163://内功设置战斗阵容
                    _waitForCall.Add(OnKongfuSetReq);
                    break;
                case 1165://内功取消战斗阵容
                    _waitForCall.Add(OnKongfuUnSetReq);
                    break;
                case 1143://内功强化洗髓升级
                    _waitForCall.Add(() => { OnKongfuEnhanceReq(msg as KongfuEnhanceReq); });
                    break;
                case 1153://内功洗髓
                    _waitForCall.Add(() => { OnKongfuReformReq(msg as KongfuReformReq); });
                    break;
                case (int)ProMessageId.ProMessageId_ArenaInfoReq:
                    _waitForCall.Add(OnArenaInfoReq);
                    break;
                case (int)ProMessageId.ProMessageId_ArenaPVPFightReq:
                    // These arena and record handlers take the raw object and do their own as-cast
                    // inside.
                    _waitForCall.Add(() => {OnArenaPVPFightReq(msg);});
                    break;
                case (int)ProMessageId.ProMessageId_PVPRecordListReq:
                    _waitForCall.Add(() => {OnPVPRecordListReq(msg);});
                    break;

                case (int)ProMessageId.ProMessageId_PVPRecordReplayReq:
                    _waitForCall.Add(OnPVPRecordReplayReq);
                    break;
                case (int)ProMessageId.ProMessageId_CardEnhanceReq:
                    _waitForCall.Add(()=>{ OnCardEnhanceReq(msg); });
                    break;

                case (int)ProMessageId.ProMessageId_CardEvolutionReq:
                    _waitForCall.Add(()=>{ OnCardEvolutionReq(msg); });
                    break;
                case (int)ProMessageId.ProMessageId_ShopListReq:
                    _waitForCall.Add(()=>{OnShopListReq(msg as ShopListReq); });
                    break;

                case (int)ProMessageId.ProMessageId_ShopExchangeReq:
                    _waitForCall.Add(()=>{OnShopExchangeReq(msg as ShopExchangeReq); });
                    break;

                case (int)ProMessageId.ProMessageId_ShopMysteryRefreshReq:
                    _waitForCall.Add(()=>{OnShopMysteryRefreshReq(msg as ShopMysteryRefreshReq); });
                    break;
                case (int)ProMessageId.ProMessageId_CardSetLockReq:
                    _waitForCall.Add(()=>{OnCardSetLockReq(msg as CardSetLockReq); });
                    break;
                case (int)ProMessageId.ProMessageId_ItemUseReq:
                    _waitForCall.Add(() => { OnItemUseReq(msg as ItemUseReq); });
                    break;
                case (int)ProMessageId.ProMessageId_JuXianZhuangActiveInfoReq:
                    _waitForCall.Add(() => { OnJuXianZhuangActiveInfoReq(msg as JuxianzhuangActiveInfoReq); });
                    break;

                case (int)ProMessageId.ProMessageId_CardSacrificeReq:
                    _waitForCall.Add(()=>{OnCardSacrificeReq(msg as CardSacrificeReq); });
                    break;
                case (int)ProMessageId.ProMessageId_EquipDecomposeReq:
                    _waitForCall.Add(()=>{OnEquipDecomposeReq(msg as EquipDecomposeReq); });
                    break;
                case (int)ProMessageId.ProMessageId_KongfuDecomposeReq:
                    _waitForCall.Add(()=>{OnKongfuDecomposeReq(msg as KongfuDecomposeReq); });
                    break;
                case (int)ProMessageId.ProMessageId_CardRebornReq:
                    _waitForCall.Add(()=>{OnCardRebornReq(msg as CardRebornReq); });
                    break;
                // Unknown ids are ignored silently rather than rejected, which is why a caller
                // sees true for any message.
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Replies with result code 0, a false flag and a fixed text to whatever handler
        /// PlayerContext provides.
        /// </summary>
        private void OnLoginByAuthToken()
        {
            Debug.Log("FakeLibClient:OnLoginByAuthToken");
            IClientEventHandler eventHandler = playerContext;
            eventHandler.OnLoginByAuthTokenAck(0, false, "fuckYou");
        }

        /// <summary>
        /// Each call either answers or pushes itself back onto the queue with tickCount - 1.
        /// Because Tick empties the queue before running it, a requeued step waits for the
        /// following Tick instead of looping inside the current one.
        /// </summary>
        private void OnLoginBySessionToken(int tickCount)
        {
            // At zero the countdown ends and the session-token ack is sent with -5 as its result.
            if (tickCount == 0)
            {
                IClientEventHandler eventHandler = playerContext;
                eventHandler.OnLoginBySessionTokenAck(-5);
            }
            else
            {
                _waitForCall.Add(() => { OnLoginBySessionToken(tickCount - 1); });                
            }
        }
        /// <summary>
        /// Builds a complete player state and sends it as a fixed chain of messages: player info,
        /// card list, equipment list, kongfu list, battle team, PVE chapters, card fragments,
        /// equipment fragments, backpack items, and finally PlayerInitEndNtf. Handlers on the other
        /// side receive them in that order within one Tick, and the end notification comes last
        /// after all the data.
        /// </summary>
        private void OnPlayerInfoReqSend()
        {
            IClientEventHandler eventHandler = playerContext;
            var ack = new PlayerInfoAck();
            ack.Name = "包大人的镖局";
            ack.Level = 10;
            ack.Energy = 98;
            ack.EnergyCountdown = 50;
            ack.Exp = 500;
            ack.GameMoney = 5000;
            ack.GoldMoney = 5000;
            ack.Level = 15;
            ack.VIPLevel = 1;
            ack.Strength = 150;
            ack.StrengthCountdown = 40;
            ack.FightPower = 1000;
            ack.LegacyPoint = 999999;
            ack.ServerCurrentTime = DateTime.Now.Ticks;
            // Each message is sent with the id LibClientProtoProvider gives for its runtime type,
            // the same pattern every handler here uses.
            eventHandler.OnMessage(ack,_protoProvider.GetIdByType(ack.GetType()));

            // CardList Ack
            var cardsListAck = new CardsListAck();
            // The card list holds 29 cards with instance ids 1 to 29, all at level 1 and evolution
            // level 1. The battle team sent later refers to instances 23 to 27, so those cards
            // must stay in this list.
            var card1 = new ProCardInfo();
            card1.CardId = 101;
            card1.InstanceId = 1;
            card1.EvolutionLevel = 1;
            card1.Level = 1;
            cardsListAck.Cards.Add(card1);

            var card2 = new ProCardInfo();
            card2.CardId = 201;
            card2.InstanceId = 2;
            card2.EvolutionLevel = 1;
            card2.Level = 1;
            cardsListAck.Cards.Add(card2);

            var card3 = new ProCardInfo();
            card3.CardId = 205;
            card3.InstanceId = 3;
            card3.EvolutionLevel = 1;
            card3.Level = 1;
            cardsListAck.Cards.Add(card3);

            var card4 = new ProCardInfo();
            card4.CardId = 206;
            card4.InstanceId = 4;
            card4.EvolutionLevel = 1;
            card4.Level = 1;
            cardsListAck.Cards.Add(card4);

            var card5 = new ProCardInfo();
            card5.CardId = 210;
            card5.InstanceId = 5;
            card5.EvolutionLevel = 1;
            card5.Level = 1;
            cardsListAck.Cards.Add(card5);

            var card6 = new ProCardInfo();
            card6.CardId = 212;
            card6.InstanceId = 6;
            card6.EvolutionLevel = 1;
            card6.Level = 1;
            cardsListAck.Cards.Add(card6);

            var card7 = new ProCardInfo();
            card7.CardId = 220;
            card7.InstanceId = 7;
            card7.EvolutionLevel = 1;
            card7.Level = 1;
            cardsListAck.Cards.Add(card7);

            var card8 = new ProCardInfo();
            card8.CardId = 230;
            card8.InstanceId = 8;
            card8.EvolutionLevel = 1;
            card8.Level = 1;
            cardsListAck.Cards.Add(card8);

            var card9 = new ProCardInfo();
            card9.CardId = 231;
            card9.InstanceId = 9;
            card9.EvolutionLevel = 1;
            card9.Level = 1;
            cardsListAck.Cards.Add(card9);

            var card10 = new ProCardInfo();
            card10.CardId = 302;
            card10.InstanceId = 10;
            card10.EvolutionLevel = 1;
            card10.Level = 1;
            cardsListAck.Cards.Add(card10);

            var card11 = new ProCardInfo();
            card11.CardId = 305;
            card11.InstanceId = 11;
            card11.EvolutionLevel = 1;
            card11.Level = 1;
            cardsListAck.Cards.Add(card11);

            var card12 = new ProCardInfo();
            card12.CardId = 307;
            card12.InstanceId = 12;
            card12.EvolutionLevel = 1;
            card12.Level = 1;
            cardsListAck.Cards.Add(card12);

            var card13 = new ProCardInfo();
            card13.CardId = 314;
            card13.InstanceId = 13;
            card13.EvolutionLevel = 1;
            card13.Level = 1;
            cardsListAck.Cards.Add(card13);

            var card14 = new ProCardInfo();
            card14.CardId = 315;
            card14.InstanceId = 14;
            card14.EvolutionLevel = 1;
            card14.Level = 1;
            cardsListAck.Cards.Add(card14);

            var card15 = new ProCardInfo();
            card15.CardId = 323;
            card15.InstanceId = 15;
            card15.EvolutionLevel = 1;
            card15.Level = 1;
            cardsListAck.Cards.Add(card15);

            var card16 = new ProCardInfo();
            card16.CardId = 329;
            card16.InstanceId = 16;
            card16.EvolutionLevel = 1;
            card16.Level = 1;
            cardsListAck.Cards.Add(card16);

            var card17 = new ProCardInfo();
            card17.CardId = 403;
            card17.InstanceId = 17;
            card17.EvolutionLevel = 1;
            card17.Level = 1;
            cardsListAck.Cards.Add(card17);

            var card18 = new ProCardInfo();
            card18.CardId = 408;
            card18.InstanceId = 18;
            card18.EvolutionLevel = 1;
            card18.Level = 1;
            cardsListAck.Cards.Add(card18);

            var card19 = new ProCardInfo();
            card19.CardId = 407;
            card19.InstanceId = 19;
            card19.EvolutionLevel = 1;
            card19.Level = 1;
            cardsListAck.Cards.Add(card19);

            var card20 = new ProCardInfo();
            card20.CardId = 409;
            card20.InstanceId = 20;
            card20.EvolutionLevel = 1;
            card20.Level = 1;
            cardsListAck.Cards.Add(card20);

            var card21 = new ProCardInfo();
            card21.CardId = 413;
            card21.InstanceId = 21;
            card21.EvolutionLevel = 1;
            card21.Level = 1;
            cardsListAck.Cards.Add(card21);

            var	card22 = new ProCardInfo();
            card22.CardId = 422;
            card22.InstanceId = 22;
            card22.EvolutionLevel = 1;
            card22.Level = 1;
            cardsListAck.Cards.Add(card22);

            // new PVP card
            var card23 = new ProCardInfo();
            // Cards 23 to 29 carry card ids 1 to 7. The battle team, the fight reward and the
            // arena pools refer to these small ids.
            card23.CardId = 1;
            card23.InstanceId = 23;
            card23.EvolutionLevel = 1;
            card23.Level = 1;
            cardsListAck.Cards.Add(card23);

            var card24 = new ProCardInfo();
            card24.CardId = 2;
            card24.InstanceId = 24;
            card24.EvolutionLevel = 1;
            card24.Level = 1;
            cardsListAck.Cards.Add(card24);

            var card25 = new ProCardInfo();
            card25.CardId = 3;
            card25.InstanceId = 25;
            card25.EvolutionLevel = 1;
            card25.Level = 1;
            cardsListAck.Cards.Add(card25);

            var card26 = new ProCardInfo();
            card26.CardId = 4;
            card26.InstanceId = 26;
            card26.EvolutionLevel = 1;
            card26.Level = 1;
            cardsListAck.Cards.Add(card26);

            var card27 = new ProCardInfo();
            card27.CardId = 5;
            card27.InstanceId = 27;
            card27.EvolutionLevel = 1;
            card27.Level = 1;
            cardsListAck.Cards.Add(card27);

            var card28 = new ProCardInfo();
            card28.CardId = 6;
            card28.InstanceId = 28;
            card28.EvolutionLevel = 1;
            card28.Level = 1;
            cardsListAck.Cards.Add(card28);

            var card29 = new ProCardInfo();
            card29.CardId = 7;
            card29.InstanceId = 29;
            card29.EvolutionLevel = 1;
            card29.Level = 1;
            cardsListAck.Cards.Add(card29);

            eventHandler.OnMessage(cardsListAck,_protoProvider.GetIdByType(cardsListAck.GetType()));
            //EquipList Ack
            EquipListAck equipListAck = new EquipListAck();
            // Seven equipment entries with equipment ids and instance ids 1 to 7, each at enhance
            // level 1 with no reform data.
            for (var i = 0; i < 7; i++)
            {
                var proEquipInfo = new ProEquipInfo();
                proEquipInfo.EnhanceLevel = 1;
                proEquipInfo.EnhanceGameMoney = 100;
                proEquipInfo.EquipId = i + 1;
                proEquipInfo.InstanceId = (UInt64)(i+1);
                proEquipInfo.ReformCount = 0;
                proEquipInfo.ReformInfo = null;
                equipListAck.Equip.Add(proEquipInfo);
            }
            eventHandler.OnMessage(equipListAck,_protoProvider.GetIdByType(equipListAck.GetType()));
            //Kongfu List Ack
            KongfuListAck kongfuListAck = new KongfuListAck();
            // Five kongfu entries with kongfu ids and instance ids 1 to 5, each at enhance level 1
            // with 100 exp.
            for (var i = 0; i < 5; i++)
            {
                var proKongfuInfo = new ProKongfuInfo();
                proKongfuInfo.CurrentExp = 100;
                proKongfuInfo.EnhanceLevel = 1;
                proKongfuInfo.InstanceId = (UInt64)(i+1);
                proKongfuInfo.KongfuId = i + 1;
                proKongfuInfo.ReformLevel = 0;
                proKongfuInfo.TotalExp = 100;
                kongfuListAck.Kongfu.Add(proKongfuInfo);
            }
            eventHandler.OnMessage(kongfuListAck,_protoProvider.GetIdByType(kongfuListAck.GetType()));
            
            //CardBattleTeam Ack
            CardBattleTeamInfoAck cardBattleTeamInfoAck = new CardBattleTeamInfoAck();

            //cardinfo1
            var proBattleSlot = new ProBattleSlotInfo();
            // First battle slot: instance 23 (card id 1) at grid (0,2), and it is the only slot
            // given equipment and kongfu. Both use instance 1, which exists in the equipment and
            // kongfu lists sent just above.
            var detailCardInfo = new ProCardDetailInfo();
            var cardInfo1 = new ProCardInfo();
            cardInfo1.CardId = 1;
            cardInfo1.InstanceId = 23;
            cardInfo1.EvolutionLevel = 1;
            cardInfo1.Level = 1;
            detailCardInfo.Card = cardInfo1;

            //卡牌带装备
            ProEquipInfo equipINfo = new ProEquipInfo();
            equipINfo.EquipId = 1;
            equipINfo.InstanceId = 1;
            detailCardInfo.Equip.Add(equipINfo);

            //卡牌带功法
            ProKongfuInfo kongfuInfo = new ProKongfuInfo();
            kongfuInfo.KongfuId = 1;
            kongfuInfo.InstanceId = 1;
            detailCardInfo.Kongfu.Add(kongfuInfo);



            proBattleSlot.Card = detailCardInfo;
            proBattleSlot.Index = 0;
            // The five slots use indexes 0 to 4 at grids (0,2), (0,1), (0,0), (1,1) and (2,1),
            // holding instances 23 to 27 in that order.
            proBattleSlot.Grid = new ProVector2D {X=0,Y=2};
            cardBattleTeamInfoAck.Cards.Add(proBattleSlot);
            //cardinfo2
            var proBattleSlot1 = new ProBattleSlotInfo();
            var detailCardInfo1 = new ProCardDetailInfo();
            var cardInfo2 = new ProCardInfo();
            cardInfo2.CardId = 2;
            cardInfo2.InstanceId = 24;
            cardInfo2.EvolutionLevel = 1;
            cardInfo2.Level = 1;
            detailCardInfo1.Card = cardInfo2;
            proBattleSlot1.Index = 1;
            proBattleSlot1.Card = detailCardInfo1;
            proBattleSlot1.Grid = new ProVector2D {X=0,Y=1};
            cardBattleTeamInfoAck.Cards.Add(proBattleSlot1);
            //cardinfo3
            var proBattleSlot2 = new ProBattleSlotInfo();
            var detailCardInfo2 = new ProCardDetailInfo();
            var cardInfo3 = new ProCardInfo();
            cardInfo3.CardId = 3;
            cardInfo3.InstanceId = 25;
            cardInfo3.EvolutionLevel = 1;
            cardInfo3.Level = 1;
            detailCardInfo2.Card = cardInfo3;
            proBattleSlot2.Index = 2;
            proBattleSlot2.Card = detailCardInfo2;
            proBattleSlot2.Grid = new ProVector2D {X=0,Y=0};
            cardBattleTeamInfoAck.Cards.Add(proBattleSlot2);
            //cardinfo4
            var proBattleSlot3 = new ProBattleSlotInfo();
            var detailCardInfo3 = new ProCardDetailInfo();
            var cardInfo4 = new ProCardInfo();
            cardInfo4.CardId = 4;
            cardInfo4.InstanceId = 26;
            cardInfo4.EvolutionLevel = 1;
            cardInfo4.Level = 1;
            detailCardInfo3.Card = cardInfo4;
            proBattleSlot3.Card = detailCardInfo3;
            proBattleSlot3.Index = 3;
            proBattleSlot3.Grid = new ProVector2D {X=1,Y=1};
            cardBattleTeamInfoAck.Cards.Add(proBattleSlot3);
            //cardinfo5
            var proBattleSlot4 = new ProBattleSlotInfo();
            var detailCardInfo4 = new ProCardDetailInfo();
            var cardInfo5 = new ProCardInfo();
            cardInfo5.CardId = 5;
            cardInfo5.InstanceId = 27;
            cardInfo5.EvolutionLevel = 1;
            cardInfo5.Level = 1;
            detailCardInfo4.Card = cardInfo5;
            proBattleSlot4.Card = detailCardInfo4;
            proBattleSlot4.Index = 4;
            proBattleSlot4.Grid = new ProVector2D {X=2,Y=1};
            cardBattleTeamInfoAck.Cards.Add(proBattleSlot4);
            eventHandler.OnMessage(cardBattleTeamInfoAck,_protoProvider.GetIdByType(cardBattleTeamInfoAck.GetType()));
            
            //InstanceInfo Ack
            InstanceInfoAck instanceInfoAck = new InstanceInfoAck();
            // Builds one chapter per configured PVE instance. A chapter is reported as locked
            // whenever its config names an unlock instance, meaning any nonzero UnlockInstanceId.
            var mapInfos = LogicDataHelper.ConfigDataLoader.GetPveInstanceInfoMap();
            List<ProPveInstanceInfo> chapters = new List<ProPveInstanceInfo>();
            foreach (KeyValuePair<int,ConfPveInstanceInfo> kvp in mapInfos) 
            {
                var chapter = new ProPveInstanceInfo();
                chapter.InstanceId = kvp.Key;
                chapter.IsLock = kvp.Value.UnlockInstanceId == 0 ? false: true;

                // Difficulty slot 0 fills EasyLevelInfo and slot 1 fills HardLevelInfo. Any later
                // slot goes into HellLevelInfo, so a fourth entry would add to the same hell list.
                // Difficulties missing from config are skipped.
                for (var j = 0; j < kvp.Value.InstanceDifficultList.Count; j++ ) //简单难度为0, 困难1，地狱2
                {
                    var diffInfo = LogicDataHelper.ConfigDataLoader.GetPveLevelListInfo((UInt16)kvp.Value.InstanceDifficultList[j]);
                    if (diffInfo == null)
                        continue;
                    List<ProPveInstanceLevelInfo> proPveInstanceLevelInfos;
                    if (j == 0)
                    {
                        proPveInstanceLevelInfos = chapter.EasyLevelInfo;
                    }
                    else if (j == 1)
                    {
                         proPveInstanceLevelInfos = chapter.HardLevelInfo;
                    }
                    else
                    {
                        proPveInstanceLevelInfos = chapter.HellLevelInfo;
                    }
                    
                    // Levels are walked in the configured sort order. Levels with no config are
                    // skipped and add nothing to the list.
                    foreach(var levelId in diffInfo.SortLevelList)
                    {
                        ProPveInstanceLevelInfo levelInfo = new ProPveInstanceLevelInfo();
                        var levelInfoConf = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(levelId);
                        if (levelInfoConf == null)
                            continue;
                        var isUnLock = true;
                        // Compares the number of levels already added with the configured count
                        // minus one. With four configured levels, the first three see counts 0, 1
                        // and 2, all below 3, so isUnLock becomes false; the fourth sees 3 and
                        // keeps true.
                        if (proPveInstanceLevelInfos.Count < diffInfo.SortLevelList.Count - 1 )
                        {
                            isUnLock = false;
                        }

                        levelInfo.LevelId = levelId;
                        // When isUnLock is true the level is sent locked and unplayed. When it is
                        // false the level is sent unlocked and completed, with random stars and a
                        // random count done today.
                        if (isUnLock)
                        {
                            levelInfo.IsLock = true;
                            levelInfo.IsCompleted = false;
                            levelInfo.StarNum = 0;
                            levelInfo.CompletedCountToday = 0;
                        } else
                        {
                            levelInfo.IsLock = false;
                            levelInfo.IsCompleted = true;
                            // random.Next(3) + 1 gives 1, 2 or 3 stars. The count today is 1 up to
                            // the level's MaxChallengeCount; Next rejects a bound of zero, so that
                            // config value must be at least 1.
                            levelInfo.StarNum = (ushort)(random.Next(3) + 1);
                            levelInfo.CompletedCountToday = (ushort)(random.Next((int)levelInfoConf.MaxChallengeCount) + 1);
                        }
    
                        proPveInstanceLevelInfos.Add(levelInfo);
                    }
                }
                chapters.Add(chapter);
            }
            instanceInfoAck.Chapters.AddRange(chapters);
            eventHandler.OnMessage(instanceInfoAck,_protoProvider.GetIdByType(instanceInfoAck.GetType()));

            //CardFragmentInfo
            CardFragmentsInfoAck cardFragmentsInfoAck= new CardFragmentsInfoAck();
            // Nine card fragments for card ids 1 to 9. CollectCount = 10 + i % 3 cycles 10, 11,
            // 12, giving 10, 11, 12, 10, 11, 12, 10, 11, 12.
            for (var i =0; i < 9; i++)
            {
                ProCardFragmentInfo fragmentInfo = new ProCardFragmentInfo();
                fragmentInfo.CardId = i + 1;
                fragmentInfo.CollectCount = (uint)(10 + i % 3);
                cardFragmentsInfoAck.Fragment.Add(fragmentInfo);
            }

            // Two more fragment entries, with a count of 1 each, for card ids that are not in the
            // 1 to 9 range.
            ProCardFragmentInfo fragmentInfo2 = new ProCardFragmentInfo();
            fragmentInfo2.CardId = 104;
            fragmentInfo2.CollectCount = 1;
            cardFragmentsInfoAck.Fragment.Add(fragmentInfo2);

            ProCardFragmentInfo fragmentInfo3 = new ProCardFragmentInfo();
            fragmentInfo3.CardId = 112;
            fragmentInfo3.CollectCount = 1;
            cardFragmentsInfoAck.Fragment.Add(fragmentInfo3);

            eventHandler.OnMessage(cardFragmentsInfoAck,_protoProvider.GetIdByType(cardFragmentsInfoAck.GetType()));

             //EquipFragmentInfo
            EquipFragmentListAck equipFragmentListAck= new EquipFragmentListAck();
            // One fragment each for equipment ids 1 to 7.
            for (var i =0; i < 7; i++)
            {
                ProEquipFragmentInfo fragmentInfo = new ProEquipFragmentInfo();
                fragmentInfo.EquipId = i + 1;
                fragmentInfo.CollectCount = 1;
                equipFragmentListAck.Fragment.Add(fragmentInfo);
            }

            eventHandler.OnMessage(equipFragmentListAck,_protoProvider.GetIdByType(equipFragmentListAck.GetType()));

            //BackPack Information
            ItemUpdateNtf backPackInfo = new ItemUpdateNtf();
            // The backpack is delivered as an item update tagged with the PVE fight reward source.
            // It holds items 1 to 6 with counts i % 5 + 1, which is 1, 2, 3, 4, 5, 1, plus item 11
            // with 999.
            backPackInfo.Type = (int)SourceId.SourceId_PveCommonFightAward;
            for (var i =0; i < 6; i++)
            {
                var item = new ProItemInfo();
                item.ItemId = i + 1;
                item.ItemNum = (UInt32)(i%5 + 1);
                backPackInfo.ItemList.Add(item);
            }
            var item1 = new ProItemInfo();
            item1.ItemId = 11;
            item1.ItemNum = 999;
            backPackInfo.ItemList.Add(item1);
            eventHandler.OnMessage(backPackInfo, _protoProvider.GetIdByType(backPackInfo.GetType()));

            //PlayerInitEnd Ntf
            var playInitEndNtf = new PlayerInitEndNtf();
            // Sent last so the receiver sees every list above before the end notification.
            eventHandler.OnMessage(playInitEndNtf, _protoProvider.GetIdByType(playInitEndNtf.GetType()));
        }

        /// <summary>
        /// Answers this request with only a PlayerInitEndNtf and no time data.
        /// </summary>
        private void OnPlayerTimeRelatedInfoReq()
        {
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new PlayerInitEndNtf();
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        /// <summary>
        /// Sends the player exp, legacy point, money and item notifications first, then the fight
        /// result ack. The ack's drop info repeats the same 150 exp, 200 legacy point and 100 money
        /// figures.
        /// </summary>
        private void OnPVECommonFightResultVerifyReqSend()
        {

            IClientEventHandler eventHandler = playerContext;
            //playerExpInfo
            var exp = new PlayerExpNtf();
            exp.Exp = 150;
            exp.CurrentLevel = 2;
            eventHandler.OnMessage(exp, _protoProvider.GetIdByType(exp.GetType()));

            //playerLegacyPointInfo
            var memoryValue = new PlayerLegacyPointNtf();
            memoryValue.LegacyPoint = 200;
            eventHandler.OnMessage(memoryValue, _protoProvider.GetIdByType(memoryValue.GetType()));

            //player moneyInfo
            var moneyInfo = new PlayerMoneyInfoNtf();
            moneyInfo.CurrentGameMoney = 100;
            moneyInfo.CurrentGoldMoney = 200;
            eventHandler.OnMessage(moneyInfo, _protoProvider.GetIdByType(moneyInfo.GetType()));
            //ItemUpdate
            var itemUpdate = new ItemUpdateNtf();
            itemUpdate.Type = (int)SourceId.SourceId_PveCommonFightAward;
            itemUpdate.ItemList.Add(new ProItemInfo
                { 
                    ItemId = 2,
                    ItemNum = 3
                });
            eventHandler.OnMessage(itemUpdate, _protoProvider.GetIdByType(itemUpdate.GetType()));

            PVECommonFightResultVerifyAck pveCommonFightResultVerifyAck = new PVECommonFightResultVerifyAck();
            // Result 0 with three stars and a level-up flag set, whatever fight the request
            // described.
            pveCommonFightResultVerifyAck.Result = 0;
            pveCommonFightResultVerifyAck.StarNum = 3;
            pveCommonFightResultVerifyAck.DropInfo = new ProFightDropInfo();
            pveCommonFightResultVerifyAck.DropInfo.GameMoney = 100;
            pveCommonFightResultVerifyAck.DropInfo.LegacyPoint = 200;
            pveCommonFightResultVerifyAck.DropInfo.PlayerExp = 150;
            pveCommonFightResultVerifyAck.DropInfo.IsPlayerLevelUp = true;
            // Card exp entries refer to instances 23 and 24, the first two battle team cards sent
            // at login.
            var proFightCardExp = new ProFightCardExp();
            proFightCardExp.CardInstanceId = 23;
            proFightCardExp.CurrentExp = 10;
            proFightCardExp.FightExp = 20;
            proFightCardExp.LevelupCount = 1;
            proFightCardExp.OrgLevel = 1;
            proFightCardExp.OrgExp = 5;
            pveCommonFightResultVerifyAck.DropInfo.CardExp.Add(proFightCardExp);

            var proFightCardExp1 = new ProFightCardExp();
            proFightCardExp1.CardInstanceId = 24;
            proFightCardExp1.CurrentExp = 30;
            proFightCardExp1.FightExp = 40;
            proFightCardExp1.LevelupCount = (1);
            proFightCardExp1.OrgLevel = 2;
            proFightCardExp1.OrgExp = 5;
            pveCommonFightResultVerifyAck.DropInfo.CardExp.Add(proFightCardExp1);

            //dropitem
            var proDropItemInfo = new ProDropItemInfo();
            // One equipment drop (id 1, count 1) and one game money drop of 200.
            proDropItemInfo.Type = (int)ItemType.ItemType_Equip;
            proDropItemInfo.Id = 1;
            proDropItemInfo.Num = 1;
            pveCommonFightResultVerifyAck.DropInfo.ItemDrop.Add(proDropItemInfo);

            var proDropItemInfo1 = new ProDropItemInfo();
            proDropItemInfo1.Type = (int)ItemType.ItemType_GameMoney;
            proDropItemInfo1.Id = 1;
            proDropItemInfo1.Num = 200;
            pveCommonFightResultVerifyAck.DropInfo.ItemDrop.Add(proDropItemInfo1);
            eventHandler.OnMessage(pveCommonFightResultVerifyAck,_protoProvider.GetIdByType(pveCommonFightResultVerifyAck.GetType()));
        }

        /// <summary>
        /// Sends exp and legacy point notifications, then a PVP result notification whose random
        /// drop is 100 game money.
        /// </summary>
        private void OnPVPDemoFightStartReqSend()
        {
            IClientEventHandler eventHandler = playerContext;
            var playExp = new PlayerExpNtf();
            playExp.Exp = 150;
            playExp.CurrentLevel = 2;
            eventHandler.OnMessage(playExp, _protoProvider.GetIdByType(playExp.GetType()));

            var memoryValue = new PlayerLegacyPointNtf();
            memoryValue.LegacyPoint = 200;
            eventHandler.OnMessage(memoryValue, _protoProvider.GetIdByType(memoryValue.GetType()));

            var verifyNtf = new PVPFightResultNtf();
            verifyNtf.DropInfo = new ProPVPFightDropInfo();
            verifyNtf.DropInfo.GameMoney = 100;
            verifyNtf.DropInfo.LegacyPoint = 200;
            verifyNtf.DropInfo.PlayerExp = 150;
            verifyNtf.DropInfo.RandomDrop.Add(new ProDropItemInfo{Type = (int)ItemType.ItemType_GameMoney, Id = 1, Num = 100});

            eventHandler.OnMessage(verifyNtf,_protoProvider.GetIdByType(verifyNtf.GetType()));
        }
        //卡牌阵容更换
        private void OnCardEmbattleReqSend()
        {
            // Confirms the change with RESULT_OK without reading the request. Any real change to
            // the team has to be made by the caller.
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new CardEmbattleAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        //战斗队伍阵容换人
        private void OnBattleTeamChangeCardReq()
        {
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new BattleTeamChangeAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        //卡牌出售
        private void OnCardSellReq()
        {
            // Sends an empty ack with no fields set, so the result field keeps its protobuf
            // default.
            IClientEventHandler eventHandler = playerContext;
            var ack = new CardSellAck();
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        //碎片合成
        private void OnCardFragmentCombineReq()
        {
            IClientEventHandler eventHandler = playerContext;
            var ack = new CardFragmentCombineAck();
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        //装备设置战斗队伍阵容
        private void OnEquipSetReq()
        {
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new EquipSetAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        //装备取消设置战斗队伍阵容
        private void OnEquipUnSetReq()
        {
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new EquipUnSetAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        //装备强化
        private void OnEquipEnhanceReq(EquipEnhanceReq equipEnhanceReq)
        {
            var eventHandler = playerContext as IClientEventHandler;
            // The lookup must find the instance id from the request, because info is used right
            // away with no null check.
            var info = GameClient.instance.playerContext.GetClientEquipInfoById(equipEnhanceReq.EquipInsId);
            var ack = new EquipEnhanceAck();
            ack.EnhanceGameMoney = 100;
            ack.EquipInstanceId = equipEnhanceReq.EquipInsId;
            ack.EnhanceLevel = info.EnhanceLevel + (UInt32)UnityEngine.Random.Range(1,3);
            ack.Result = (int)ResultCode.RESULT_OK;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        //装备洗练
        private void OnEquipReformReq(EquipReformReq equipReformReq)
        {
            var eventHandler = playerContext as IClientEventHandler;
            var info = GameClient.instance.playerContext.GetClientEquipInfoById(equipReformReq.EquipInsId);
            var ack = new EquipReformAck();
            ack.ReformProperty = new ProEquipReformProperty();
            ack.ReformProperty.Attack = 10;
            ack.ReformProperty.DamageAdd = 0;
            ack.ReformProperty.DamageRecvAdd = -2;
            ack.ReformProperty.HP = 5;
            ack.Result = (int)ResultCode.RESULT_OK;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        //装备洗练效果保存
        private void OnEquipReformSaveResultReq(EquipReformSaveResultReq equipReformSaveResultReq)
        {
            // Sends an empty save ack; the chosen reform values are not echoed back.
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new EquipReformSaveResultAck();
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        //内功设置战斗队伍阵容
        private void OnKongfuSetReq()
        {
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new KongfuSetAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        //内功取消设置战斗队伍阵容
        private void OnKongfuUnSetReq()
        {
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new KongfuUnSetAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        //内功强化洗髓升级
        private void OnKongfuEnhanceReq(KongfuEnhanceReq req)
        {
            // Only reports RESULT_OK; no new level or exp is included.
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new KongfuEnhanceAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        //内功洗髓
        private void OnKongfuReformReq(KongfuReformReq req)
        {
            
        }

        /// <summary>
        /// Builds six made-up ranked opponents, gives each a battle team from enemyChooseInfo,
        /// sorts them by rank and picks up to three of them at random. The picks go into the ack
        /// and are remembered in currentPVPEnemyList for the fight request.
        /// </summary>
        private void OnArenaInfoReq()
        {
            var eventHandler = playerContext as IClientEventHandler;
            // Instance ids for opponent cards start at 1000 and run across all opponents. Four
            // teams of five and two of seven make 34 cards, with ids 1000 to 1033.
            var instanceId = (UInt64)1000;
            var arenaPlayerRankInfos = new List<ProArenaPlayerRankInfo>();
            arenaPlayerRankInfos.Add(new ProArenaPlayerRankInfo {
                PlayerUserId = "1",
                PlayerName = "全是远程快递", 
                PlayerLevel = 55, 
                Rank = 6});

            arenaPlayerRankInfos.Add(new ProArenaPlayerRankInfo {
                PlayerUserId = "2",
                PlayerName = "全是战士宅急送", 
                PlayerLevel = 45, 
                Rank = 3});

            arenaPlayerRankInfos.Add(new ProArenaPlayerRankInfo {
                PlayerUserId = "3",
                PlayerName = "我们都是坦克", 
                PlayerLevel = 66, 
                Rank = 2});

            arenaPlayerRankInfos.Add(new ProArenaPlayerRankInfo {
                PlayerUserId = "4",
                PlayerName = "战 + 骑", 
                PlayerLevel = 76, 
                Rank = 1});

            arenaPlayerRankInfos.Add(new ProArenaPlayerRankInfo {
                PlayerUserId = "5",
                PlayerName = "路人甲请吃饭", 
                PlayerLevel = 55, 
                Rank = 5});

            arenaPlayerRankInfos.Add(new ProArenaPlayerRankInfo {
                PlayerUserId = "6",
                PlayerName = "愚公遗精", 
                PlayerLevel = 42, 
                Rank = 4});

            // Keyed by PlayerUserId. Every rank entry above must have a key here, because the
            // indexer in the loop below throws KeyNotFoundException for a missing one.
            var enemyChooseInfo = new Dictionary<string,List<TestBattleCardInfo>>();
            enemyChooseInfo ["1"] = (new List<TestBattleCardInfo>{
                new TestBattleCardInfo{CardId = 305, EvolutionLevel = 1, Level = 1, Index = 0, Grid = new ProVector2D {X=2,Y=2}}, //法师
                new TestBattleCardInfo{CardId = 302, EvolutionLevel = 1, Level = 1, Index = 1, Grid = new ProVector2D {X=2,Y=1}}, //盾
                new TestBattleCardInfo{CardId = 307, EvolutionLevel = 1, Level = 1, Index = 2, Grid = new ProVector2D {X=2,Y=0}}, //哨兵
                new TestBattleCardInfo{CardId = 315, EvolutionLevel = 1, Level = 1, Index = 3, Grid = new ProVector2D {X=1,Y=1}}, //猫妖
                new TestBattleCardInfo{CardId = 329, EvolutionLevel = 1, Level = 1, Index = 4, Grid = new ProVector2D {X=1,Y=0}}, //死士
            });
            enemyChooseInfo ["2"] = (new List<TestBattleCardInfo>{
                new TestBattleCardInfo{CardId = 407, EvolutionLevel = 1, Level = 1, Index = 0, Grid = new ProVector2D {X=0,Y=0}}, //法师
                new TestBattleCardInfo{CardId = 408, EvolutionLevel = 1, Level = 1, Index = 1, Grid = new ProVector2D {X=0,Y=2}}, //盾
                new TestBattleCardInfo{CardId = 409, EvolutionLevel = 1, Level = 1, Index = 2, Grid = new ProVector2D {X=1,Y=0}}, //哨兵
                new TestBattleCardInfo{CardId = 413, EvolutionLevel = 1, Level = 1, Index = 3, Grid = new ProVector2D {X=0,Y=1}}, //猫妖
                new TestBattleCardInfo{CardId = 422, EvolutionLevel = 1, Level = 1, Index = 4, Grid = new ProVector2D {X=1,Y=1}}, //死士
            });
            enemyChooseInfo ["3"] = (new List<TestBattleCardInfo>{
                new TestBattleCardInfo{CardId = 201, EvolutionLevel = 1, Level = 1, Index = 0, Grid = new ProVector2D {X=0,Y=0}}, //法师
                new TestBattleCardInfo{CardId = 205, EvolutionLevel = 1, Level = 1, Index = 1, Grid = new ProVector2D {X=0,Y=2}}, //盾
                new TestBattleCardInfo{CardId = 206, EvolutionLevel = 1, Level = 1, Index = 2, Grid = new ProVector2D {X=1,Y=0}}, //哨兵
                new TestBattleCardInfo{CardId = 210, EvolutionLevel = 1, Level = 1, Index = 3, Grid = new ProVector2D {X=0,Y=1}}, //猫妖
                new TestBattleCardInfo{CardId = 212, EvolutionLevel = 1, Level = 1, Index = 4, Grid = new ProVector2D {X=1,Y=1}}, //死士
            });
            enemyChooseInfo ["4"] = (new List<TestBattleCardInfo>{
                new TestBattleCardInfo{CardId = 422, EvolutionLevel = 1, Level = 1, Index = 0, Grid = new ProVector2D {X=0,Y=2}}, //法师
                new TestBattleCardInfo{CardId = 407, EvolutionLevel = 1, Level = 1, Index = 1, Grid = new ProVector2D {X=2,Y=2}}, //盾
                new TestBattleCardInfo{CardId = 409, EvolutionLevel = 1, Level = 1, Index = 2, Grid = new ProVector2D {X=0,Y=1}}, //哨兵
                new TestBattleCardInfo{CardId = 403, EvolutionLevel = 1, Level = 1, Index = 3, Grid = new ProVector2D {X=1,Y=1}}, //猫妖
                new TestBattleCardInfo{CardId = 413, EvolutionLevel = 1, Level = 1, Index = 4, Grid = new ProVector2D {X=1,Y=2}}, //死士
            });
            // Teams for users 5 and 6 have seven cards. Their last two share grid (0,0), which
            // another card in the same team also uses.
            enemyChooseInfo ["5"] = (new List<TestBattleCardInfo>{
                new TestBattleCardInfo{CardId = 314, EvolutionLevel = 1, Level = 1, Index = 0, Grid = new ProVector2D {X=0,Y=0}}, //法师
                new TestBattleCardInfo{CardId = 315, EvolutionLevel = 1, Level = 1, Index = 1, Grid = new ProVector2D {X=0,Y=2}}, //盾
                new TestBattleCardInfo{CardId = 307, EvolutionLevel = 1, Level = 1, Index = 2, Grid = new ProVector2D {X=2,Y=0}}, //哨兵
                new TestBattleCardInfo{CardId = 206, EvolutionLevel = 1, Level = 1, Index = 3, Grid = new ProVector2D {X=0,Y=1}}, //猫妖
                new TestBattleCardInfo{CardId = 205, EvolutionLevel = 1, Level = 1, Index = 4, Grid = new ProVector2D {X=1,Y=1}}, //死士
                new TestBattleCardInfo{CardId = 6, EvolutionLevel = 1, Level = 1, Index = 5, Grid = new ProVector2D {X=0,Y=0}},
                new TestBattleCardInfo{CardId = 7, EvolutionLevel = 1, Level = 1, Index = 6, Grid = new ProVector2D {X=0,Y=0}},
            });
            enemyChooseInfo ["6"] = (new List<TestBattleCardInfo>{
                new TestBattleCardInfo{CardId = 7, EvolutionLevel = 1, Level = 1, Index = 0, Grid = new ProVector2D {X=0,Y=0}},//法师
                new TestBattleCardInfo{CardId = 205, EvolutionLevel = 1, Level = 1, Index = 1, Grid = new ProVector2D {X=0,Y=2}}, //盾
                new TestBattleCardInfo{CardId = 3, EvolutionLevel = 1, Level = 1, Index = 2, Grid = new ProVector2D {X=2,Y=0}}, //哨兵
                new TestBattleCardInfo{CardId = 307, EvolutionLevel = 1, Level = 1, Index = 3, Grid = new ProVector2D {X=0,Y=1}}, //猫妖
                new TestBattleCardInfo{CardId = 314, EvolutionLevel = 1, Level = 1, Index = 4, Grid = new ProVector2D {X=1,Y=1}}, //死士
                new TestBattleCardInfo{CardId = 6, EvolutionLevel = 1, Level = 1, Index = 5, Grid = new ProVector2D {X=0,Y=0}},
                new TestBattleCardInfo{CardId = 7, EvolutionLevel = 1, Level = 1, Index = 6, Grid = new ProVector2D {X=0,Y=0}},
            });

            // Turns each opponent's test cards into battle slots that keep the listed index and
            // grid, and adds them to that opponent's BattleTeam.
            foreach (var playerRankInfo in arenaPlayerRankInfos)
			{
				foreach (var detailCardInfo in enemyChooseInfo[playerRankInfo.PlayerUserId])
				{
					var cardInfo = new ProCardInfo();
	                cardInfo.CardId = detailCardInfo.CardId;
	                cardInfo.InstanceId = instanceId++;
	                cardInfo.EvolutionLevel = detailCardInfo.EvolutionLevel;
	                cardInfo.Level = detailCardInfo.Level;

                    var proDetailCardInfo = new ProCardDetailInfo();
                    proDetailCardInfo.Card = cardInfo;
                    // 卡牌阵位的信息
                    var proBattleSlot = new ProBattleSlotInfo();
                    proBattleSlot.Card = proDetailCardInfo;
                    proBattleSlot.Index = detailCardInfo.Index;
                    proBattleSlot.Grid = detailCardInfo.Grid;

                    playerRankInfo.BattleTeam.Add(proBattleSlot);
				}
			}

            // Ascending by Rank. Ranks 6, 3, 2, 1, 5, 4 put the users in the order 4, 3, 2, 6, 5,
            // 1.
            arenaPlayerRankInfos.Sort((ProArenaPlayerRankInfo elem1, ProArenaPlayerRankInfo elem2) => { 
                return elem1.Rank < elem2.Rank ? -1 : (elem1.Rank == elem2.Rank) ? 0 : 1;
            });

            var r = new System.Random();
            var info = new ArenaInfoAck();
            // The challenge count and rank come from the player context that the constructor
            // seeded.
            info.ChallengeNumLeft = (uint)playerContext.arenaRemainChallengeCount;
            info.CurrentRank = playerContext.currentArenaRank;
			#region Random select ArenaPlayerRankInfos

			// Picks up to three opponents in rank order without repeats: each pick is drawn from
			// the part of the list after the previous pick. With six entries, the first draw
			// r.Next(6) might give 2; the next range is 3 to 5 and might give 5; then currentIndex
			// is 6, past lastIndex 5, so only two opponents are sent.
			var playerNearby = new List<ProArenaPlayerRankInfo>();
			var currentIndex = 0;
			var lastIndex = arenaPlayerRankInfos.Count - 1;

			for (var i = 0; i < 3; i++)
			{
				if (lastIndex >= currentIndex)
				{
					var ranNum = r.Next(lastIndex - currentIndex + 1);
					ranNum = ranNum + currentIndex;

					playerNearby.Add(arenaPlayerRankInfos[ranNum]);
					currentIndex = ranNum + 1;
				}
			}

			info.PlayerNearby.AddRange(playerNearby);

            // Every sent opponent is added as an ArenaEnemyInfo. A repeated arena info request
            // adds more entries, and an opponent's entry can appear more than once.
            foreach (var playerInfo in playerNearby)
            {
                currentPVPEnemyList.Add(new ArenaEnemyInfo(playerInfo));
            }

			#endregion
            eventHandler.OnMessage(info, _protoProvider.GetIdByType(info.GetType()));
        }

        /// <summary>
        /// Builds the fight: Team1 comes from the stored opponent whose EnemyId equals the
        /// requested user id, and Team0 comes from the player's current battle team. The rank
        /// fields are left unchanged.
        /// </summary>
        private void OnArenaPVPFightReq(object req)
        {
            var eventHandler = playerContext as IClientEventHandler;
            var arenaPVPFightReq = req as ArenaPVPFightReq;
            var ack = new ArenaPVPFightAck();

            // Each match creates a new FightInfo, so when the list holds the same opponent more
            // than once, the last match is used.
            foreach (var enemyInfo in currentPVPEnemyList)
            {
                if (enemyInfo.EnemyId == arenaPVPFightReq.PlayerUserId)
                {
                    ack.FightInfo = new ProPVPFightInfo();
                    ack.FightInfo.Team1.AddRange(enemyInfo.EnemyBattleTeamInfo);
                }
            }

            // Copies each battle team card into protocol form, with its equipment and kongfu, and
            // gives slot i the grid at the same position in battleTeamGridList.
            for (var i = 0; i < playerContext.battleTeamCardList.Count; i++)
            {
                var card = playerContext.battleTeamCardList[i];
            	var proCardInfo = new ProCardInfo();
				proCardInfo.CardId = card.CardId;
			    proCardInfo.EvolutionLevel = card.EvolutionLevel;
			    proCardInfo.Exp = card.Exp;
			    proCardInfo.InstanceId = card.CardInstanceId;
			    proCardInfo.IsLock = card.IsLock;
			    proCardInfo.Level = card.Level;

				var proEquipInfoList = new List<ProEquipInfo>();
			    for (var j = 0; j < card.equipList.Count; j++)
			    {
						var equip = card.equipList[j];
				    	// Empty equipment slots are added as null instead of being dropped, so the
				    	// positions of the other entries stay the same.
				    	if (equip == null)
				    	{
				    		proEquipInfoList.Add(null);
					    	continue;
				    	}

				        // Reform data is copied only when the equipment has some; otherwise
				        // ReformInfo stays null.
				        ProEquipReformProperty reformInfo = null;
				        if (equip.ReformInfo != null)
				        {
				            reformInfo = new ProEquipReformProperty();
				            reformInfo.Attack = equip.ReformInfo.Attack;
				            reformInfo.DamageAdd = equip.ReformInfo.DamageAdd;
				            reformInfo.DamageRecvAdd = equip.ReformInfo.DamageRecvAdd;
				            reformInfo.HP = equip.ReformInfo.HP;
				        }

				    	var proEquipInfo = new ProEquipInfo();
				    	proEquipInfo.ReformInfo = reformInfo;
						proEquipInfo.EnhanceGameMoney = equip.EnhanceGameMoney;
						proEquipInfo.EnhanceLevel = equip.EnhanceLevel;
						proEquipInfo.EquipId = equip.EquipId;
						proEquipInfo.InstanceId = equip.InstanceId;
						proEquipInfo.ReformCount = equip.ReformCount;

						proEquipInfoList.Add(proEquipInfo);
			    }

				var proKongfuInfoList = new List<ProKongfuInfo>();
			    for (var j = 0; j < card.kongfuList.Count; j++)
			    {
					var kongfu = card.kongfuList[j];
			    	// Empty kongfu slots are also kept as null to hold their positions.
			    	if (kongfu == null)
			    	{
			    		proKongfuInfoList.Add(null);
				    	continue;
			    	}

					var proKongfuInfo = new ProKongfuInfo();
					proKongfuInfo.CurrentExp = kongfu.CurrentExp;
					proKongfuInfo.EnhanceLevel = kongfu.EnhanceLevel;
					proKongfuInfo.InstanceId = kongfu.InstanceId;
					proKongfuInfo.KongfuId = kongfu.KongfuId;
					proKongfuInfo.ReformLevel = kongfu.ReformLevel;
					proKongfuInfo.TotalExp = kongfu.TotalExp;

					proKongfuInfoList.Add(proKongfuInfo);
			    }

            	var cardDetailInfo = new ProCardDetailInfo();
            	cardDetailInfo.Card = proCardInfo;
            	cardDetailInfo.Equip.AddRange(proEquipInfoList);
            	cardDetailInfo.Kongfu.AddRange(proKongfuInfoList);

                var grid = new ProVector2D();
                // A card with no matching grid entry keeps the default ProVector2D.
                if (playerContext.battleTeamGridList.Count > i)
                {
                    grid.X = playerContext.battleTeamGridList[i].X;
                    grid.Y = playerContext.battleTeamGridList[i].Y;
                }

                var proBattleSlotInfo = new ProBattleSlotInfo();
                proBattleSlotInfo.Grid = grid;
                proBattleSlotInfo.Card = cardDetailInfo;
                proBattleSlotInfo.Index = (uint)i;

                ack.FightInfo.Team0.Add(proBattleSlotInfo);
            }


            // Seed from the wall clock: second × 10000 + millisecond. At 42.317 s this gives
            // 420317, and the value always lies between 0 and 590999.
            ack.FightInfo.RandomSeed = DateTime.Now.Second * 10000 + DateTime.Now.Millisecond;

            // Old, highest and new rank all equal the current rank, so the fight never moves the
            // player.
            ack.NewRank = playerContext.currentArenaRank;
            ack.OldHighestRank = playerContext.currentArenaRank;
            ack.OldRank = playerContext.currentArenaRank;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        /// <summary>
        /// Answers only arena-type requests, with 20 random records. Any other fight type gets no
        /// reply.
        /// </summary>
        private void OnPVPRecordListReq(object req)
        {
            var eventHandler = playerContext as IClientEventHandler;
            var pvpRecordListReq = req as PVPRecordListReq;
            if(pvpRecordListReq.PVPFightType == (int)PVPFightType.PVPFightType_Arena)
            {
                var r = new System.Random();
                var ack = new PVPRecordListAck();
                for (var i = 0; i < 20; i++)
                {
                    var ack1 = new ProPVPRecordListBriefInfo();
                    // Record i is dated 2000 × i seconds ago, so the oldest (i = 19) is 38000
                    // seconds back.
                    ack1.FightTime = System.DateTime.Now.AddSeconds(-2000 * i).Ticks;
                    ack1.InstanceId = (UInt64)(i+1);
                    ack1.PlayerLevel0 = (uint)playerContext.bjLevel;
                    // The opponent's level is 1 to 60, because Next(60) gives 0 to 59 before the +
                    // 1.
                    ack1.PlayerLevel1 = (uint)(r.Next(60)+1);
                    ack1.PlayerName0 = playerContext.bjName;
                    ack1.PlayerName1 = "好舒服不要停"+i.ToString();
                    ack1.PVPFightType = pvpRecordListReq.PVPFightType;
                    // With even odds RecordParam is -10 to -1 or 1 to 10. A negative value sets
                    // Result to 1 and a positive one sets it to 0.
                    ack1.RecordParam = (r.Next(2) == 1) ? r.Next(-10,0) : r.Next(1,11);
                    ack1.Result = (ack1.RecordParam < 0) ? 1 : 0;
                    ack1.SelfTeamId = 0;
                    // Needs a card at battle team index 0, because its CardId is read with no null
                    // check. The opponent's leader id is random from 1 to 7.
                    ack1.Team0LeaderCardId = playerContext.GetCardInfoByBattleTeamIndex(0).CardId;
                    ack1.Team1LeaderCardId = r.Next(1,8);
                    ack.RecordList.Add(ack1);
                }
                eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
            }
        }

        /// <summary>
        /// Returns one fixed replay: five cards for team 0 and one card for team 1, with seed 1000
        /// and RESULT_OK.
        /// </summary>
        private void OnPVPRecordReplayReq()
        {

            // The counter runs through both teams, so team 0 gets instance ids 1 to 5 and the
            // single team 1 card gets 6, and no id in the replay repeats.
            var instanceId = (UInt64)1;
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new PVPRecordReplayAck();

            // 玩家虚构的朋友阵容
            var team1Card1 = new TestBattleCardInfo{CardId = 407, EvolutionLevel = 1, Level = 1, Index = 0, Grid = new ProVector2D {X=0,Y=0}}; //法师
			var team1Card2 = new TestBattleCardInfo{CardId = 408, EvolutionLevel = 1, Level = 1, Index = 1, Grid = new ProVector2D {X=0,Y=2}}; //盾
			var team1Card3 = new TestBattleCardInfo{CardId = 409, EvolutionLevel = 1, Level = 1, Index = 2, Grid = new ProVector2D {X=1,Y=0}}; //哨兵
			var team1Card4 = new TestBattleCardInfo{CardId = 413, EvolutionLevel = 1, Level = 1, Index = 3, Grid = new ProVector2D {X=0,Y=1}}; //猫妖
			var team1Card5 = new TestBattleCardInfo{CardId = 422, EvolutionLevel = 1, Level = 1, Index = 4, Grid = new ProVector2D {X=1,Y=1}}; //死士

			var team1Card = new List<TestBattleCardInfo>{ 
				team1Card1, team1Card2, team1Card3, team1Card4, team1Card5,
			};

			var team1 = new List<ProBattleSlotInfo>();
			foreach (var t1Card in team1Card)
			{
				var cardInfo = new ProCardInfo();
                cardInfo.CardId = t1Card.CardId;
                cardInfo.InstanceId = instanceId++;
                cardInfo.EvolutionLevel = t1Card.EvolutionLevel;
                cardInfo.Level = t1Card.Level;

                var proDetailCardInfo = new ProCardDetailInfo();
                proDetailCardInfo.Card = cardInfo;
                // 卡牌阵位的信息
                var proBattleSlot = new ProBattleSlotInfo();
                proBattleSlot.Card = proDetailCardInfo;
                proBattleSlot.Index = t1Card.Index;
                proBattleSlot.Grid = t1Card.Grid;

                team1.Add(proBattleSlot);
			}

			// 竞技场对手阵容
			var team2Card1 = new TestBattleCardInfo{CardId = 7, EvolutionLevel = 1, Level = 1, Index = 0, Grid = new ProVector2D {X=0,Y=0}}; //法师

			var team2Card = new List<TestBattleCardInfo>{ 
				team2Card1,
			};

			var team2 = new List<ProBattleSlotInfo>();
			foreach (var t2Card in team2Card)
			{
				var cardInfo = new ProCardInfo();
                cardInfo.CardId = t2Card.CardId;
                cardInfo.InstanceId = instanceId++;
                cardInfo.EvolutionLevel = t2Card.EvolutionLevel;
                cardInfo.Level = t2Card.Level;

                var proDetailCardInfo = new ProCardDetailInfo();
                proDetailCardInfo.Card = cardInfo;
                // 卡牌阵位的信息
                var proBattleSlot = new ProBattleSlotInfo();
                proBattleSlot.Card = proDetailCardInfo;
                proBattleSlot.Index = t2Card.Index;
                proBattleSlot.Grid = t2Card.Grid;

                team2.Add(proBattleSlot);
			}

			// FightTime is the current time, so the replay always looks as if it was just fought.
			var proPVPFightInfo = new ProPVPFightInfo();
			proPVPFightInfo.FightTime = DateTime.Now.Ticks;
			proPVPFightInfo.InstanceId = 1;
			proPVPFightInfo.RandomSeed = 1000;
			proPVPFightInfo.Result = (int)ResultCode.RESULT_OK;
			proPVPFightInfo.Team0.AddRange(team1);
			proPVPFightInfo.Team1.AddRange(team2);

			ack.Record = proPVPFightInfo;
			eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        /// <summary>
        /// Computes the new level and the legacy points left. A single enhance adds one level at
        /// the current level's cost. A continuous enhance keeps adding levels while the player's
        /// legacy points cover the summed cost and the card's max level is not passed.
        /// </summary>
        private void OnCardEnhanceReq(object req)
        {
            var cardEnhanceReq = req as CardEnhanceReq;
            var info = new CardEnhanceAck();
            IClientEventHandler eventHandler = playerContext;
            if (cardEnhanceReq.IsContinuous)
            {
                //客户端也需要做表的遍历
                var cardinfo = playerContext.GetClientCardInfoById(cardEnhanceReq.CardInstanceId);
                // The loop starts one level above the current one, with that step's cost already
                // counted. Each pass moves up one more level and adds its cost from the level
                // table.
                var hasAddLevel = cardinfo.Level + 1;
                var needLegacy = cardinfo.GetCurrentLevelUpNeedLegacy();
                while (true)
                {
                    hasAddLevel++;
                    // Example: level 5, max 8, first step 100, table exp 50 for level 7 and 80 for
                    // level 8, 200 points. Level 7 brings the total to 150; level 8 brings it to
                    // 230, above 200, so it is undone and the result is level 7 with 50 points
                    // left. With 1000 points, the step past 8 is undone instead, giving level 8
                    // and 770 left.
                    if (hasAddLevel > cardinfo.GetCurrentMaxLevel())
                    {
                        hasAddLevel--;
                        break;
                    }
                    needLegacy += LogicDataHelper.ConfigDataLoader.GetCardLevelInfo(hasAddLevel).Exp;

                    if (needLegacy > playerContext.legacyPoint)
                    {
                        needLegacy -= LogicDataHelper.ConfigDataLoader.GetCardLevelInfo(hasAddLevel).Exp;
                        hasAddLevel--;
                        break;
                    }
                }

                info.CardInstanceId = cardEnhanceReq.CardInstanceId;
                info.Exp = 0;
                // Points left are what the player had minus the total cost kept by the loop; card
                // exp is reset to 0.
                info.LegacyPoint = playerContext.legacyPoint - needLegacy;
                info.Level = (uint)hasAddLevel;
                info.Result = (int)ResultCode.RESULT_OK;
            }
            else
            {
                // Single step: the level goes up by one and the current level-up cost is
                // subtracted. Neither handler checks whether the player has enough points.
                var cardinfo = playerContext.GetClientCardInfoById(cardEnhanceReq.CardInstanceId);
                info.CardInstanceId = cardEnhanceReq.CardInstanceId;
                info.Exp = 0;
                info.LegacyPoint = playerContext.legacyPoint - cardinfo.GetCurrentLevelUpNeedLegacy();
                info.Level = (uint)(cardinfo.Level + 1);
                info.Result = (int)ResultCode.RESULT_OK;
            }            
            eventHandler.OnMessage(info, _protoProvider.GetIdByType(info.GetType()));
        }

        /// <summary>
        /// Raises the card's evolution level by one. The instance id must belong to a card in the
        /// player context, because the lookup result is used with no null check.
        /// </summary>
        private void OnCardEvolutionReq(object req)
        {
            var cardEvolutionReq = req as CardEvolutionReq;
            var info = new CardEvolutionAck();
            IClientEventHandler eventHandler = playerContext;
            var cardinfo = playerContext.GetClientCardInfoById(cardEvolutionReq.CardInstanceId);
            info.CardInstanceId = cardinfo.CardInstanceId;
            info.EvolutionLevel = (uint)(cardinfo.EvolutionLevel + 1);
            info.Result = (int)ResultCode.RESULT_OK;
            eventHandler.OnMessage(info, _protoProvider.GetIdByType(info.GetType()));
        }

        //	商店信息请求
        private void OnShopListReq(ShopListReq msg)
        {
           // Normal shop: 14 items with ids 1 to 14, priced in arena credit with a balance of
           // 99999. Mystery shop: 6 items, priced in card soul, with one free and two gold
           // refreshes and the next free refresh 100 seconds from now. Any other shop type gets no
           // reply.
           var info = new ShopListAck();
           IClientEventHandler eventHandler = playerContext;
           if((int)ShopInfo.ShopType.ShopType_Normal == msg.ShopType)
           {
               info.ShopType = (int)ShopInfo.ShopType.ShopType_Normal;
               info.NeedCurrency = new ProCurrencyInfo();
               info.NeedCurrency.Type = (int)CurrencyType.CurrencyType_ArenaCredit;
               info.NeedCurrency.Value = 99999;
               for(var i = 1; i <= 14; i++ )
               {
                   var item = new ShopListAck.ShopItem();
                   item.ShopItemId = (short)i;
                   info.Item.Add(item);
               }
               eventHandler.OnMessage(info, _protoProvider.GetIdByType(info.GetType()));
           } else if ((int)ShopInfo.ShopType.ShopType_Mystery == msg.ShopType)
           {
               info.ShopType = (int)ShopInfo.ShopType.ShopType_Mystery;
               info.NeedCurrency = new ProCurrencyInfo();
               info.NeedCurrency.Type = (int)CurrencyType.CurrencyType_CardSoul;
               info.NeedCurrency.Value = 99999;
               info.FreeRefreshNum = 1;
               info.GoldRefreshNum = 2;
               info.NextFreeRefreshTime = DateTime.Now.AddSeconds(100).Ticks;
               for(var i = 1; i <= 6; i++)
               {
                   var item = new ShopListAck.ShopItem();
                   item.ShopItemId = (short)i;
                   info.Item.Add(item);
               }
               eventHandler.OnMessage(info, _protoProvider.GetIdByType(info.GetType()));
           }

        }

        /// <summary>
        /// Echoes the requested shop and item and reports one exchange today and in total, one item
        /// gained, and not sold out.
        /// </summary>
        private void OnShopExchangeReq(ShopExchangeReq req)
        {
            IClientEventHandler eventHandler = playerContext;
            var ack = new ShopExchangeAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            ack.ShopType = req.ShopType;
            ack.ShopItemId = req.ShopItemId;
            ack.TodayExchangeNum = 1;
            ack.TotalExchangeNum = 1;
            ack.GetItemNum = 1;
            ack.IsSellout = false;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));

        }

        /// <summary>
        /// Sends a full mystery shop list rather than a separate refresh ack. After the refresh the
        /// free count is 0 and the balance is 10000.
        /// </summary>
        private void OnShopMysteryRefreshReq(ShopMysteryRefreshReq shopMysteryRefreshReq)
        {
            var eventHandler = playerContext as IClientEventHandler;
            var ack = new ShopListAck();
            ack.ShopType = (int)ShopInfo.ShopType.ShopType_Mystery;
            ack.NeedCurrency = new ProCurrencyInfo();
            ack.NeedCurrency.Type = (int)CurrencyType.CurrencyType_CardSoul;
            ack.NeedCurrency.Value = 10000;
            ack.FreeRefreshNum = 0;
            ack.GoldRefreshNum = 2;
            ack.NextFreeRefreshTime = DateTime.Now.AddSeconds(100).Ticks;
            for(var i = 1; i <= 6; i++)
            {
                var item = new ShopListAck.ShopItem();
                item.ShopItemId = (short)i;
                ack.Item.Add(item);
            }
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        /// <summary>
        /// Echoes the instance id and lock flag back, so the requested lock state always takes
        /// effect.
        /// </summary>
        private void OnCardSetLockReq(CardSetLockReq msg)
        {
            IClientEventHandler eventHandler = playerContext;
            var ack = new CardSetLockAck();
            ack.InstanceId = msg.InstanceId;
            ack.IsLock = msg.IsLock;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        private void OnItemUseReq(ItemUseReq msg)
        {
            IClientEventHandler eventHandler = playerContext;
            var ack = new ItemUseAck();
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        /// <summary>
        /// DateTime ticks are 100 ns, so the activity started 550 seconds ago and ends 310 seconds
        /// from now. It has 10 challenges left and covers instances 1 and 2.
        /// </summary>
        private void OnJuXianZhuangActiveInfoReq(JuxianzhuangActiveInfoReq msg)
        {
            IClientEventHandler eventHandler = playerContext;
            var ack = new JuxianzhuangActiveInfoAck();
            var proInfo = new ProJuxianzhuangActiveInfo();
            proInfo.ActiveStartTime = DateTime.Now.Ticks - 5500000000L;
            proInfo.ActiveEndTime = DateTime.Now.Ticks + 3100000000L;
            proInfo.ChallengeNumLeft = 10;
            proInfo.ChallengeNumSupply = 0;
            proInfo.InstanceIdList.AddRange(new int[] {1,2});
            ack.DefaultActive = proInfo;
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        /// <summary>
        /// Sacrifice, equipment decompose, kongfu decompose and reborn all reply the same way:
        /// RESULT_OK with two separate game money entries of 100 each.
        /// </summary>
        private void OnCardSacrificeReq(CardSacrificeReq cardSacrificeReq)
        {
            IClientEventHandler eventHandler = playerContext;
            var ack = new CardSacrificeAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            ack.ItemGet.Add(new ProDropItemInfo{Type = (int)ItemType.ItemType_GameMoney, Id = 1, Num = 100 });
            ack.ItemGet.Add(new ProDropItemInfo{Type = (int)ItemType.ItemType_GameMoney, Id = 1, Num = 100 });
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        private void OnEquipDecomposeReq(EquipDecomposeReq equipDecomposeReq)
        {
            IClientEventHandler eventHandler = playerContext;
            var ack = new EquipDecomposeAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            ack.ItemGet.Add(new ProDropItemInfo{Type = (int)ItemType.ItemType_GameMoney, Id = 1, Num = 100 });
            ack.ItemGet.Add(new ProDropItemInfo{Type = (int)ItemType.ItemType_GameMoney, Id = 1, Num = 100 });
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        private void OnKongfuDecomposeReq(KongfuDecomposeReq kongfuDecomposeReq)
        {
            IClientEventHandler eventHandler = playerContext;
            var ack = new KongfuDecomposeAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            ack.ItemGet.Add(new ProDropItemInfo{Type = (int)ItemType.ItemType_GameMoney, Id = 1, Num = 100 });
            ack.ItemGet.Add(new ProDropItemInfo{Type = (int)ItemType.ItemType_GameMoney, Id = 1, Num = 100 });
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }

        private void OnCardRebornReq(CardRebornReq cardRebornReq)
        {
            IClientEventHandler eventHandler = playerContext;
            var ack = new CardRebornAck();
            ack.Result = (int)ResultCode.RESULT_OK;
            ack.ItemGet.Add(new ProDropItemInfo{Type = (int)ItemType.ItemType_GameMoney, Id = 1, Num = 100 });
            ack.ItemGet.Add(new ProDropItemInfo{Type = (int)ItemType.ItemType_GameMoney, Id = 1, Num = 100 });
            eventHandler.OnMessage(ack, _protoProvider.GetIdByType(ack.GetType()));
        }
        /// <summary>
        /// Runs every action queued since the last Tick. The queue is copied and cleared first, so
        /// actions that queue new work during the run, like the session-login countdown, are
        /// deferred to the next Tick. Adding to _waitForCall while iterating it directly would also
        /// throw.
        /// </summary>
        public void Tick()
        {
            var allCopyOfWaitForCall = new List<Action>();
            allCopyOfWaitForCall.AddRange(_waitForCall);
            _waitForCall.Clear();
            foreach(var action in allCopyOfWaitForCall)
            {
                action();
            }
        }

        /// <summary>
        /// Gives the protocol id for each message type; every reply is sent with the id it returns.
        /// </summary>
        private LibClientProtoProvider _protoProvider = new LibClientProtoProvider();
        /// <summary>
        /// Actions waiting for the next Tick, kept in the order they were added. Every queued reply
        /// goes through this list.
        /// </summary>
        private List<Action> _waitForCall = new List<Action>();
        /// <summary>
        /// Shared source for the random star ratings and the random daily completion counts on PVE
        /// levels.
        /// </summary>
        System.Random random = new System.Random();

        /// <summary>
        /// Value type holding one test card's id, levels, slot index and grid. The arena and replay
        /// handlers turn these into ProBattleSlotInfo entries.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=1)]
        private struct TestBattleCardInfo
        {
        	public Int32 CardId { get; set; }

			public UInt32 EvolutionLevel { get; set; }

			public UInt32 Level { get; set; }

			public UInt32 Index { get; set; }

			public ProVector2D Grid { get; set; }
        }
    }
}
