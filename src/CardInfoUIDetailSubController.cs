/*
 * A card-detail tab view. Each public setter writes one value straight into one bound NGUI label,
 * progress bar or sprite, so callers can push a card's fields in any order and repeat any setter.
 * Show and Hide only toggle the root object. Both sprite setters go through SetSprite, which hides
 * a widget whose sprite is null, and the accompany skill block is shown or hidden by the function
 * text alone.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;

/// <summary>
/// The card detail tab: name, level and experience, profession, stars, the active skill with its
/// skill ball, and the accompany skill.
/// </summary>
public class CardInfoUIDetailSubController : UIControllerBase
{
	/// <summary>
	/// Show and Hide change only this object's active state; the setters write to their widgets
	/// whether or not it is active.
	/// </summary>
	[AutoBind("CardInfoRoot")]
	public GameObject root;

	[AutoBind("CardInfoRoot_LabelCardName")]
	public UILabel cardNameLabel;

	[AutoBind("CardInfoRoot_LabelActiveSkillName")]
	public UILabel activeSkillNameLabel;

	[AutoBind("CardInfoRoot_LabelCharDesc")]
	public UILabel charDescLabel;

	[AutoBind("CardInfoRoot_LabelLevel")]
	public UILabel levelLabel;

	[AutoBind("CardInfoRoot_LabelExp")]
	public UILabel expLabel;

	[AutoBind("CardInfoRoot_ExpProgressBar")]
	public UIProgressBar expProgressBar;

	[AutoBind("CardInfoRoot_LabelProfession")]
	public UILabel professionLabel;

	[AutoBind("CardInfoRoot_LabelSubStar")]
	public UILabel subStarLabel;

	[AutoBind("CardInfoRoot_LabelOverflyLevel")]
	public UILabel overflyLevelLabel;

	[AutoBind("CardInfoRoot_LabelEvolutionLevel")]
	public UILabel evolutionLevelLabel;

	[AutoBind("CardInfoRoot_SkillBallSprite")]
	public UISprite skillBallSprite;

	[AutoBind("CardInfoRoot_LabelSkillCost")]
	public UILabel skillCostLabel;

	[AutoBind("CardInfoRoot_LabelSkillDescription")]
	public UILabel skillDescriptionLabel;

	[AutoBind("CardInfoRoot_LabelIllustrationName")]
	public UILabel illustrationNameLabel;

	[AutoBind("CardInfoRoot_AccompanySkillRoot")]
	public GameObject accompanySkillRoot;

	[AutoBind("CardInfoRoot_LabelAccompanySkillName")]
	public UILabel accompanySkillNameLabel;

	[AutoBind("CardInfoRoot_LabelAccompanySkillFunction")]
	public UILabel accompanySkillFunctionLabel;

	[AutoBind("CardInfoRoot_AccompanySkillIcon")]
	public UISprite accompanySkillIcon;

	public void SetCardName(string name)
	{
		cardNameLabel.text = name;
	}

	public void SetCardActiveSkillName(string name)
	{
		activeSkillNameLabel.text = name;
	}

	public void SetCharDesc(string desc)
	{
		charDescLabel.text = desc;
	}

	public void SetCardLevel(int level)
	{
		levelLabel.text = level.ToString();
	}

	public void SetCardCurrentExp(int exp, int maxExp)
	{
		expLabel.text = exp + "/" + maxExp;
		// The cast to float keeps this from being integer division, so 30 of 120 gives 0.25. A
		// maxExp of zero or below fills the bar to 1 instead of dividing by zero.
		expProgressBar.value = maxExp > 0 ? (float)exp / maxExp : 1f;
	}

	public void SetCardProfession(string profession)
	{
		professionLabel.text = profession;
	}

	public void SetSubStar(int subStar)
	{
		subStarLabel.text = subStar.ToString();
	}

	public void SetOverflyLevel(int level)
	{
		overflyLevelLabel.text = level.ToString();
	}

	public void SetEvolutionLevel(int level)
	{
		evolutionLevelLabel.text = level.ToString();
	}

	public void SetCardSkillBallInfo(SpriteInfo sprite)
	{
		SetSprite(skillBallSprite, sprite);
	}

	public void SetCardSkillCostInfo(int cost)
	{
		skillCostLabel.text = cost.ToString();
	}

	public void SetCardSkillDescriptionInfo(string desc)
	{
		skillDescriptionLabel.text = desc;
	}

	public void SetIllustrationNameLabel(string painterName)
	{
		illustrationNameLabel.text = painterName;
	}

	/// <summary>
	/// A card with no accompany skill passes null, which hides the accompany skill.
	/// </summary>
	public void SetAccompanySkillFunction(string function)
	{
		// Only the block's visibility depends on the function text. The name and icon are set by
		// their own setters and are left as they were when the block is hidden.
		accompanySkillRoot.SetActive(function != null);
		accompanySkillFunctionLabel.text = function;
	}

	public void SetAccompanySkillName(string name)
	{
		accompanySkillNameLabel.text = name;
	}

	public void SetAccompanySkillIcon(SpriteInfo sprite)
	{
		SetSprite(accompanySkillIcon, sprite);
	}

	public void Show()
	{
		root.SetActive(true);
	}

	public void Hide()
	{
		root.SetActive(false);
	}

	private void SetSprite(UISprite uiSprite, SpriteInfo sprite)
	{
		// A null sprite hides the widget and keeps its old atlas and sprite name, so a later
		// non-null sprite both shows the widget again and replaces them.
		uiSprite.gameObject.SetActive(sprite != null);
		if (sprite != null)
		{
			uiSprite.atlas = sprite.atlas;
			uiSprite.spriteName = sprite.spriteName;
		}
	}
}
