/*
 * Shows a level-up panel that compares the player's figures before and after a level gain, and can
 * lead into a new-feature-unlocked panel. ShowExpressLevelUpUI fills both columns and starts the
 * body's scale tween. It rebuilds the previous strength and energy by subtracting per-level
 * recovery from the current values. OnBodyRootTweenFinished creates three particle effects once
 * and replays the arrow tweens. ShowNewSystemOpenUI fills the unlock labels and sets IsLevelUp,
 * which HideLevelUpUI reads to decide whether the unlock panel stays up or the whole overlay
 * closes.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;

/// <summary>
/// 快速升级界面(包括快速升级，系统等级解锁)
/// 检查ExpressLevelUpUI Prefab上，该脚本各个属性的绑定
/// </summary>
public class ExpressLevelUpUIController : UIControllerBase
{
	#region 待外部获取数据的属性
    [AutoBind("Root")]
    public GameObject rootObj;
    [AutoBind("Root/BodyRoot")]
    public GameObject bodyRoot;
    [AutoBind]
    public GameObject NewSystemOpenRoot;
    [AutoBind("BackGround")]
    public GameObject blackBackGround;
    [AutoBind("Root/BodyRoot/LabelRoot/LastLabelRoot/LabelLastLevel")]
    public UILabel labelLastLevel;
	[AutoBind("Root/BodyRoot/LabelRoot/LastLabelRoot/LabelLastCharacterNum")]
	public UILabel labelLastCharacterNum;
	[AutoBind("Root/BodyRoot/LabelRoot/LastLabelRoot/LabelLastStrength")]
	public UILabel labelLastStrength;
	[AutoBind("Root/BodyRoot/LabelRoot/LastLabelRoot/LabelLastEnergy")]
	public UILabel labelLastEnergy;
	[AutoBind("Root/BodyRoot/LabelRoot/LastLabelRoot/LabelLastCharacterLevel")]
	public UILabel labelLastCharacterLevel;
	[AutoBind("Root/BodyRoot/LabelRoot/LastLabelRoot/LabelLastItemLevel")]
	public UILabel labelLastItemLevel;
	[AutoBind("Root/BodyRoot/LabelRoot/CurrentLabelRoot/LabelCurrentLevel")]
	public UILabel labelCurrentLevel;
	[AutoBind("Root/BodyRoot/LabelRoot/CurrentLabelRoot/LabelCurrentCharacterNum")]
	public UILabel labelCurrentCharacterNum;
	[AutoBind("Root/BodyRoot/LabelRoot/CurrentLabelRoot/LabelCurrentStrength")]
	public UILabel labelCurrentStrength;
	[AutoBind("Root/BodyRoot/LabelRoot/CurrentLabelRoot/LabelCurrentEnergy")]
	public UILabel labelCurrentEnergy;
	[AutoBind("Root/BodyRoot/LabelRoot/CurrentLabelRoot/LabelCurrentCharacterLevel")]
	public UILabel labelCurrentCharacterLevel;
	[AutoBind("Root/BodyRoot/LabelRoot/CurrentLabelRoot/LabelCurrentItemLevel")]
	public UILabel labelCurrentItemLevel;

	[AutoBind("Root/BodyRoot/LevelUpArrowRoot/Arrow2")]
	public UISprite spriteUpArrowCharacterNum;
	[AutoBind("Root/BodyRoot/LevelUpArrowRoot/Arrow3")]
	public UISprite spriteUpArrowStrength;
	[AutoBind("Root/BodyRoot/LevelUpArrowRoot/Arrow4")]
	public UISprite spriteUpArrowEnergy;

	[AutoBind("Root/BodyRoot/BGRoot/YellowArrow01")]
	public GameObject rightArrow01;
	[AutoBind("Root/BodyRoot/BGRoot/YellowArrow02")]
	public GameObject rightArrow02;
	[AutoBind("Root/BodyRoot/BGRoot/YellowArrow03")]
	public GameObject rightArrow03;
	[AutoBind("Root/BodyRoot/BGRoot/YellowArrow04")]
	public GameObject rightArrow04;
	[AutoBind("Root/BodyRoot/BGRoot/YellowArrow05")]
	public GameObject rightArrow05;
	[AutoBind("Root/BodyRoot/BGRoot/YellowArrow06")]
	public GameObject rightArrow06;

	/// <summary>
	/// Raised in OnConfirmButtonClick only after HideLevelUpUI has run, so listeners see the panel
	/// already hidden or switched to the unlock view.
	/// </summary>
	public event Action EventOnConfirmButtonClick;
	[AutoBind("Root/BodyRoot/ConfirmButton")]
	public UIButton confirmButton;

	public event Action EventOnMainSceneButtonClick;
	[AutoBind]
	public UIButton MainSceneButton;

	//十字特效
	[AutoBind("Assets/ArtistAssets/Effects/UI/5340_Sunshine.prefab", BindRange.InProject), UnbindDependence]
	public GameObject particleSunshinePrefab;
	/// <summary>
	/// Instances created from the prefabs on the first OnBodyRootTweenFinished and reused
	/// afterwards. They stay null until then, which is why HideLevelUpUI checks each one.
	/// </summary>
	private ParticleSystem particleSunshine;
	[AutoBind("Assets/ArtistAssets/Effects/UI/5350_TickerTape.prefab", BindRange.InProject), UnbindDependence]
	public GameObject particleTickerPrefab;
	private ParticleSystem particleTicker;
	[AutoBind("Assets/ArtistAssets/Effects/UI/5360_star.prefab", BindRange.InProject), UnbindDependence]
	public GameObject particleStarPrefab;
	private ParticleSystem particleStar;

	#endregion

	#region 静态文字
	[AutoBind("Root/BodyRoot/ConfirmButton/Label")]
	public UILabel labelConfirm;
	[AutoBind("Root/BodyRoot/BGRoot/LabelCongratulate")]
	public UILabel labelCongratulate;
	[AutoBind("Root/BodyRoot/BGRoot/LabelLevel")]
	public UILabel labelLevel;
	[AutoBind("Root/BodyRoot/BGRoot/LabelCharacterNum")]
	public UILabel labelCharacter;
	[AutoBind("Root/BodyRoot/BGRoot/LabelStrength")]
	public UILabel labelStrength;
	[AutoBind("Root/BodyRoot/BGRoot/LabelEnergy")]
	public UILabel labelEnergy;
	[AutoBind("Root/BodyRoot/BGRoot/LabelCharacterLevel")]
	public UILabel labelCharacterLevel;
	[AutoBind("Root/BodyRoot/BGRoot/LabelItemLevel")]
	public UILabel labelItemLevel;
	#endregion
	#region 系统解锁界面上的动态数值
	[AutoBind]
	public UILabel LevelRequirementLevelLabel;
	[AutoBind]
	public UILabel LevelRequirementFunctionNameLabel;
	#endregion



	/// <summary>
	/// Set by ShowNewSystemOpenUI and consumed by the next HideLevelUpUI, which resets it to false
	/// after showing the unlock panel.
	/// </summary>
	bool IsLevelUp;

	/// <summary>
	/// 战斗输入区的格子数
	/// </summary>
	private int MAX_SLOT_INDEX = 6;


	//===============================================================================================================

	/// <summary>
	/// 整个UI脚本的入口执行点
	/// </summary>
	/// <param name="_lastLv">上次等级</param>
	/// <param name="_currLv">本次等级</param>
	public void ShowExpressLevelUpUI(int _lastLv, int _currLv)
	{
		NGUITools.SetActive(rootObj, true);
		NGUITools.SetActive(bodyRoot, true);
		NGUITools.SetActive(blackBackGround, true);

		// Restarting the tween from its start point makes the body scale in again on every show,
		// not only the first.
		TweenScale ts = bodyRoot.GetComponent<TweenScale>();
		ts.ResetToBeginning();
		ts.enabled = true;
	
		labelLastLevel.text = _lastLv.ToString();
		labelCurrentLevel.text = _currLv.ToString();

		labelCurrentStrength.text = GameClient.instance.playerContext.strength.ToString();
		labelCurrentEnergy.text = GameClient.instance.playerContext.energy.ToString();
		labelCurrentCharacterLevel.text = _currLv.ToString();
		// The item level limit shown is twice the player level, so level 5 shows 10.
		labelCurrentItemLevel.text = (_currLv * 2).ToString();

		int cL = GetOnBoardLimitWithLevel(_currLv);
		labelCurrentCharacterNum.text = cL.ToString();

		// Current strength and energy already include the recovery granted by each level gained.
		// The previous values are therefore rebuilt by subtracting the RecoverStrength and
		// RecoverEnergy of the levels passed through.
		int totalRecoverStrength = 0;
		int totalRecoverEnergy = 0;
		// Covers levels _lastLv up to _currLv - 1, so going from 3 to 5 sums the entries for
		// levels 3 and 4. If _currLv is not above _lastLv, the loop does nothing and both columns
		// show the same strength and energy.
		for (int i = _lastLv; i < _currLv; i++)
		{
			var levelInfo = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetPlayerLevelInfo(i);
			totalRecoverStrength += (int)levelInfo.RecoverStrength;
			totalRecoverEnergy += (int)levelInfo.RecoverEnergy;
		}

		// For example, strength 80 now with 30 recovered shows 50 in the previous column.
		labelLastStrength.text = (GameClient.instance.playerContext.strength - totalRecoverStrength).ToString();
		labelLastEnergy.text = (GameClient.instance.playerContext.energy - totalRecoverEnergy).ToString();
		labelLastCharacterLevel.text = _lastLv.ToString();
		labelLastItemLevel.text = (_lastLv * 2).ToString();

		int lL = GetOnBoardLimitWithLevel(_lastLv);
		labelLastCharacterNum.text = lL.ToString();

		// Each up-arrow shows only when that figure actually grew.
		NGUITools.SetActive(spriteUpArrowCharacterNum.gameObject, (cL > lL));
		NGUITools.SetActive(spriteUpArrowStrength.gameObject, (totalRecoverStrength > 0));
		NGUITools.SetActive(spriteUpArrowEnergy.gameObject, (totalRecoverEnergy > 0));
	}

	#region 系统解锁的界面上的数值
	public void ShowNewSystemOpenUI(int level, string systemName, bool isLevelUp)
	{
		// The bracketed hex codes are NGUI colour tags: green for the level and yellow for the
		// feature name.
		LevelRequirementLevelLabel.text = string.Format("[00FF00]{0}", level.ToString());
		LevelRequirementFunctionNameLabel.text = string.Format("[FFFF00]{0}", systemName);
		this.IsLevelUp = isLevelUp;
	}
	#endregion

	public void HideLevelUpUI()
	{
		// Clearing and then stopping removes live particles at once instead of letting them fade
		// out.
		if (particleSunshine != null)
		{
			particleSunshine.Clear(true);
			particleSunshine.Stop(true);
		}
		if (particleTicker != null)
		{
			particleTicker.Clear(true);
			particleTicker.Stop(true);
		}
		if (particleStar != null)
		{
			particleStar.Clear(true);
			particleStar.Stop(true);
		}

		// The parent of bodyRoot is switched on first so the level-up branch keeps the overlay up
		// for the unlock panel. The non-level-up branch turns it off again straight away.
		bodyRoot.SetActive(false);
		bodyRoot.transform.parent.gameObject.SetActive(true);
        
		if (!this.IsLevelUp)
		{
			bodyRoot.transform.parent.gameObject.SetActive(false);
		}
		// After one unlock panel is shown the flag is cleared. The next hide then takes the else
		// branch and closes everything, including the dark background.
		if(IsLevelUp)
        {
			NewSystemOpenRoot.SetActive(true);
			IsLevelUp = false;
		}
		else
		{
			NewSystemOpenRoot.SetActive(false);
			NGUITools.SetActive(blackBackGround, false);
		}
	}

	/// <summary>
	/// Does nothing, so subscribers of both events are kept.
	/// </summary>
	public override void ClearContext()
	{

	}

	private int GetOnBoardLimitWithLevel(int _lv)
	{
        // Fast path: if the last slot (index MAX_SLOT_INDEX, which is 6) unlocks at or below the
        // level, slots 0 to 6 are all open and 7 is returned.
        if (Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetBattleTeamSlotUnlock(MAX_SLOT_INDEX).UnlockPlayerLevel <= _lv)
        {
            return MAX_SLOT_INDEX + 1;
        }
		else
        {
			int i = 0;
			// Counts slots from index 0 until the first one whose unlock level exceeds the level.
			// A slot with no config entry counts as open.
			for (; i <= MAX_SLOT_INDEX;)
            {
                Quaterex.ProjectM.Config.ConfBattleTeamSlotUnlock slotUnlock
                = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetBattleTeamSlotUnlock(i);
                if (slotUnlock != null && slotUnlock.UnlockPlayerLevel > _lv)
                {
                    break;
                }
                ++i;
            }
			
			// For example, with unlock levels 1, 1 and 8 for slots 0, 1 and 2, level 5 stops at i
			// = 2, so 2 slots are reported.
			return i;
        }
	}

	public void OnConfirmButtonClick(GameObject _go)
	{
		// Hiding runs before the event, so the unlock panel is already shown or closed when
		// listeners react.
		HideLevelUpUI();
		if (EventOnConfirmButtonClick != null)
		{
			EventOnConfirmButtonClick();
		}
	}

    public void OnMainSceneButtonClick(GameObject go)
    {
        if (EventOnMainSceneButtonClick != null)
        {
            EventOnMainSceneButtonClick();
        }
    }

	#region 十字星动画
	public void OnBodyRootTweenFinished()
	{
		//重置位置等数值
		if (particleSunshine == null)
		{
			// Each effect is instantiated once and parented under rootObj with a fixed local
			// position, rotation and scale. Later calls skip creation and only replay.
			particleSunshine = (GameObject.Instantiate(particleSunshinePrefab) as GameObject).GetComponent<ParticleSystem>();
			particleSunshine.transform.parent = rootObj.transform;
			particleSunshine.transform.localPosition = new Vector3(0f, 120.9f, 0f);
			particleSunshine.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
			particleSunshine.transform.localScale = Vector3.one;
		}
		if (particleTicker == null)
		{
			particleTicker = (GameObject.Instantiate(particleTickerPrefab) as GameObject).GetComponent<ParticleSystem>();
			particleTicker.transform.parent = rootObj.transform;
			particleTicker.transform.localPosition = new Vector3(-58.2f, 167.760f, -162.3f);
			particleTicker.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
			particleTicker.transform.localScale = new Vector3(320, 320, 320);
		}
		if (particleStar == null)
		{
			particleStar = (GameObject.Instantiate(particleStarPrefab) as GameObject).GetComponent<ParticleSystem>();
			particleStar.transform.parent = rootObj.transform;
			particleStar.transform.localPosition = new Vector3(0f, 171.2f, -43.5f);
			particleStar.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			particleStar.transform.localScale = new Vector3(320, 320, 320);

		}
		//开始播放
        particleSunshine.Play(true);
        // Play(true) also plays child particle systems. Together with the Clear and Stop in
        // HideLevelUpUI, each show starts the effects fresh.
        particleTicker.Play(true);
        particleStar.Play(true);

		//tween位置
		TweenPosition tp1 = rightArrow01.GetComponent<TweenPosition>();
		// Each arrow tween is reset to its start before being enabled, so the arrow slide replays
		// every time this runs.
		tp1.ResetToBeginning();
		tp1.enabled = true;
		TweenPosition tp2 = rightArrow02.GetComponent<TweenPosition>();
		tp2.ResetToBeginning();
		tp2.enabled = true;
		TweenPosition tp3 = rightArrow03.GetComponent<TweenPosition>();
		tp3.ResetToBeginning();
		tp3.enabled = true;
		TweenPosition tp4 = rightArrow04.GetComponent<TweenPosition>();
		tp4.ResetToBeginning();
		tp4.enabled = true;
		TweenPosition tp5 = rightArrow05.GetComponent<TweenPosition>();
		tp5.ResetToBeginning();
		tp5.enabled = true;
		TweenPosition tp6 = rightArrow06.GetComponent<TweenPosition>();
        tp6.ResetToBeginning();
		tp6.enabled = true;
	}
	#endregion

	#region MonoBehaviour

	void Awake()
	{
		//先读取配置数据，将界面上的文字设置一下
		labelCongratulate.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExpressLevelUpUI_Congratulate").Value;
		// Static captions are set once from the string table on load. Only the numeric labels
		// change on each show.
		labelConfirm.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResultUI_Confirm").Value;
		labelLevel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExpressLevelUpUI_ExpressLevel").Value;
		labelCharacter.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExpressLevelUpUI_CharCount").Value;
		labelStrength.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExpressLevelUpUI_CurrStrength").Value;
		labelEnergy.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExpressLevelUpUI_CurrEnergy").Value;
		labelCharacterLevel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExpressLevelUpUI_CharacterLevelLimit").Value;
		labelItemLevel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExpressLevelUpUI_ItemLevelLimit").Value;

		// Button handlers are attached once here and are not removed by ClearContext.
		UIEventListener.Get(confirmButton.gameObject).onClick += OnConfirmButtonClick;
		UIEventListener.Get(MainSceneButton.gameObject).onClick += OnMainSceneButtonClick;
	}

	void Start ()
	{
       
	}
	#endregion

}
