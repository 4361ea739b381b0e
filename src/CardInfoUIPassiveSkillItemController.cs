using UnityEngine;
using Quaterex.ProjectM.Core;

/// <summary>
/// One row of the passive skill list: icon, name, description and the evolution level that
/// unlocks it.
/// </summary>
public class CardInfoUIPassiveSkillItemController : UIControllerBase
{
	[AutoBind("SkillFrame")]
	public UISprite skillFrame;

	[AutoBind("SkillIcon")]
	public UISprite skillIcon;

	[AutoBind("SkillNameLabel")]
	public UILabel skillNameLabel;

	[AutoBind("SkillDescriptionLabel")]
	public UILabel skillDescriptionLabel;

	[AutoBind("UnlockConditionLabel")]
	public UILabel unlockConditionLabel;

	public void SetSkillIconInfo(SpriteInfo sprite)
	{
		if (sprite != null)
		{
			skillIcon.atlas = sprite.atlas;
			skillIcon.spriteName = sprite.spriteName;
		}
		else
		{
			skillIcon.atlas = null;
		}
	}

	/// <summary>
	/// A locked skill's name is grey.
	/// </summary>
	public void SetSkillNameInfo(string name, bool isLocked)
	{
		skillNameLabel.text = name;
		skillNameLabel.color = isLocked ? Color.gray : Color.white;
	}

	public void SetSkillDescriptionInfo(string desc)
	{
		skillDescriptionLabel.text = desc;
	}

	/// <summary>
	/// The unlock level is shown only while the skill is locked.
	/// </summary>
	public void SetUnlockConditionInfo(int evolutionLevel, bool isLocked)
	{
		unlockConditionLabel.gameObject.SetActive(isLocked);
		unlockConditionLabel.text = evolutionLevel.ToString();
	}
}
