/*
 * Keeps the player's currency balances, strength and energy figures and battle team in step with
 * the server, and builds the requests that change them. Outgoing requests are sent through
 * _serverConnection, and their replies come back in the matching ack handlers. The ack handlers
 * recompute fightPower, refresh LastBattleTeamInfoUpdateTime and raise the matching Event*
 * delegate for listeners. The team itself is rebuilt from scratch by OnCardBattleTeamInfoAck,
 * which resolves card, equip and kongfu instance ids against clientCardInfoDict, clientEquipDict
 * and clientKongfuDict. Unset requests are saved in a pending field so that a successful ack can
 * clear the right slot locally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Core
{

	public partial class PlayerContext : Quaterex.ProjectM.LibClient.IClientEventHandler
	{
		#region Event Handler

		/// <summary>
		/// Writes each listed currency into currencyDict, overwriting the old value. Types not
		/// listed in the message keep their previous value. If a type appears twice, the later
		/// entry wins.
		/// </summary>
		private void OnPlayerCurrencyInfoNtf(PlayerCurrencyInfoNtf msg){
		    foreach(ProCurrencyInfo info in msg.Currency){
		       SetCurrencyValue(info.Type, info.Value);
			}

		}

		/// <summary>
		/// Changes no local state; it only passes the server's reply on to subscribers, if any are
		/// attached.
		/// </summary>
		private void OnStrengthEnergySupplementAck(StrengthEnergySupplementAck ack)
		{
			if(null != EventOnStrengthEnergySupplementAck)
			{
				EventOnStrengthEnergySupplementAck(ack);
			}
		}

		/// <summary>
		/// Requests buying strength and/or energy supplements.
		/// </summary>
		/// <param name="strength">If set to <c>true</c> strength.</param>
		/// <param name="energy">If set to <c>true</c> energy.</param>
		public void OnStrengthEnergySupplementReq(bool strength, bool energy )
		{
			// The outcome arrives later through OnStrengthEnergySupplementAck. A failed send is
			// only logged, so no ack will follow and nothing is retried.
			StrengthEnergySupplementReq req = new StrengthEnergySupplementReq();
			req.BuyEnergy = energy;
			req.BuyStrength = strength;

			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage OnStrengthEnergySupplementReq fail");
			}
		}
		#endregion

		#region Currency

		/// <summary>
		/// Returns 0 for a currency type that has never been set, so callers cannot tell an absent
		/// entry from a zero balance.
		/// </summary>
		public int GetCurrencyValue(int type)
		{
			int value = 0;
			if(currencyDict.TryGetValue(type, out value))
			{
				return value;
			}
			return 0;
		}

		/// <summary>
		/// Overwrites or adds the entry for the type; it does no validation or clamping.
		/// </summary>
		public void SetCurrencyValue(int type, int value)
		{
			currencyDict[type] = value;
		}
		#endregion

		#region Property

		public string bjName
		{
			get;
			protected set;
		}
		
		public int bjLevel
		{
			get;
			protected set;
		}
		
		public int bjExp
		{
			get;
			protected set;
		}
		
		public int bjLevelUpExp
		{
			get
			{
				// Reads the level-up threshold from config for the current bjLevel each time it is
				// accessed, so it follows level changes without being cached.
				return (int) LogicDataHelper.ConfigDataLoader.GetPlayerLevelInfo((ushort)bjLevel).LevelUpExp;
			}
		}
		
		public int strength
		{
			get;
			protected set;
		}
		
		public int strengthMax
		{
			get
			{
				// Read from config on every access; GetStrengthFullTime and
				// GetStrengthIncTimeDateTime compare strength against this value.
				return LogicDataHelper.ConfigDataLoader.GetConfigableConst( ConfigableConstId.ConfigableConstId_PlayerStrengthMax).Value;
			}
		}

		/// <summary>
		/// 体力补药使用次数
		/// </summary>
		public int strengthSupplementCount
		{
			get;
			protected set;
		}

		/// <summary>
		/// 当前精力
		/// </summary>
		public int energy
		{
			get;
			protected set;
		}


		/// <summary>
		/// 精力上限
		/// </summary>
		public int energyMax
		{
			get
			{
				return LogicDataHelper.ConfigDataLoader.GetConfigableConst( ConfigableConstId.ConfigableConstId_PlayerEnergyMax).Value;
			}
		}

		/// <summary>
		/// 精力补药使用次数
		/// </summary>
		public int energySupplementCount
		{
			get;
			protected set;
		}
		
		public int fightPower
		{
			get;
			protected set;
		}
		
		/// <summary>
		/// 银币
		/// </summary>
		public int gameMoney
		{
			get;
			protected set;
		}

		/// <summary>
		/// 元宝
		/// </summary>
		public int goldMoney
		{
			get;
			protected set;
		}
		
		/// <summary>
		/// 传承点
		/// </summary>
		public int legacyPoint
		{
			get;
			protected set;
		}
		
		/// <summary>
		/// VIP等级
		/// </summary>
		public int VIPLevel
		{
			get;
			protected set;
		}

		/// <summary>
		/// 体力增加时间
		/// </summary>
		public DateTime strengthIncTime
		{
			// GetStrengthIncTimeDateTime compares this moment against CurrentServerTime to get the
			// wait until the next strength point.
			get;
			set;
		}

		/// <summary>
		/// 体力增加时间间隔，单位：秒
		/// </summary>
		public int strengthCD
		{
			get
			{
				// GetStrengthFullTime multiplies this interval by the number of points still
				// missing after the next tick.
				return LogicDataHelper.ConfigDataLoader.GetConfigableConst( ConfigableConstId.ConfigableConstId_StrengthRecoverthPeriod).Value;
			}
		}

		/// <summary>
		/// 精力增加时间
		/// </summary>
		public DateTime energyIncTime
		{
			// GetEnergyIncTimeDateTime compares this moment against CurrentServerTime to get the
			// wait until the next energy point.
			get;
			protected set;
		}

		/// <summary>
		/// 精力增加时间间隔，单位：秒
		/// </summary>
		public int energyCD
		{
			get
			{
				return LogicDataHelper.ConfigDataLoader.GetConfigableConst( ConfigableConstId.ConfigableConstId_EnergyRecoverthPeriod).Value;
			}
		}

		/// <summary>
		/// pvp积分
		/// </summary>
		public int pvpCredit
		{
			get
			{ 
				// Same 0-default lookup that GetCurrencyValue performs, here for the arena credit
				// type.
				return currencyDict.ContainsKey((int)CurrencyType.CurrencyType_ArenaCredit) ? currencyDict[(int)CurrencyType.CurrencyType_ArenaCredit]:0;
		    }
		}
		
		/// <summary>
		/// 将魂
		/// </summary>
		public int CardSoul
		{
			get
			{
			    return currencyDict.ContainsKey((int)CurrencyType.CurrencyType_CardSoul) ? currencyDict[(int)CurrencyType.CurrencyType_CardSoul]:0;
		    }
		}

		/// <summary>
		/// 门派贡献
		/// </summary>
		public int guildContribute
		{
			get
			{
			    return currencyDict.ContainsKey((int)CurrencyType.CurrencyType_GuildContribute) ? currencyDict[(int)CurrencyType.CurrencyType_GuildContribute]:0;
			}
		}
		#endregion

		#region Update Card List From Server

		/// <summary>
		/// Rebuilds battleTeamCardList and battleTeamGridList from the server message. Cards that
		/// were in the old list are first released with ClearForLeaveBattleTeam, so a card that
		/// moved out of the team does not keep its slot data.
		/// </summary>
		protected void OnCardBattleTeamInfoAck(CardBattleTeamInfoAck msg)
		{
			Debug.Log(string.Format("PlayerContext OnCardBattleTeamInfoAck"));
			foreach (ClientCardInfo clientCardInfo in battleTeamCardList)
			{
				clientCardInfo.ClearForLeaveBattleTeam();
			}
			battleTeamCardList.Clear();
			battleTeamGridList.Clear();

			foreach( ProBattleSlotInfo battleInfo in msg.Cards)
			{
				ClientCardInfo clientCardInfo = null;
				ClientCardInfo clientAccompanyCardInfo = null;

				
				// A slot whose card is not in clientCardInfoDict is logged and skipped. In that
				// case the team ends up shorter than msg.Cards.
				ulong CardInstanceId = battleInfo.Card.Card.InstanceId;
				clientCardInfoDict.TryGetValue(CardInstanceId, out clientCardInfo);
				if(null == clientCardInfo)
				{
					Debug.LogError(string.Format("OnCardBattleTeamInfoAck can not find card in clientCardInfoDict CardInstanceId={0}", CardInstanceId));
					continue;
				}
				clientCardInfo.BattleTeamSlotIndex = (int)battleInfo.Index;
				
				// These two lists are filled for the accompany card, emptied, and then filled
				// again for the main card, so each card is given only its own items.
				List<ClientEquipInfo> equipList = new List<ClientEquipInfo>();
				List<ClientKongfuInfo> kongfuList = new List<ClientKongfuInfo>();
				if( null !=  battleInfo.Card.AccompanyCard){
						ulong AccompanyCardInstanceId = battleInfo.Card.AccompanyCard.InstanceId;
						clientAccompanyCardInfo = clientCardInfoDict[AccompanyCardInstanceId];

						foreach( ProEquipInfo equip in battleInfo.Card.AccompanyEquip)
						{
							ClientEquipInfo clientEquipInfo = null;
							// Equip and kongfu ids missing from their dictionaries still add a
							// null entry, which keeps each list entry aligned with the server's
							// slot order.
							clientEquipDict.TryGetValue(equip.InstanceId,out clientEquipInfo);
							equipList.Add(clientEquipInfo);
						}
						clientAccompanyCardInfo.InitEquip(equipList);
						equipList.Clear();
						
						foreach( ProKongfuInfo kongfu in battleInfo.Card.AccompanyKongfu)
						{
							ClientKongfuInfo clientKongfuInfo = null;
							clientKongfuDict.TryGetValue(kongfu.InstanceId,out clientKongfuInfo);
							kongfuList.Add(clientKongfuInfo);
						}
					
						clientAccompanyCardInfo.InitKongfu(kongfuList);
						kongfuList.Clear();
			
				    }
				
				foreach( ProEquipInfo equip in battleInfo.Card.Equip)
				{
					ClientEquipInfo clientEquipInfo = null;
					clientEquipDict.TryGetValue(equip.InstanceId,out clientEquipInfo);
					equipList.Add(clientEquipInfo);
				}
				clientCardInfo.InitEquip(equipList);
			
				foreach( ProKongfuInfo kongfu in battleInfo.Card.Kongfu)
				{
					ClientKongfuInfo clientKongfuInfo = null;
					clientKongfuDict.TryGetValue(kongfu.InstanceId,out clientKongfuInfo);
					kongfuList.Add(clientKongfuInfo);
				}
				clientCardInfo.InitKongfu(kongfuList);
				// The accompany card is null when the slot has none, which clears any earlier link
				// on this card.
				clientCardInfo.InitAccompanyCard(clientAccompanyCardInfo);

				battleTeamCardList.Add(clientCardInfo);
				// Only fighting slots contribute a grid entry. Grid entries therefore follow the
				// message order of fighting cards, not their slot numbers. For example, fighting
				// slots 2 and 0, in that order, give grid[0] for slot 2.
				if( clientCardInfo.BattleTeamSlotIndex < ConstDefine.BattleTeamFightingCount )
				{
					battleTeamGridList.Add(new Vector2D(){ X =  battleInfo.Grid.X, Y = battleInfo.Grid.Y });
				}
			}
			
			// Link info, the update time and fight power are refreshed only after every slot has
			// been processed, because each of them reads the complete list.
			UpdateBattleTeamCardLinkInfo();
			LastBattleTeamInfoUpdateTime = System.DateTime.Now;
			RecalcFightPower();
			if(null != EventOnCardBattleTeamInfoAck)
			{
				EventOnCardBattleTeamInfoAck();
			}

		}

		/// <summary>
		/// This handler leaves battleTeamCardList untouched. Within this file, the list is only
		/// rebuilt by OnCardBattleTeamInfoAck.
		/// </summary>
		protected void OnBattleTeamChangeCardAck(BattleTeamChangeAck msg)
		{
			Debug.Log("OnBattleTeamChangeCardAck");
			LastBattleTeamInfoUpdateTime = System.DateTime.Now;
			RecalcFightPower();
			if(null != EventOnBattleTeamChangeCardAck)
			{
				EventOnBattleTeamChangeCardAck(msg.Result);
			}
		}

		protected void OnBattleTeamChangeAccompanyCardAck(BattleTeamChangeAccompanyCardAck msg)
		{
			Debug.Log("BattleTeamChangeAccompanyCardAck");
			LastBattleTeamInfoUpdateTime = System.DateTime.Now;
			RecalcFightPower();
			if(null != EventOnBattleTeamChangeAccompanyCardAck)
			{
				EventOnBattleTeamChangeAccompanyCardAck(msg.Result);
			}

		}

		/// <summary>
		/// A formation change only moves cards between grid cells, so unlike the other change acks
		/// it does not recompute fightPower.
		/// </summary>
		protected void OnBattleTeamChangeFormationAck(CardEmbattleAck msg)
		{
			Debug.Log("OnBattleTeamChangeFormationAck");
			LastBattleTeamInfoUpdateTime = System.DateTime.Now;
			if(null != EventOnBattleTeamChangeFormationAck)
			{
				EventOnBattleTeamChangeFormationAck(msg.Result);
			}
		}
		#endregion

		#region Update Kongfu
		/// <summary>
		/// Changes no local card data; it only recomputes power and forwards the message.
		/// </summary>
		protected void OnKongfuSetAck(KongfuSetAck msg)
		{
			RecalcFightPower();
			if(null !=  EventOnKongfuSetAck)
			{
				EventOnKongfuSetAck(msg);
			}
		}
		
		/// <summary>
		/// The ack carries no slot indexes, so they come from the request saved in kongfuUnSet. A
		/// Result of 0 is taken as success. The pending request is discarded whatever the result.
		/// </summary>
		protected void OnKongfuUnSetAck(KongfuUnSetAck msg)
		{
			if(null != kongfuUnSet && msg.Result == 0)
			{
				ClientCardInfo card = GetCardInfoByBattleTeamIndex((int)kongfuUnSet.BattleTeamSlotIndex);
				if(null != card)
				{
					// The kongfu object is released first (IsEquip off, OwnerCard detached), and
					// only then are both of the card's slot lists emptied at that index.
					card.kongfuList[(int)kongfuUnSet.KongfuSlotIndex].IsEquip = false;
					card.kongfuList[(int)kongfuUnSet.KongfuSlotIndex].OwnerCard = null;
					card.kongfuList[(int)kongfuUnSet.KongfuSlotIndex] = null;
					card.CardKongfuList[(int)kongfuUnSet.KongfuSlotIndex] = null;
					card.SetKongfuDirtyFlag();
				}
			}
			// Cleared before the event is raised, so a listener that sends a new unset request
			// from inside the event is not cancelled by this line.
			kongfuUnSet = null;
			RecalcFightPower();
			if(null !=  EventOnKongfuUnSetAck)
			{
				EventOnKongfuUnSetAck(msg);
			}
		}

		/// <summary>
		/// The result comes back through OnKongfuSetAck.
		/// </summary>
		public void OnBattleTeamChangeKongfu(int slotIndex, int kongfuIndex, ulong gongfuInstanceId)
		{
			KongfuSetReq req = new KongfuSetReq();

			req.KongfuInsId = gongfuInstanceId;
			req.KongfuSlotIndex = (uint)kongfuIndex;
			req.BattleTeamSlotIndex = (uint)slotIndex;

			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage OnBattleTeamChangeKongfu fail");
			}
		}

		public void OnBattleTeamKongfuUnSet(int slotIndex, int kongfuIndex)
		{
			KongfuUnSetReq req = new KongfuUnSetReq();
			req.KongfuSlotIndex = (uint)kongfuIndex;
			req.BattleTeamSlotIndex = (uint)slotIndex;
			// Saved before sending so that OnKongfuUnSetAck can find the card and slot. Only one
			// request of this kind can be pending; a second call before the ack replaces the
			// first.
			kongfuUnSet = req ;
			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage OnBattleTeamKongfuUnSet fail");
			}
		}
		#endregion

		#region Update Equip
		/// <summary>
		/// Changes no local card data; it only recomputes power and forwards the message.
		/// </summary>
		protected void OnEquipSetAck(EquipSetAck msg)
		{
			RecalcFightPower();
			if(null !=  EventOnEquipSetAck)
			{
				EventOnEquipSetAck(msg);
			}
		}
		
		/// <summary>
		/// Same flow as OnKongfuUnSetAck, but for equipment, using the slot indexes saved in
		/// equipUnSet.
		/// </summary>
		protected void OnEquipUnSetAck(EquipUnSetAck msg)
		{
			if(null != equipUnSet && msg.Result == 0)
			{
				ClientCardInfo card = GetCardInfoByBattleTeamIndex((int)equipUnSet.BattleTeamSlotIndex);
				if(null != card)
				{
					card.equipList[(int)equipUnSet.EquipSlotIndex].IsEquip = false;
					card.equipList[(int)equipUnSet.EquipSlotIndex].OwnerCard = null;
					card.equipList[(int)equipUnSet.EquipSlotIndex] = null;
					card.CardEquipList[(int)equipUnSet.EquipSlotIndex] = null;
					card.SetEquipDirtyFlag();
				}		
			}
			equipUnSet = null;
			RecalcFightPower();
			if(null !=  EventOnEquipUnSetAck)
			{
				EventOnEquipUnSetAck(msg);
			}
		}

		protected void OnAccompanyKongfuSetAck(AccompanyKongfuSetAck msg)
		{
			RecalcFightPower();
			if(null !=  EventOnAccompanyKongfuSetAck)
			{
				EventOnAccompanyKongfuSetAck(msg);
			}
		}
		
		/// <summary>
		/// Same flow as OnKongfuUnSetAck, but applied to the accompany card of the team card at the
		/// saved slot. Nothing is cleared if that slot has no accompany card.
		/// </summary>
		protected void OnAccompanyKongfuUnSetAck(AccompanyKongfuUnSetAck msg)
		{
			if(null != accompanyKongfuUnSet && msg.Result == 0)
			{
				ClientCardInfo FourmationCardInfo = GetCardInfoByBattleTeamIndex((int)accompanyKongfuUnSet.BattleTeamSlotIndex);
				if(null != FourmationCardInfo && FourmationCardInfo.AccompanyCard != null)
				{
					FourmationCardInfo.AccompanyCard.kongfuList[(int)accompanyKongfuUnSet.KongfuSlotIndex].IsEquip = false;
					FourmationCardInfo.AccompanyCard.kongfuList[(int)accompanyKongfuUnSet.KongfuSlotIndex].OwnerCard = null;
					FourmationCardInfo.AccompanyCard.kongfuList[(int)accompanyKongfuUnSet.KongfuSlotIndex]  = null;
					FourmationCardInfo.AccompanyCard.CardKongfuList[(int)accompanyKongfuUnSet.KongfuSlotIndex] = null;
					FourmationCardInfo.AccompanyCard.SetKongfuDirtyFlag();
					// The main card is marked dirty too, because its data also depends on its
					// accompany card's kongfu.
					FourmationCardInfo.SetKongfuDirtyFlag();
				}
			}
			accompanyKongfuUnSet = null;
			RecalcFightPower();
			if(null !=  EventOnAccompanyKongfuUnSetAck)
			{
				EventOnAccompanyKongfuUnSetAck(msg);
			}
		}

		protected void OnAccompanyEquipSetAck(AccompanyEquipSetAck msg)
		{
			RecalcFightPower();
			if(null !=  EventOnAccompanyEquipSetAck)
			{
				EventOnAccompanyEquipSetAck(msg);
			}
		}
		
		
		
		/// <summary>
		/// Same flow as OnAccompanyKongfuUnSetAck, but for equipment, using accompanyEquipUnSet.
		/// </summary>
		protected void OnAccompanyEquipUnSetAck(AccompanyEquipUnSetAck msg)
		{
			if(null != accompanyEquipUnSet && msg.Result == 0)
			{
				ClientCardInfo FourmationCardInfo = GetCardInfoByBattleTeamIndex((int)accompanyEquipUnSet.BattleTeamSlotIndex);
				if(null != FourmationCardInfo && FourmationCardInfo.AccompanyCard != null)
				{
					FourmationCardInfo.AccompanyCard.equipList[(int)accompanyEquipUnSet.EquipSlotIndex].IsEquip = false;
					FourmationCardInfo.AccompanyCard.equipList[(int)accompanyEquipUnSet.EquipSlotIndex].OwnerCard = null;
					FourmationCardInfo.AccompanyCard.equipList[(int)accompanyEquipUnSet.EquipSlotIndex]  = null;
					FourmationCardInfo.AccompanyCard.CardEquipList[(int)accompanyEquipUnSet.EquipSlotIndex] = null;
					FourmationCardInfo.AccompanyCard.SetEquipDirtyFlag();
					// The main card is marked dirty too, because its data also depends on its
					// accompany card's equipment.
					FourmationCardInfo.SetEquipDirtyFlag();
				}		
			}
			
			accompanyEquipUnSet = null;
			RecalcFightPower();
			if(null !=  EventOnAccompanyEquipUnSetAck)
			{
				EventOnAccompanyEquipUnSetAck(msg);
			}
		}

		private void OnAutoEquipAck(AutoEquipAck ack)
		{
			RecalcFightPower();
			if(null !=  EventOnAutoEquipAck)
			{
				EventOnAutoEquipAck(ack);
			}
		}

		private void OnAccompanyAutoEquipAck(AccompanyAutoEquipAck ack)
		{
			RecalcFightPower();
			if(null !=  EventOnAccompanyAutoEquipAck)
			{
				EventOnAccompanyAutoEquipAck(ack);
			}
		}
		#endregion

		#region Client Request Server To Change Card and Accopany Card
		/// <summary>
		/// Asks the server to swap the card at team index index: srcCardInstanceId leaves and
		/// destCardInstanceId enters. CheckBattleTeamCardChange can be used beforehand to test the
		/// name rule on the client.
		/// </summary>
		public void OnBattleTeamChangeCard(uint index, ulong srcCardInstanceId, ulong destCardInstanceId)
		{
			Debug.Log("OnBattleTeamChangeCard");

			BattleTeamChangeCardReq req = new BattleTeamChangeCardReq();
			req.Index = index;
			req.LeaveCardInstanceId = srcCardInstanceId;
			req.EnterCardInstanceId = destCardInstanceId;

			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage BattleTeamChangeCardReq fail");
			}
		}

		/// <summary>
		/// The three lists are sent as parallel arrays, so the caller must keep their entries in
		/// the same order. Nothing is sent when the card or grid list is null.
		/// </summary>
		public void OnBattleTeamChangeFormation(List<ulong> battleTeamCardList, List<uint> battleTeamIndexList, List<Vector2D> battleGridList)
		{
			Debug.Log("OnBattleTeamChangeFormation");
			CardEmbattleReq req = new CardEmbattleReq();

			if((null == battleTeamCardList) || (null == battleGridList))
			{
				Debug.LogError("PlayerContext SendMessage input fail");
				return;
			}
			
			req.CardInstanceId.AddRange(battleTeamCardList);
			req.BattleTeamIndex.AddRange(battleTeamIndexList);
			foreach( Vector2D grid in battleGridList)
			{
				// Converts the client Vector2D values into the protocol type one by one.
				req.CardGrid.Add( new ProVector2D(){ X = grid.X, Y = grid.Y});
			}

			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage OnBattleTeamChangeFormation fail");
			}
		}
		
		public void OnBattleTeamChangeEquip(int slotIndex, int equipIndex, ulong equipInstanceId)
		{
			EquipSetReq req = new EquipSetReq();

			req.EquipInsId = equipInstanceId;
			req.EquipSlotIndex = (uint)equipIndex;
			req.BattleTeamSlotIndex  = (uint)slotIndex;

			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage OnBattleTeamChangeEquip fail");
			}
		}

		/// <summary>
		/// Asks the server to fill the card at this team slot automatically; the reply arrives
		/// through OnAutoEquipAck.
		/// </summary>
		public void OnAutoEquipReq(uint slotIndex)
		{
			AutoEquipReq req = new AutoEquipReq();

			req.BattleTeamSlotIndex = slotIndex;

			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage OnBattleTeamChangeEquip fail");
			}
		}

		public void OnBattleTeamEquipUnSet(int battleTeamSlotIndex, int equipIndex)
		{
			EquipUnSetReq req = new EquipUnSetReq();
			req.EquipSlotIndex = (uint)equipIndex;
			req.BattleTeamSlotIndex = (uint)battleTeamSlotIndex;
			// Saved before sending so that OnEquipUnSetAck can find the card and slot; a later
			// call before the ack replaces it.
			equipUnSet = req;
			
			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage OnBattleTeamEquipUnSet fail");
			}
		}

		/// <summary>
		/// Same as OnBattleTeamChangeCard, but for the accompany card at team index index.
		/// </summary>
		public void OnBattleTeamChangeAccompanyCard(uint index, ulong srcCardInstanceId, ulong destCardInstanceId)
		{
			Debug.Log("OnBattleTeamChangeAccompanyCard");

			BattleTeamChangeAccompanyCardReq req = new BattleTeamChangeAccompanyCardReq();
			req.Index = index;
			req.LeaveCardInstanceId = srcCardInstanceId;
			req.EnterCardInstanceId = destCardInstanceId;

			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage BattleTeamChangeAccompanyCardReq fail");
			}
		}

		public void OnBattleTeamChangeAccompanyKongfu(int slotIndex, int kongfuIndex, ulong gongfuInstanceId)
		{
			Debug.Log("OnBattleTeamChangeAccompanyKongfu");

			AccompanyKongfuSetReq req = new AccompanyKongfuSetReq();
			
			req.KongfuInsId = gongfuInstanceId;
			req.KongfuSlotIndex = (uint)kongfuIndex;
			req.BattleTeamSlotIndex = (uint)slotIndex;
			
			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage AccompanyKongfuSetReq fail");
			}
		}
		
		public void OnBattleTeamChangeAccompanyEquip(int slotIndex, int equipIndex, ulong equipInstanceId)
		{
			Debug.Log("OnBattleTeamChangeAccompanyEquip");

			AccompanyEquipSetReq req = new AccompanyEquipSetReq();
			
			req.EquipInsId = equipInstanceId;
			req.EquipSlotIndex = (uint)equipIndex;
			req.BattleTeamSlotIndex  = (uint)slotIndex;
			
			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage AccompanyEquipSetReq fail");
			}
		}

		public void OnAccompanyAutoEquipReq(uint slotIndex)
		{
			Debug.Log("OnAccompanyAutoEquipReq");
			AccompanyAutoEquipReq req = new AccompanyAutoEquipReq();

			req.BattleTeamSlotIndex = slotIndex;

			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage AccompanyAutoEquipReq fail");
			}
		}

		public void OnBattleTeamAccompanyKongfuUnSet(int slotIndex, int kongfuIndex)
		{
			Debug.Log("OnBattleTeamAccompanyKongfuUnSet");
			AccompanyKongfuUnSetReq req = new AccompanyKongfuUnSetReq();
			req.KongfuSlotIndex = (uint)kongfuIndex;
			req.BattleTeamSlotIndex = (uint)slotIndex;
			// Saved for OnAccompanyKongfuUnSetAck; a later call before the ack replaces it.
			accompanyKongfuUnSet = req;
			
			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage AccompanyKongfuUnSetReq fail");
			}
		}

		public void OnBattleTeamAccompanyEquipUnSet(int battleTeamSlotIndex, int equipIndex)
		{
			Debug.Log("OnBattleTeamAccompanyEquipUnSet");
			AccompanyEquipUnSetReq req = new AccompanyEquipUnSetReq();
			req.EquipSlotIndex = (uint)equipIndex;
			req.BattleTeamSlotIndex = (uint)battleTeamSlotIndex;
			// Saved for OnAccompanyEquipUnSetAck; a later call before the ack replaces it.
			accompanyEquipUnSet = req;
			
			if(!_serverConnection.SendMessage(req))
			{
				Debug.LogError("PlayerContext SendMessage AccompanyEquipUnSetReq fail");
			}
		}
		#endregion

		#region Help Function
		/// <summary>
		/// slot is a position in battleTeamCardList, not a BattleTeamSlotIndex. Positions past the
		/// end of the list return null.
		/// </summary>
		public ConfCardPictureInfo GetCardPictureInfo(int slot)
		{
			if( slot >= battleTeamCardList.Count)
			{
				return null;
			}
			return battleTeamCardList[slot].confCardPictureInfo;

		}

		/// <summary>
		/// Adds up Power over every card in battleTeamCardList, including cards in non-fighting
		/// slots, replacing the previous total.
		/// </summary>
		public void RecalcFightPower()
		{
			fightPower = 0;
			foreach(ClientCardInfo card in battleTeamCardList){
				fightPower += card.Power;
			}
		}

		/// <summary>
        /// Determines whether [battle team slot unlocked] [the specified index].
        /// </summary>
        /// <returns><c>true</c> if [battle team slot unlocked] [the specified index]; otherwise, <c>false</c>.</returns>
        /// <param name="index">Index.</param>
		public bool IsBattleTeamSlotUnlocked(int index)
		{
			// Compares the config's unlock level for this slot with the current bjLevel.
			return LogicDataHelper.ConfigDataLoader.GetBattleTeamSlotUnlock((ushort)index).UnlockPlayerLevel <= bjLevel;
		}


		/// <summary>
		/// Scans the list for the first card whose BattleTeamSlotIndex matches, and returns null if
		/// none does. The unset ack handlers depend on it to find their target card.
		/// </summary>
		public ClientCardInfo GetCardInfoByBattleTeamIndex(int index)
		{
			foreach(ClientCardInfo cardInfo in battleTeamCardList)
			{
				if(cardInfo == null)
				{
					continue;
				}
				if(cardInfo.BattleTeamSlotIndex == index)
				{
					return cardInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Matches on the card's instance id rather than its slot, and returns null when the card
		/// is not in the team.
		/// </summary>
		public ClientCardInfo GetCardInfoByInstanceIdInBattleTeamIndex( ulong cardInstanceId)
		{
			foreach(ClientCardInfo cardInfo in battleTeamCardList)
			{
				if(cardInfo == null)
				{
					continue;
				}
				if(cardInfo.CardInstanceId == cardInstanceId)
				{
					return cardInfo;
				}
			}	
			return null;
		}

		/// <summary>
		/// Gets the number of fighting slots unlocked at the current level.
		/// </summary>
		/// <returns>The unlocked fighting slot count.</returns>
		public int BattleTeamFightingCurrCountMax
		{
			get
			{
				// Starts at 1, so at least one slot is reported even if slot 0's requirement is
				// not met. It counts unlocked slots from index 0 up to the first locked or missing
				// one. For example, unlock levels 1,1,5,10 at bjLevel 6 give 3.
				int unlockCardCount=1;
				for(int index=0; index< ConstDefine.BattleTeamFightingCount; index++)
				{
					ConfBattleTeamSlotUnlock unlock =LogicDataHelper.ConfigDataLoader.GetBattleTeamSlotUnlock(index);
					if(null != unlock && unlock.UnlockPlayerLevel <= bjLevel)
					{
						unlockCardCount = index+1;
					}else{
						break;
					}
				}
				return unlockCardCount;
			}
		}

		/// <summary>
		/// Gets the battle team fighting current count.
		/// </summary>
		/// <returns>The battle team fighting current count.</returns>
		public int GetBattleTeamFightingCurrCount()
		{
			int currCount =0;
			foreach(ClientCardInfo card in battleTeamCardList)
			{
				// Counts non-null cards whose slot index is 4 or below; cards in higher slots are
				// left out.
				if(null == card || card.BattleTeamSlotIndex > 4)
				{
					continue;	
				}
				currCount +=1;
			}
			return currCount;
		}
		#endregion


		/// <summary>
		/// Works in two passes. The first gathers NameId from every real main card and every
		/// accompany card. The second gives each of those cards the full list, so each card sees
		/// the whole team, its own name included. Duplicate names stay in the list.
		/// </summary>
		public void UpdateBattleTeamCardLinkInfo()
		{
			List<int> nameIdList = new List<int>();
			for(int i = 0; i < battleTeamCardList.Count; i++ )
			{
				ClientCardInfo cardInfo = battleTeamCardList[i];
				if(cardInfo != null && cardInfo.CardInstanceId != 0)
				{
					nameIdList.Add(cardInfo.ConfCardInfo.NameId);
				}
				if(cardInfo != null && cardInfo.AccompanyCard != null )
				{
					nameIdList.Add(cardInfo.AccompanyCard.ConfCardInfo.NameId);
				}
			}
			
			foreach(ClientCardInfo cardInfo in battleTeamCardList)
			{
				if(cardInfo != null && cardInfo.CardInstanceId != 0)
				{
					cardInfo.UpdateCardLink(nameIdList);
				}
				if(cardInfo != null && cardInfo.AccompanyCard != null )
				{
					cardInfo.AccompanyCard.UpdateCardLink(nameIdList);
				}	
			}
		}
		
		/// <summary>
		/// Builds the same name list directly from protocol slot data through the card config,
		/// without needing ClientCardInfo objects. Card ids missing from config are skipped.
		/// </summary>
		public static List<int> GetCardNameIdList(List<ProBattleSlotInfo> battleTeam)
		{
			List<int> nameIdList = new List<int>();
			foreach(ProBattleSlotInfo battleInfo in battleTeam)
			{
				ConfCardInfo confCardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(battleInfo.Card.Card.CardId);
				if (confCardInfo != null) {
					nameIdList.Add (confCardInfo.NameId);
				}

				if (battleInfo.Card.AccompanyCard != null) {
						confCardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo (battleInfo.Card.AccompanyCard.CardId);
						if (confCardInfo != null) {
							nameIdList.Add (confCardInfo.NameId);
						}
				}
			}
			return nameIdList;
		}

		/// <summary>
		/// Determines whether the battle team was updated after the given time.
		/// </summary>
		/// <returns><c>true</c> if the battle team was updated after <paramref name="time"/>; otherwise, <c>false</c>.</returns>
		/// <param name="time">Time to compare with.</param>
		public bool IsBattleTeamUpdate( DateTime time)
		{
			// Callers store a time and poll this method. It turns true once an ack handler has
			// stamped LastBattleTeamInfoUpdateTime with a later DateTime.Now.
			return time < LastBattleTeamInfoUpdateTime;
		}

		/// <summary>
		/// Checks whether the specified card may replace the card at the given battle team index.
		/// </summary>
		/// <returns>0 if allowed, 1 if a card with the same name is already in the team, 2 if the card is unknown.</returns>
		/// <param name="srcCardIndex">Battle team index of the card being replaced.</param>
		/// <param name="srcCardInstanceId">Instance identifier of the card being replaced.</param>
		/// <param name="cardInstanceId">Card instance identifier.</param>
		public int CheckBattleTeamCardChange(int srcCardIndex, ulong srcCardInstanceId, ulong cardInstanceId)
		{
			ClientCardInfo cardInfo = null;
			// Returns 2 both for an instance id not found in the dictionary and for a stored null
			// entry.
			if(!clientCardInfoDict.TryGetValue(cardInstanceId,out cardInfo))
			{
				return 2;
			}

			if(null == cardInfo)
			{
				return 2;
			}
			
			for(int i = 0; i<battleTeamCardList.Count; i++)
			{
				ClientCardInfo cardInfoTemp = battleTeamCardList[i];
				if(cardInfoTemp == null || cardInfoTemp.CardInstanceId == 0 )
				{
					continue;
				}

				// Checked before the replaced card is skipped. A candidate that shares its name
				// with any accompany card is refused, even the accompany card of the slot being
				// replaced.
				if(cardInfoTemp.AccompanyCard != null && cardInfoTemp.AccompanyCard.NameId == cardInfo.NameId )
				{
					return 1;
				}

				// The outgoing card is ignored, so replacing a card with another copy of the same
				// name is allowed. For example, swapping a NameId 7 card for a different NameId 7
				// card returns 0.
				if( cardInfoTemp.CardInstanceId == srcCardInstanceId )
				{
					continue;
				}
				
				// i is the list position, so this compares srcCardIndex with positions in
				// battleTeamCardList, not with BattleTeamSlotIndex values.
				if(i != srcCardIndex && cardInfoTemp.NameId == cardInfo.NameId)
				{
					return 1;	
				}
			}
			
			return 0;
		}

		#region POST PROCESSING
		/// <summary>
		/// Only the new level is passed on; oldLevel is not used here.
		/// </summary>
		public void OnPlayerLevelUp(int oldLevel, int newLevel)
		{
			UpdateBiaoJuProfitInfoForLevelUp(newLevel);
		}
		#endregion


		#region CARD

		/// <summary>
		/// Gets the strength full time.
		/// </summary>
		/// <returns>The strength full time.</returns>
		public DateTime GetStrengthFullTime()
		{
			// The missing points minus the one already being timed by strengthIncTime. For
			// example, max 100, strength 95 and a 300-second interval give 4 × 300 = 1200 seconds,
			// added to the wait for the next point. At max - 1 or above, nothing extra is added.
			int temp = strengthMax - strength - 1;
			int times = temp * strengthCD;
			if (times <= 0)
				times = 0;
			
			return GetStrengthIncTimeDateTime().AddSeconds(times);
		}


		/// <summary>
		/// Gets the strength increase time date time.
		/// </summary>
		/// <returns>The strength increase time date time.</returns>
		public DateTime GetStrengthIncTimeDateTime()
		{
			// The result holds a duration, not a moment. The remaining TimeSpan is formatted as
			// text and parsed back, so its hours, minutes and seconds land in the time-of-day
			// part. It stays default(DateTime) when strengthIncTime has already passed.
			DateTime dt = new DateTime();
			if (strengthIncTime > CurrentServerTime) {
				dt = Convert.ToDateTime ((strengthIncTime - CurrentServerTime).ToString ());
			}

			// A full bar overrides any pending wait with a parsed zero time.
			if (strengthMax <= strength) {
				dt = DateTime.Parse("00:00:00");
			}
			return dt;

		}

		/// <summary>
		/// Gets the energy full time.
		/// </summary>
		/// <returns>The energy full time.</returns>
		public DateTime GetEnergyFullTime()
		{
			// Same calculation as GetStrengthFullTime, using energy, energyMax and energyCD.
			int temp = energyMax - energy - 1;
			int times = temp * energyCD;
			if (times <= 0)
				times = 0;
			
			return GetEnergyIncTimeDateTime().AddSeconds(times);
		}

		/// <summary>
		/// Gets the energy increate time date time.
		/// </summary>
		/// <returns>The energy increate time date time.</returns>
		public DateTime GetEnergyIncTimeDateTime()
		{
			// Same conversion as GetStrengthIncTimeDateTime, but driven by energyIncTime.
			DateTime dt = new DateTime();
			if (energyIncTime > CurrentServerTime) {
				dt = Convert.ToDateTime ((energyIncTime - CurrentServerTime).ToString ());
			}

			if((energyMax - energy) <= 0)
			{
				dt = DateTime.Parse("00:00:00");
			}
			return dt;
		}
		
		/// <summary>
		/// 剩余可补充体力药剂数量
		/// </summary>
		/// <returns>The release strength supplement count.</returns>
		public int GetReleaseStrengthSupplementCount()
		{
			// The VIP allowance minus the uses so far, never below zero. For example, an allowance
			// of 5 with 2 used gives 3, and with 6 used gives 0.
			ConfVIPPrivilege vip = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel);
			return vip.StrengthSupplementCount > strengthSupplementCount ? vip.StrengthSupplementCount - strengthSupplementCount :0;
		}
		
		/// <summary>
		/// 体力补药花费
		/// </summary>
		/// <returns>The strength supplement cost.</returns>
		public int GetStrengthSupplementCost()
		{
			// The price is looked up for the next purchase number. For example, after 2 purchases
			// the entry for purchase 3 is read.
			ConfStrengthEnergySupplement con = LogicDataHelper.ConfigDataLoader.GetStrengthEnergySupplement(strengthSupplementCount + 1);
			return con.StrengthSupplementCost;
		}
		
		/// <summary>
		/// 剩余可补充精力药剂数量
		/// </summary>
		/// <returns>The release energy supplement count.</returns>
		public int GetReleaseEnergySupplementCount()
		{
			ConfVIPPrivilege vip = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel);
			return vip.EnergySupplementCount > energySupplementCount ? vip.EnergySupplementCount - energySupplementCount : 0;
		}
		
		/// <summary>
		/// 精力补药花费
		/// </summary>
		/// <returns>The energy supplement cost.</returns>
		public int GetEnergySupplementCost()
		{
			// Same lookup as GetStrengthSupplementCost, indexed by the next energy purchase
			// number.
			ConfStrengthEnergySupplement con = LogicDataHelper.ConfigDataLoader.GetStrengthEnergySupplement(energySupplementCount + 1);
			return con.EnergySupplementCost;
		}

		/// <summary>
		/// Public way to set bjName, whose setter is protected.
		/// </summary>
		public void SetBjName(string name)
		{
			bjName = name;
		}

		#endregion

    }
}
