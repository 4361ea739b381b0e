/*
 * Coordinates the screens and pop-ups of one activity. Each child panel is exposed through a
 * field, and this class fans out clearing and hiding calls to them. Main panels are switched with
 * plain SetActive calls. Dialog and tip children are opened and closed through their own Show and
 * Hide, so any opening animation they carry stays with the child.
 */
using UnityEngine;

public class DaoChangUIController : UIControllerBase
{
    #region UI定义
    
    /// <summary>
    /// 准备阶段
    /// </summary>
	[AutoBind]
	public DaoChangUIPrepareController PrepareRoot;
	
	/// <summary>
    /// 报名预约阶段
    /// </summary>
	[AutoBind]
	public DaoChangUIApplyController ApplyRoot;
	
	/// <summary>
    /// 报名阶段弹窗
    /// </summary>
	[AutoBind]
	public DaoChangUIApplyDialogController ApplyDialogRoot;

    /// <summary>
    /// 战斗阶段
    /// </summary>
	[AutoBind]
	public DaoChangUIBaseController CommonRoot;
	
	/// <summary>
	/// 战斗阶段
	/// </summary>
	[AutoBind]
	public DaoChangUIFightController FightRoot;
		
	/// <summary>
    /// 战斗阶段弹窗
    /// </summary>
	[AutoBind]
	public DaoChangUIFightDialogController FightDialogRoot;
		
	/// <summary>
    /// 战斗阶段更改战队弹窗
    /// </summary>
	[AutoBind]
	public DaoChangUIFightChangeBattleTeamDialogController FightChangeBattleTeamDialogRoot;
		
	/// <summary>
    /// 战斗阶段查看排行榜
    /// </summary>
	[AutoBind]
	public DaoChangUICheckRankingController CheckTheRankingRoot;
    
	/// <summary>
    /// 修整时间
    /// </summary>
	[AutoBind]
	public DaoChangUIRestController RestRoot;
    
	/// <summary>
    /// 战斗结算窗口
    /// </summary>
	[AutoBind]
	public DaoChangUISettlementController SettlementRoot;

    /// <summary>
    /// 玩法说明窗口
    /// </summary>
    [AutoBind]
    public DaoChangUIExplainInfoController ExplainInfoRoot;

    /// <summary>
    /// 超级BUFF信息窗口
    /// </summary>
    [AutoBind]
    public DaoChangUISuperBuffTipsController SuperBuffTipsRoot;

    /// <summary>
    /// 未报名提示窗口
    /// </summary>
    [AutoBind]
    public DaoChangUIDidNotSignUpController DidNotSignUpRoot;

    #endregion //UI定义

    private void Awake()
	{
	}

	/// <summary>
	/// Forwards to all thirteen child controllers, CommonRoot included. Children that override
	/// ClearContext drop their event subscribers, so a caller should wire new handlers after this
	/// runs, not before.
	/// </summary>
	override public void ClearContext()
	{
		PrepareRoot.ClearContext();
		ApplyRoot.ClearContext();
		ApplyDialogRoot.ClearContext();
		CommonRoot.ClearContext();
		FightRoot.ClearContext();
		FightDialogRoot.ClearContext();
		FightChangeBattleTeamDialogRoot.ClearContext();
		CheckTheRankingRoot.ClearContext();
		RestRoot.ClearContext();
        SettlementRoot.ClearContext();
        ExplainInfoRoot.ClearContext();
        SuperBuffTipsRoot.ClearContext();
        DidNotSignUpRoot.ClearContext();
    }

    /// <summary>
    /// Deactivates twelve children directly and leaves CommonRoot untouched, so it keeps whatever
    /// active state it had. Dialogs are switched off here without their Hide, so their TweenScale
    /// stays enabled. For the two dialogs shown, that is harmless because their Show resets the
    /// scale and restarts the tween on the next open.
    /// </summary>
    public void HideAllUI()
    {
        PrepareRoot.gameObject.SetActive(false);
        ApplyRoot.gameObject.SetActive(false);
        ApplyDialogRoot.gameObject.SetActive(false);
        FightRoot.gameObject.SetActive(false);
        FightDialogRoot.gameObject.SetActive(false);
        FightChangeBattleTeamDialogRoot.gameObject.SetActive(false);
        CheckTheRankingRoot.gameObject.SetActive(false);
        RestRoot.gameObject.SetActive(false);
        SettlementRoot.gameObject.SetActive(false);
        ExplainInfoRoot.gameObject.SetActive(false);
        SuperBuffTipsRoot.gameObject.SetActive(false);
        DidNotSignUpRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// The explanation panel has no Show/Hide of its own here, so it appears and disappears
    /// instantly with no tween.
    /// </summary>
    public void ShowExplainInfoUI()
    {
        ExplainInfoRoot.gameObject.SetActive(true);
    }

    public void HideExplainInfoUI()
    {
        ExplainInfoRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike the explanation panel, the dialogs go through their own Show and Hide. For the two
    /// shown dialogs this plays their TweenScale from its starting scale.
    /// </summary>
    public void ShowApplyDialogUI()
    {
        ApplyDialogRoot.Show();
    }

    public void HideApplyDialogUI()
    {
        ApplyDialogRoot.Hide();
    }

    public void ShowFightDialogUI()
    {
        FightDialogRoot.Show();
    }

    public void HideFightDialogUI()
    {
        FightDialogRoot.Hide();
    }

    public void ShowFightChangeBattleTeamDialogUI()
    {
        FightChangeBattleTeamDialogRoot.Show();
    }

    public void HideFightChangeBattleTeamDialogUI()
    {
        FightChangeBattleTeamDialogRoot.Hide();
    }

    /// <summary>
    /// The scroll view is reset before the panel becomes visible. Each time the ranking is opened
    /// it therefore starts from the reset position rather than where it was last scrolled.
    /// </summary>
    public void ShowCheckTheRankingUI()
    {
        CheckTheRankingRoot.ResetGradeItemsScrollView();
        CheckTheRankingRoot.Show();
    }

    public void HideCheckTheRankingUI()
    {
        CheckTheRankingRoot.Hide();
    }

    public void ShowSuperBuffTipsUI()
    {
        SuperBuffTipsRoot.Show();
    }

    public void HideSuperBuffTipsUI()
    {
        SuperBuffTipsRoot.Hide();
    }
}
