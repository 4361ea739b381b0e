/*
 * Client-side equipment models combine server or copied equipment state with config tables.
 * ClientEquipInfo is built from another ClientEquipInfo or from a protocol ProEquipInfo. It
 * derives stat values, reform caps, enhance cost and sell price from its config entries plus its
 * own reform bonuses. Its enhance and reform checks test the player context in GameClient.instance
 * and return numeric codes, which the matching GetReason methods turn into string-table text. A
 * static per-equip cache holds ClientEquipLinkInfo lists found by scanning every card config, and
 * ClientEquipFragmentInfo compares a collected fragment count with the configured combine count.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;


namespace Quaterex.ProjectM.ClientLogicData
{
	public class ClientEquipInfo : EquipInfo
	{
		/// <summary>
		/// Read back through IsEquiped; being public, it is set by callers, not by anything in this
		/// class.
		/// </summary>
		public bool IsEquip = false;

		public ClientCardInfo OwnerCard = null;

		/// <summary>
		/// ReformInfo is copied field by field into a new object, so later edits to the copy's
		/// reform values do not reach the source's ReformInfo.
		/// </summary>
		public ClientEquipInfo(ClientEquipInfo equip)
			: base(equip.InstanceId, equip.EquipId, equip.EnhanceLevel, null)
			
		{
			this.EnhanceGameMoney = equip.EnhanceGameMoney;
			this.ReformCount = equip.ReformCount;
			if (equip.ReformInfo != null)
			{
				this.ReformInfo = new EquipReformPropertyInfo();
				this.ReformInfo.HP = equip.ReformInfo.HP;
				this.ReformInfo.Attack = equip.ReformInfo.Attack;
				this.ReformInfo.DamageRecvAdd = equip.ReformInfo.DamageRecvAdd;
				this.ReformInfo.DamageAdd = equip.ReformInfo.DamageAdd;
			}
			// ServerEquip is pointed at the new object itself, not at equip.
			ServerEquip = this;
		}

		/// <summary>
		/// Same copying pattern as the copy constructor, reading from the network message; a null
		/// proInfo.ReformInfo leaves ReformInfo unset.
		/// </summary>
		public ClientEquipInfo(ProEquipInfo proInfo)
			: base(proInfo.InstanceId, proInfo.EquipId, proInfo.EnhanceLevel, null)
		{
			this.EnhanceGameMoney = proInfo.EnhanceGameMoney;
			this.ReformCount = proInfo.ReformCount;
			if (proInfo.ReformInfo != null)
			{
				this.ReformInfo = new EquipReformPropertyInfo();
				this.ReformInfo.HP = proInfo.ReformInfo.HP;
				this.ReformInfo.Attack = proInfo.ReformInfo.Attack;
				this.ReformInfo.DamageRecvAdd = proInfo.ReformInfo.DamageRecvAdd;
				this.ReformInfo.DamageAdd = proInfo.ReformInfo.DamageAdd;
			}
			ServerEquip = this;
		}

		/// <summary>
		/// Added to the config price in SellMoney.
		/// </summary>
		public uint EnhanceGameMoney { get; set; }

		public uint ReformCount { get; set; }

		public bool IsEquiped()
		{
			return IsEquip;
		}

		public ClientCardInfo GetOwner()
		{
			return OwnerCard;
		}

		/// <summary>
		/// GetEnhanceCost uses this as a 1-based index into the cost table's GameMoney list.
		/// </summary>
		public int Star { get { return ConfEquipInfo.Star; } }

		public int SubStar { get { return ConfEquipInfo.SubStar; } }

		public EquipSubType EquipType { get { return ConfEquipInfo.SubType; } }

		/// <summary>
		/// Sub types other than weapon, armor and jewelry give null.
		/// </summary>
		internal string GetTypeName()
		{
			switch (ConfEquipInfo.SubType)
			{
				case EquipSubType.EquipSubType_Weapon:
					return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Weapon", @"ST:" + "Weapon").Value;
				case EquipSubType.EquipSubType_Armor:
					return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Armor", @"ST:" + "Armor").Value;
				case EquipSubType.EquipSubType_Jewelry:
					return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Jewelry", @"ST:" + "Jewelry").Value;
			}
			return null;
		}

		/// <summary>
		/// Uses EnhanceLevel + 1: at level 3 with InitPropertiesHP 100 and PropertiesHPGrows 20, HP
		/// is 100 + 20 * 4 = 180, plus ReformInfo.HP when present. The two damage ids come only
		/// from reform, and any other id gives 0.
		/// </summary>
		public int GetPropertiesByIdForNextEnhanceLevel(PropertiesId propertiesId)
		{
			int value = 0;
			uint enhanceLevel = this.EnhanceLevel + 1;

			switch (propertiesId)
			{
				case PropertiesId.PropertiesId_HPAdd:
					{
						value = this.ConfEquipInfo.InitPropertiesHP + this.GrowsTemplateConf.PropertiesHPGrows * (int)enhanceLevel;
						if (this.ReformInfo != null)
						{
							value += this.ReformInfo.HP;
						}
					}
					break;
				case PropertiesId.PropertiesId_AttackAdd:
					{
						value = this.ConfEquipInfo.InitPropertiesAttack + this.GrowsTemplateConf.PropertiesAttackGrows * (int)enhanceLevel;
						if (this.ReformInfo != null)
						{
							value += this.ReformInfo.Attack;
						}
					}
					break;
				case PropertiesId.PropertiesId_DamageRecvAdd:
					{
						value = 0;
						if (this.ReformInfo != null)
						{
							value += this.ReformInfo.DamageRecvAdd;
						}
					}
					break;
				case PropertiesId.PropertiesId_DamageAdd:
					{
						value = 0;
						if (this.ReformInfo != null)
						{
							value += this.ReformInfo.DamageAdd;
						}
					}
					break;
				default:
					break;
			}
			return value;
		}

		/// <summary>
		/// Takes the cost row for the current level and picks GameMoney[Star - 1]; for Star 3 the
		/// list needs at least 3 entries and index 2 is returned. A missing row or a shorter list
		/// gives 0.
		/// </summary>
		public int GetEnhanceCost()
		{
			ConfEquipEnhanceCost costInfo = LogicDataHelper.ConfigDataLoader.GetEquipEnhanceCost((int)this.EnhanceLevel);
			if (costInfo != null && costInfo.GameMoney.Count >= this.Star)
			{
				return costInfo.GameMoney[this.Star - 1];
			}
			return 0;
		}

		/// <summary>
		/// Same base formula as the next-level version, but at the current EnhanceLevel and without
		/// reform bonuses; the damage ids always give 0 here.
		/// </summary>
		public int GetPropertiesByIdForWithOutReform(PropertiesId propertiesId)
		{
			int value = 0;
			switch (propertiesId)
			{
				case PropertiesId.PropertiesId_HPAdd:
					{
						value = this.ConfEquipInfo.InitPropertiesHP + this.GrowsTemplateConf.PropertiesHPGrows * (int)this.EnhanceLevel;
					}
					break;
				case PropertiesId.PropertiesId_AttackAdd:
					{
						value = this.ConfEquipInfo.InitPropertiesAttack + this.GrowsTemplateConf.PropertiesAttackGrows * (int)this.EnhanceLevel;

					}
					break;
				case PropertiesId.PropertiesId_DamageRecvAdd:
					break;
				case PropertiesId.PropertiesId_DamageAdd:
					break;
				default:
					break;
			}
			return value;
		}

		/// <summary>
		/// Returns only the reform bonus for the id, and 0 for every id when ReformInfo is null.
		/// </summary>
		public int GetPropertiesByIdForOnlyReform(PropertiesId propertiesId)
		{
			int value = 0;
			if (null == this.ReformInfo)
			{
				return 0;
			}
			switch (propertiesId)
			{
				case PropertiesId.PropertiesId_HPAdd:
					{
						value += this.ReformInfo.HP;
					}
					break;
				case PropertiesId.PropertiesId_AttackAdd:
					{
						value += this.ReformInfo.Attack;
					}
					break;
				case PropertiesId.PropertiesId_DamageRecvAdd:
					{
						value += this.ReformInfo.DamageRecvAdd;
					}
					break;
				case PropertiesId.PropertiesId_DamageAdd:
					{
						value += this.ReformInfo.DamageAdd;
					}
					break;
				default:
					break;
			}
			return value;
		}

		/// <summary>
		/// Reform caps grow in steps: reformScale is EnhanceLevel / GrowupInterval in integer
		/// division, so level 25 with interval 10 gives 2, and HPMaxInit 50 with HPMaxGrows 30
		/// gives 50 + 30 * 2 = 110. A missing template gives 0.
		/// </summary>
		public int GetMaxPropertiesByIdForReform(PropertiesId propertiesId)
		{
			int value = 0;
			ConfEquipReformTemplate reformTemplate = LogicDataHelper.ConfigDataLoader.GetEquipReformTemplate(this.ConfEquipInfo.ReformTemplateId);
			if (null == reformTemplate)
			{
				return 0;
			}
			int reformScale = (int)this.EnhanceLevel / reformTemplate.GrowupInterval;
			switch (propertiesId)
			{
				case PropertiesId.PropertiesId_HPAdd:
					{
						value += reformTemplate.HPMaxInit + reformTemplate.HPMaxGrows * reformScale;

					}
					break;
				case PropertiesId.PropertiesId_AttackAdd:
					{
						value += reformTemplate.AttackMaxInit + reformTemplate.AttackMaxGrows * reformScale;
					}
					break;
				case PropertiesId.PropertiesId_DamageRecvAdd:
					{
						value += reformTemplate.DamageRecvAddMaxInit + reformTemplate.DamageRecvAddMaxGrows * reformScale;
					}
					break;
				case PropertiesId.PropertiesId_DamageAdd:
					{
						value += reformTemplate.DamageAddMaxInit + reformTemplate.DamageAddMaxGrows * reformScale;
					}
					break;
				default:
					break;
			}
			return value;
		}

		/// <summary>
		/// Returns 0 when enhancing is possible, 1 when EnhanceLevel has reached twice bjLevel
		/// (bjLevel 15 caps at 30), and 2 when gameMoney is short. The level test runs first, so 1
		/// wins when both fail.
		/// </summary>
		public int CheckEnhanceable()
		{
			int needGameMoney = this.GetEnhanceCost();
			PlayerContext context = GameClient.instance.playerContext;
			if ((long)this.EnhanceLevel >= context.bjLevel * 2)
			{
				return 1;
			}
			else if (needGameMoney > context.gameMoney)
			{
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// Turns a CheckEnhanceable code into text; 0 or any unknown code gives an empty string.
		/// </summary>
		public string GetReasonFormCheckEnhanceable(int retOfCheckEnhanceable)
		{
			string reason = string.Empty;
			switch (retOfCheckEnhanceable)
			{
				case 1:
					{
						reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedHigherBjLevel", string.Empty).Value;
					}
					break;
				case 2:
					{
						reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreGameMoney", string.Empty).Value;
					}
					break;
				default:
					break;
			}
			return reason;
		}

		/// <summary>
		/// Costs scale with reformCount. Advanced reform needs both items and gold, while normal
		/// reform needs only items, so needGoldMoney stays 0 and the gold test is skipped. Codes
		/// are tested in order: 1 gold short, 2 items short, 3 missing template or reform already
		/// at its cap, 0 allowed.
		/// </summary>
		public int CheckReformable(int reformCount, bool isAdvance)
		{
			int itemIdForReform = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EquipReformNeedItemId).Value;
			int needItemNum = 0;
			int needGoldMoney = 0;
			PlayerContext context = GameClient.instance.playerContext;
			if (isAdvance)
			{
				needItemNum = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_AdvancedEquipReformNeedItemNum).Value * reformCount;
				needGoldMoney = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_AdvancedEquipReformGoldMoney).Value * reformCount;
			}
			else
			{
				needItemNum = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_NormalEquipReformNeedItemNum).Value * reformCount;
			}

			if (needGoldMoney > 0 && needGoldMoney > context.goldMoney)
			{
				return 1;
			}

			// The item count comes from the player context by the configured reform item id.
			if (needItemNum > 0 && needItemNum > context.GetItemCountById(itemIdForReform))
			{
				return 2;
			}
			ConfEquipReformTemplate reformTemplate = LogicDataHelper.ConfigDataLoader.GetEquipReformTemplate(this.ConfEquipInfo.ReformTemplateId);
			if (null == reformTemplate)
			{
				return 3;
			}
			// Caps use the same formula as GetMaxPropertiesByIdForReform.
			int reformScale = (int)this.EnhanceLevel / reformTemplate.GrowupInterval;
			int HPAdd = reformTemplate.HPMaxInit + reformTemplate.HPMaxGrows * reformScale;
			int AttackAdd = reformTemplate.AttackMaxInit + reformTemplate.AttackMaxGrows * reformScale;
			int DamageRecvAddAdd = reformTemplate.DamageRecvAddMaxInit + reformTemplate.DamageRecvAddMaxGrows * reformScale;
			int DamageAddAdd = reformTemplate.DamageAddMaxInit + reformTemplate.DamageAddMaxGrows * reformScale;
			// Reform counts as maxed only when all four values equal their caps; one value below
			// its cap, or a null ReformInfo, allows reforming.
			if (this.ReformInfo != null
				&& this.ReformInfo.Attack == AttackAdd
				&& this.ReformInfo.HP == HPAdd
				&& this.ReformInfo.DamageRecvAdd == DamageRecvAddAdd
				&& this.ReformInfo.DamageAdd == DamageAddAdd)
			{
				return 3;
			}
			return 0;
		}

		/// <summary>
		/// Turns a CheckReformable code into text; 0 or any unknown code gives an empty string.
		/// </summary>
		public string GetReasonFromCheckReformable(int retOfCheckReformable)
		{
			string reason = string.Empty;
			switch (retOfCheckReformable)
			{
				case 1:
					{
						reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreGoldMoney", string.Empty).Value;
					}
					break;
				case 2:
					{
						reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreXiliangShi", string.Empty).Value;
					}
					break;
				case 3:
					{
						reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_MaxReformValue", string.Empty).Value;
					}
					break;
				default:
					break;
			}
			return reason;
		}

		/// <summary>
		/// Static cache shared by all instances, filled lazily by GetLinkList and never cleared
		/// here; later calls return the same list object.
		/// </summary>
		private static Dictionary<int, List<ClientEquipLinkInfo>> EquipLinkMap = new Dictionary<int, List<ClientEquipLinkInfo>>();

		/// <summary>
		/// On the first call for an equipId, scans every card config and adds at most one link per
		/// card, because of the break after the first match. An empty result is cached too, so the
		/// scan runs once per id.
		/// </summary>
		public static List<ClientEquipLinkInfo> GetLinkList(int equipId)
		{
			if (!EquipLinkMap.ContainsKey(equipId))
			{
				var commInfos = LogicDataHelper.ConfigDataLoader.GetCardInfoMap();
				List<ClientEquipLinkInfo> list = new List<ClientEquipLinkInfo>();
				foreach (var commInfo in commInfos)
				{
					var links = commInfo.Value.EquipLink;
					foreach (var link in links)
					{
						if (link.EquipId == equipId)
						{
							ClientEquipLinkInfo linkInfo = new ClientEquipLinkInfo(commInfo.Value, link);
							list.Add(linkInfo);
							break;
						}
					}
				}
				EquipLinkMap.Add(equipId, list);
				return list;
			}
			return EquipLinkMap[equipId];
		}

		/// <summary>
		/// Config Price plus EnhanceGameMoney, cast to int.
		/// </summary>
		public int SellMoney
		{
			get
			{
				return (int)(ConfEquipInfo.Price + EnhanceGameMoney);
			}
		}
		
	}
	
	/// <summary>
	/// Built either from a protocol message, with config looked up by id and the count taken from
	/// CollectCount, or from a config entry alone with a count of 0.
	/// </summary>
	public class ClientEquipFragmentInfo
	{
		public ClientEquipFragmentInfo(ProEquipFragmentInfo proInfo)
		{
			ConfEquipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(proInfo.EquipId);
			EquipId = proInfo.EquipId;
			CurrCount = proInfo.CollectCount;
		}

		public ClientEquipFragmentInfo(ConfEquip equipInfo)
		{
			ConfEquipInfo = equipInfo;
			EquipId = equipInfo.ID;
			CurrCount = 0;
		}

		public ConfEquip ConfEquipInfo { get; private set; }

		public int EquipId { get; private set; }

		public uint CurrCount { get; set; }

		public int CombineCount { get { return (int)ConfEquipInfo.CombineCount; } }

		public int Star { get { return ConfEquipInfo.Star; } }

		public int SubStar { get { return ConfEquipInfo.SubStar; } }

		/// <summary>
		/// True once the count reaches the config CombineCount, so 10 of 10 is combineable.
		/// </summary>
		internal bool IsCombineable()
		{
			return CurrCount >= CombineCount;
		}
		
	}

	/// <summary>
	/// Pairs a card config with one of its equip link entries; LinkCardIconRes takes BookIconRes
	/// and stays null when no picture info is found.
	/// </summary>
	public class ClientEquipLinkInfo
	{

		public ClientEquipLinkInfo(ConfCardInfo cardInfo, CardInfoEquipLink link)
		{
			LinkedCard = cardInfo;
			ConfEquipLink = link;
			ConfCardPictureInfo picInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(LinkedCard.CardPictureId);
			if (null != picInfo)
			{
				LinkCardIconRes = picInfo.BookIconRes;
			}
		}
		public CardInfoEquipLink ConfEquipLink { get; private set; }

		public ConfCardInfo LinkedCard { get; private set; }

		public string LinkCardIconRes { get; private set; }
	}
}
