/*
 * Holds a single label for the next start-time text, which the caller formats and passes to
 * SetNextFightStartTimeInfo as-is.
 */
using Quaterex.ProjectM.Core;
using UnityEngine;

public class DaoChangUIDidNotSignUpController : UIControllerBase
{
    #region UI定义

    /// <summary>
    /// 战斗结算窗口 - 下一场开始时间
    /// </summary>
    [AutoBind]
    public UILabel DidNotSignUpRootNextFightStartTimeLabel;

    #endregion //UI定义

    private void Awake()
    {
    }

    public void SetNextFightStartTimeInfo(string info)
    {
        DidNotSignUpRootNextFightStartTimeLabel.text = info;
    }
}
