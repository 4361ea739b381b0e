/*
 * Award panel for a finished express task. It lights as many star objects as the slot's
 * CompleteStar and shows one of three star images. It also picks a result description from the
 * task config by star count. When the get button is clicked, it raises EventOnAwardGetButtonClick
 * with itself.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

public class SFTaskAwardRootUIController : UIControllerBase {
    #region 添加的界面
    [AutoBind]
    public UISprite StarImg1;
    [AutoBind]
    public UISprite StarImg2;
    [AutoBind]
    public UISprite StarImg3;
    [AutoBind]
    public GameObject Star01;
    [AutoBind]
    public GameObject Star02;
    [AutoBind]
    public GameObject Star03;

    private List<GameObject> _starList;
    /// <summary>
    /// Built on first access as Star01, Star02, Star03 in that order; star i is lit when i is below
    /// the star count.
    /// </summary>
    public List<GameObject> StarList {
        get {
            if (_starList == null) {
                _starList = new List<GameObject>();
                _starList.Add(Star01);
                _starList.Add(Star02);
                _starList.Add(Star03);
            }
            return _starList;
        }
    }

    [AutoBind]
    public UILabel ExplainLabel;
    #endregion


    [AutoBind]
    public UIButton GetButton;

    #region 事件
    public event Action<SFTaskAwardRootUIController> EventOnAwardGetButtonClick;
    #endregion

    #region 常规方法
    private void Awake() {
        UIEventListener.Get(GetButton.gameObject).onClick += OnGetButtonClick;
    }

    public override void ClearContext() {
        EventOnAwardGetButtonClick = null;
    }

    /// <summary>
    /// Descriptions map inversely: 1 star uses ResultDesc3 and 3 stars uses ResultDesc1. All three
    /// images are hidden before at most one is shown, so a CompleteStar outside 1..3 shows no image
    /// and leaves ExplainLabel's previous text.
    /// </summary>
    public void UpdateAwardInfo(ProSFExpressTaskSlotInfo taskSlotInfo, ConfSFExpressTaskInfo confTaskInfo, Dictionary<string, SpriteInfo> spriteDict) {
        SetCompleteStart(taskSlotInfo.CompleteStar);
        StarImg1.gameObject.SetActive(false);
        StarImg2.gameObject.SetActive(false);
        StarImg3.gameObject.SetActive(false);
        //根据星级变化文字描述
        if (taskSlotInfo.CompleteStar == 1) {
            ExplainLabel.text = confTaskInfo.ResultDesc3;
            StarImg1.gameObject.SetActive(true);
        } else if (taskSlotInfo.CompleteStar == 2) {
            ExplainLabel.text = confTaskInfo.ResultDesc2;
            StarImg2.gameObject.SetActive(true);
        } else if (taskSlotInfo.CompleteStar == 3) {
            ExplainLabel.text = confTaskInfo.ResultDesc1;
            StarImg3.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each star is switched off, then back on when its index is below startNum; e.g. 2 lights
    /// Star01 and Star02, 0 or less lights none, above 3 lights all three.
    /// </summary>
    private void SetCompleteStart(int startNum) {
        for (int i = 0; i < StarList.Count; i++) {
            StarList[i].gameObject.SetActive(false);
            if (i < startNum) {
                StarList[i].gameObject.SetActive(true);
            }
        }
    }


    #endregion

    #region 事件回调
    /// <summary>
    /// Passes itself so the handler can tell which award panel was clicked.
    /// </summary>
    private void OnGetButtonClick(GameObject go) {
        if (EventOnAwardGetButtonClick != null)
            EventOnAwardGetButtonClick(this);
    }

    #endregion
}
