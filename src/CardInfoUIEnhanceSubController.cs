using UnityEngine;

/// <summary>
/// The enhance tab: attack, HP and level now and after the next enhance, the legacy points it
/// costs and the experience progress.
/// </summary>
public class CardInfoUIEnhanceSubController : UIControllerBase
{
	[AutoBind("EnhanceRoot")]
	public GameObject root;

	[AutoBind("EnhanceRoot_LabelCardName")]
	public UILabel cardNameLabel;

	[AutoBind("EnhanceRoot_LabelOldATKValue")]
	public UILabel oldAttackLabel;

	[AutoBind("EnhanceRoot_LabelNewATKValue")]
	public UILabel newAttackLabel;

	[AutoBind("EnhanceRoot_LabelOldHpValue")]
	public UILabel oldHpLabel;

	[AutoBind("EnhanceRoot_LabelNewHpValue")]
	public UILabel newHpLabel;

	[AutoBind("EnhanceRoot_LabelOldEnhanceValue")]
	public UILabel oldEnhanceLabel;

	[AutoBind("EnhanceRoot_LabelNewEnhanceValue")]
	public UILabel newEnhanceLabel;

	[AutoBind("EnhanceRoot_LabelLiLianValue")]
	public UILabel liLianLabel;

	[AutoBind("EnhanceRoot_LabelLevelInfo")]
	public UILabel levelInfoLabel;

	[AutoBind("EnhanceRoot_ProgressBar")]
	public UIProgressBar progressBar;

	public void SetCardName(string name)
	{
		cardNameLabel.text = name;
	}

	/// <summary>
	/// A null new value is the top level: the new value is hidden.
	/// </summary>
	public void SetATKValue(int oldValue, int? newValue = null)
	{
		SetOldAndNew(oldAttackLabel, newAttackLabel, oldValue, newValue);
	}

	public void SetHpValue(int oldValue, int? newValue = null)
	{
		SetOldAndNew(oldHpLabel, newHpLabel, oldValue, newValue);
	}

	public void SetEnhanceValue(int oldValue, int? newValue = null)
	{
		SetOldAndNew(oldEnhanceLabel, newEnhanceLabel, oldValue, newValue);
	}

	/// <summary>
	/// Red when the player holds fewer legacy points than the enhance needs.
	/// </summary>
	public void SetLiLianValue(int hasValue, int needValue)
	{
		liLianLabel.text = hasValue + "/" + needValue;
		liLianLabel.color = hasValue >= needValue ? Color.white : Color.red;
	}

	public void SetLevelInfo(int level, int maxLevel)
	{
		levelInfoLabel.text = level + "/" + maxLevel;
	}

	public void SetCurrentProgress(int exp, int maxExp)
	{
		progressBar.value = maxExp > 0 ? (float)exp / maxExp : 1f;
	}

	public void Show()
	{
		root.SetActive(true);
	}

	public void Hide()
	{
		root.SetActive(false);
	}

	private void SetOldAndNew(UILabel oldLabel, UILabel newLabel, int oldValue, int? newValue)
	{
		oldLabel.text = oldValue.ToString();
		newLabel.gameObject.SetActive(newValue != null);
		if (newValue != null)
		{
			newLabel.text = newValue.Value.ToString();
		}
	}
}
