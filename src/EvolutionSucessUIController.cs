/*
 * Result panel shown after a card evolves. Awake resets the tween and hides the panel. The caller
 * then fills the HP, attack, portrait and skill sections through the setters and picks which hint
 * section shows with SwitchMode. Running DelayShowEffectWnd as a coroutine makes the panel visible
 * after a delay and resumes its tween. The two skill setters write into different roots, so the
 * text shown depends on the mode chosen.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EvolutionSucessUIController : UIControllerBase
{
    /// <summary>
    /// 生命值
    /// </summary>
    [AutoBind("./LifeNum/LifeNumValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel LifeNumValueLabel;

    /// <summary>
    /// 生命值
    /// </summary>
    [AutoBind("./LifeNum/LifeNumAdd/LifeNumAddValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel LifeNumAddValueLabel;

    /// <summary>
    /// 攻击力
    /// </summary>
    [AutoBind("./AttackNum/AttackNumValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel AttackNumValueLabel;

    /// <summary>
    /// 攻击力
    /// </summary>
    [AutoBind("./AttackNum/AttackNumAdd/AttackAddNumValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel AttackAddNumValueLabel;

    /// <summary>
    /// 达到最大进化等级 提示
    /// </summary>
    [AutoBind("./FullLevel", AutoBindAttribute.InitState.NotInit, false)]
    public GameObject FullLevelRoot;

    /// <summary>
    /// 获得新武功 提示
    /// </summary>
    [AutoBind("./Kongfu", AutoBindAttribute.InitState.NotInit, false)]
    public GameObject NewKongfuGetRoot;

    /// <summary>
    /// 未获得新武功 提示
    /// </summary>
    [AutoBind("./NoKongfu", AutoBindAttribute.InitState.NotInit, false)]
    public GameObject NoneKongfuGetRoot;

    /// <summary>
    /// 角色头像
    /// </summary>
    [AutoBind("./Icon", AutoBindAttribute.InitState.NotInit, false)]
    public UISprite CharacterSprite;
    
    /// <summary>
    /// 新武功 图标
    /// </summary>
    [AutoBind("./Kongfu/KongfuIcon", AutoBindAttribute.InitState.NotInit, false)]
    public UISprite KongfuIconSprite;

    /// <summary>
    /// 新武功信息
    /// </summary>
    [AutoBind("./Kongfu/KongfuInfo", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuInfoLabel;

    /// <summary>
    /// 新武功名称
    /// </summary>
    [AutoBind("./Kongfu/KongfuName", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuNameLabel;

    /// <summary>
    /// 未获得进化 武功 图标
    /// </summary>
    [AutoBind("./NoKongfu/NoKongfuIcon", AutoBindAttribute.InitState.NotInit, false)]
    public UISprite NoneKongfuIconSprite;

    /// <summary>
    /// 下个武功 名称
    /// </summary>
    [AutoBind("./NoKongfu/KongfuName", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel NoneKongfuNameLabel;

    /// <summary>
    /// 距离下个进化
    /// </summary>
    [AutoBind("./NoKongfu/NextNum", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel NextKongfuNum;

    /// <summary>
    /// Needs a PlayTweenEffect on the same object. The panel starts hidden, and the only place this
    /// code makes it visible is DelayShowEffectWnd.
    /// </summary>
    void Awake()
    {
        gameObject.GetComponent<PlayTweenEffect>().Reset();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides all three hint roots, then shows the one whose exact, case-sensitive name matches. Any
    /// other string, including null, leaves all three hidden.
    /// </summary>
    public void SwitchMode(string mode)
    {
        this.FullLevelRoot.SetActive(false);
        this.NewKongfuGetRoot.SetActive(false);
        this.NoneKongfuGetRoot.SetActive(false);

        switch (mode)
        {
            case "FullLevel":
                this.FullLevelRoot.SetActive(true);
                break;
            case "NewKongfu":
                this.NewKongfuGetRoot.SetActive(true);
                break;
            case "NoneKongfu":
                this.NoneKongfuGetRoot.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Must be run as a coroutine. Unity cannot start a coroutine on an inactive object, and Awake
    /// deactivates this one, so the coroutine has to be started from an active behaviour. It waits
    /// the given number of scaled seconds, then activates the panel and resumes the tween that
    /// Awake reset.
    /// </summary>
    public IEnumerator DelayShowEffectWnd(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(true);
        gameObject.GetComponent<PlayTweenEffect>().Resume();

    }

    /// <summary>
    /// 显示增加的技能.
    /// </summary>
    /// <param name="passiveSkillInfo"></param>
    /// <param name="spriteInfo"></param>
    public void SetPassiveSkillInfo(CardPassiveSkillDataEntry passiveSkillInfo, SpriteInfo spriteInfo)
    {
        // Fills the "Kongfu" root, which SwitchMode("NewKongfu") makes visible.
        this.KongfuIconSprite.atlas = spriteInfo.atlas;
        this.KongfuIconSprite.spriteName = spriteInfo.spriteName;
        this.KongfuNameLabel.text = passiveSkillInfo.skillName;
        this.KongfuInfoLabel.text = passiveSkillInfo.skilldescription;
    }

    /// <summary>
    /// 显示记邻下个技能.
    /// </summary>
    /// <param name="passiveSkillInfo"></param>
    /// <param name="spriteInfo"></param>
    public void SetNextPassiveSkillInfo(CardPassiveSkillDataEntry passiveSkillInfo, SpriteInfo spriteInfo, int nextNum)
    {
        // Fills the "NoKongfu" root, shown by SwitchMode("NoneKongfu"). nextNum is written as
        // given, and no skill description is shown in this section.
        this.NoneKongfuIconSprite.atlas = spriteInfo.atlas;
        this.NoneKongfuIconSprite.spriteName = spriteInfo.spriteName;
        this.NoneKongfuNameLabel.text = passiveSkillInfo.skillName;
        this.NextKongfuNum.text = nextNum.ToString();
    }

    /// <summary>
    /// 显示角色头像.
    /// </summary>
    /// <param name="spriteInfo"></param>
    public void SetCardSprite(SpriteInfo spriteInfo)
    {
        this.CharacterSprite.atlas = spriteInfo.atlas;
        this.CharacterSprite.spriteName = spriteInfo.spriteName;
    }

    /// <summary>
    /// 显示生命值的变化.
    /// </summary>
    /// <param name="lastHP"></param>
    /// <param name="nowHP"></param>
    public void SetHP(int lastHP, int nowHP)
    {
        // The second label receives nowHP exactly as passed. No difference is worked out here, so
        // the caller decides whether to pass a total or an increase.
        this.LifeNumValueLabel.text = lastHP.ToString();
        this.LifeNumAddValueLabel.text = nowHP.ToString();
    }

    /// <summary>
    /// 显示攻击力的变化.
    /// </summary>
    /// <param name="lastAttack"></param>
    /// <param name="nowAttack"></param>
    public void SetAttack(int lastAttack, int nowAttack)
    {
        // Works the same way as SetHP: both values are written as given.
        this.AttackNumValueLabel.text = lastAttack.ToString();
        this.AttackAddNumValueLabel.text = nowAttack.ToString();
    }
}
