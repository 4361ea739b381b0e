using System;
using UnityEngine;

/// <summary>
/// 提示框控制器: shows the tip text, holds it for the fade's delay, then fades the box out and
/// reports the end.
/// </summary>
public class TipsBoxUIController : MonoBehaviour
{
    [AutoBind]
    public UILabel TipsLabel;
    [AutoBind]
    public TweenAlpha boxAlphaChangeHandler;

    public event Action eventOnTipsBoxProcessEnd;

    public void SetTipsInfo(string info)
    {
        TipsLabel.text = info;
    }

    public void StartTipsBoxAction()
    {
        boxAlphaChangeHandler.SetOnFinished(OnTipsBoxProcessEnd);
        boxAlphaChangeHandler.ResetToBeginning();
        boxAlphaChangeHandler.PlayForward();
    }

    private void OnTipsBoxProcessEnd()
    {
        if (eventOnTipsBoxProcessEnd != null)
        {
            eventOnTipsBoxProcessEnd();
        }
    }
}
