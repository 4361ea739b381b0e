/*
 * Shows what a card's next evolution requires. The money, level and overfly labels each print only
 * the needed value, coloured against what the player has. Four need slots are filled by index from
 * three lists through a slot list built on first use. The unlock area switches between a skill
 * preview and a top-evolution block. One click action is registered on all four slots, and
 * ClearContext drops it from each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

/// <summary>
/// The evolution tab: money, level and overfly level the next evolution needs, up to four needed
/// items or cards, and the passive skill the evolution unlocks.
/// </summary>
public class CardInfoUIEvolutionSubController : UIControllerBase
{
	[AutoBind("EvolutionRoot")]
	public GameObject root;

	[AutoBind("EvolutionRoot_LabelCardName")]
	public UILabel cardNameLabel;

	[AutoBind("EvolutionRoot_LabelCostMoney")]
	public UILabel costMoneyLabel;

	[AutoBind("EvolutionRoot_LabelNeedLevel")]
	public UILabel needLevelLabel;

	[AutoBind("EvolutionRoot_LabelRequireFlyLevel")]
	public UILabel requireFlyLevelLabel;

	[AutoBind("EvolutionRoot_NeedItem1")]
	public CardInfoUINeedItemSubController item1;
	[AutoBind("EvolutionRoot_NeedItem2")]
	public CardInfoUINeedItemSubController item2;
	[AutoBind("EvolutionRoot_NeedItem3")]
	public CardInfoUINeedItemSubController item3;
	[AutoBind("EvolutionRoot_NeedItem4")]
	public CardInfoUINeedItemSubController item4;

	[AutoBind("EvolutionRoot_UnlockSkillRoot")]
	public GameObject unlockSkillRoot;

	[AutoBind("EvolutionRoot_UnlockSkillIcon")]
	public UISprite unlockSkillIcon;

	[AutoBind("EvolutionRoot_LabelUnlockSkillName")]
	public UILabel unlockSkillNameLabel;

	[AutoBind("EvolutionRoot_LabelUnlockSkillDesc")]
	public UILabel unlockSkillDescLabel;

	[AutoBind("EvolutionRoot_LabelUnlockEvolution")]
	public UILabel unlockEvolutionLabel;

	[AutoBind("EvolutionRoot_TopEvolutionRoot")]
	public GameObject topEvolutionRoot;

	/// <summary>
	/// Built on the first read of needItemList, in the order item1 to item4; list index i is the
	/// slot filled from entry i of each list.
	/// </summary>
	private List<CardInfoUINeedItemSubController> _needItemList;

	public override void ClearContext()
	{
		foreach (CardInfoUINeedItemSubController item in needItemList)
		{
			item.ClearContext();
		}
	}

	public void SetCardName(string name)
	{
		cardNameLabel.text = name;
	}

	public void SetCostMoney(int hasMoney, int? needMoney)
	{
		SetNeedValue(costMoneyLabel, hasMoney, needMoney);
	}

	public void SetEvolutionNeedLevel(int level, int? needLevel)
	{
		SetNeedValue(needLevelLabel, level, needLevel);
	}

	public void SetRequireFlyLevel(int overflyLevel, int? needOverflyLevel)
	{
		SetNeedValue(requireFlyLevelLabel, overflyLevel, needOverflyLevel);
	}

	/// <summary>
	/// The three lists are read by the same index; extra entries past four are ignored and unused
	/// slots are hidden.
	/// </summary>
	public void SetNeedItemsAndCards(List<SpriteInfo> icons, List<KeyValuePair<uint, uint>> counts, List<KeyValuePair<ItemType, int>> titleData)
	{
		// Only titleData decides how many slots show: with two entries, slots 1 and 2 are filled
		// and slots 3 and 4 are hidden. counts and icons must then hold at least as many entries,
		// or the indexing below throws.
		for (int i = 0; i < needItemList.Count; i++)
		{
			CardInfoUINeedItemSubController item = needItemList[i];
			if (i < titleData.Count)
			{
				item.gameObject.SetActive(true);
				item.SetBaseItemInfo(titleData[i].Key, titleData[i].Value);
				// Key is the owned count and Value the needed one, passed in that order.
				item.SetItemInfoNum(counts[i].Key, counts[i].Value);
				item.SetItemSprite(icons[i]);
			}
			else
			{
				item.gameObject.SetActive(false);
			}
		}
	}

	public void RegNeedItemButtonEvent(Action<CardInfoUINeedItemSubController> action)
	{
		// Each slot stores the action in place of any earlier one and passes itself when clicked,
		// so the handler can read the clicked slot's ItemType and ItemId.
		foreach (CardInfoUINeedItemSubController item in needItemList)
		{
			item.SetNeedItemClickEvent(action);
		}
	}

	public void SetNextEvolutionUnlockSkill(SpriteInfo sprite, string skillName, string skillDesc)
	{
		SetUnlockSkill(sprite, skillName, skillDesc);
		unlockEvolutionLabel.gameObject.SetActive(false);
	}

	public void SetMoreEvolutionsUnlockSkill(SpriteInfo sprite, string skillName, int unlockEvolution, string skillDesc)
	{
		SetUnlockSkill(sprite, skillName, skillDesc);
		unlockEvolutionLabel.gameObject.SetActive(true);
		unlockEvolutionLabel.text = unlockEvolution.ToString();
	}

	public void SetTopEvolutionUnlockSkill()
	{
		// SetUnlockSkill sets these two the other way round, so whichever unlock setter ran last
		// decides which block is visible.
		unlockSkillRoot.SetActive(false);
		topEvolutionRoot.SetActive(true);
	}

	public void Show()
	{
		root.SetActive(true);
	}

	public void Hide()
	{
		root.SetActive(false);
	}

	private void SetUnlockSkill(SpriteInfo sprite, string skillName, string skillDesc)
	{
		unlockSkillRoot.SetActive(true);
		topEvolutionRoot.SetActive(false);
		// With a null sprite, the icon keeps whatever atlas and name it had from an earlier call.
		if (sprite != null)
		{
			unlockSkillIcon.atlas = sprite.atlas;
			unlockSkillIcon.spriteName = sprite.spriteName;
		}
		unlockSkillNameLabel.text = skillName;
		unlockSkillDescLabel.text = skillDesc;
	}

	private void SetNeedValue(UILabel label, int hasValue, int? needValue)
	{
		// Only the needed value is printed: with 800 owned and 1000 needed, the label reads 1000
		// in red. A null need blanks the text and leaves the colour from the previous call.
		if (needValue != null)
		{
			label.text = needValue.Value.ToString();
			label.color = hasValue >= needValue.Value ? Color.white : Color.red;
		}
		else
		{
			label.text = string.Empty;
		}
	}

	private List<CardInfoUINeedItemSubController> needItemList
	{
		get
		{
			if (_needItemList == null)
			{
				_needItemList = new List<CardInfoUINeedItemSubController>();
				_needItemList.Add(item1);
				_needItemList.Add(item2);
				_needItemList.Add(item3);
				_needItemList.Add(item4);
			}
			return _needItemList;
		}
	}
}
