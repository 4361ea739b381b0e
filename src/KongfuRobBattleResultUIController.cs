/*
 * Shows the result screen for a battle fought to rob a kongfu fragment, extending the shared PvP
 * result screen. InitBattleResultUI first sets the rob-specific widgets from the win flag and the
 * fragment drop, then passes the rest to the four-argument InitBattleResultUI overload.
 * GetFragmentSprite picks the fragment picture from the kongfu's star rating and the fragment's
 * part number. The fight-again button is wired to OnButtonTouched, which maps whichever button was
 * pressed to an EButtonType and raises CloseResultUIEvent with it.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

public class KongfuRobBattleResultUIController : PvpBattleResultUIController
{
    [AutoBind("RobFailLabel")]
    public UILabel robFailLabel;
    [AutoBind("RobSuccessLabel")]
    public UILabel robSuccessLabel;
    [AutoBind("RobKongfuFailSprite")]
    public UISprite robKongfuFailSprite;
    [AutoBind("RobKongfuSuccessSprite")]
    public UISprite robKongfuSuccessSprite;
    [AutoBind("RobKongfuLabel")]
    public UILabel robKongfuLabel;
    [AutoBind("ButtonFightAgain")]
    public UIButton buttonFightAgain;
    [AutoBind("RobResult")]
    public GameObject robResultObj;

    /// <summary>
    /// Raised from OnButtonTouched with the pressed button's type; with no subscriber a click does
    /// nothing further here.
    /// </summary>
    public event CloseResultUIHandler CloseResultUIEvent;
    public delegate void CloseResultUIHandler(EButtonType _type);

    /// <summary>
    /// Adds the fight-again button to the same click handler before the base registration runs, so
    /// OnButtonTouched can tell it apart from the inherited buttons it also compares against.
    /// </summary>
    protected override void RegAnyClickEvent()
    {        
        UIEventListener.Get(buttonFightAgain.gameObject).onClick += OnButtonTouched;
        base.RegAnyClickEvent();
    }    

    /// <summary>
    /// These values are passed to CloseResultUIEvent; eConfirm is also the fallback for any clicked
    /// object that OnButtonTouched does not recognise.
    /// </summary>
    public enum EButtonType
    {
        eConfirm,
        eUpgradeArmy,
        eUpgradeSkill,
        eEnhanceEquip,
        eRecruit,
        eReplay,
        eCheckFormation,
        eFightAgain
    }

    /// <summary>
    /// fragmentInfo is read only when bWin is true, and must then be non-null, as must its kongfu
    /// config entry and string table row. itemSpriteInfoDic and _isReplay are only forwarded.
    /// </summary>
    public void InitBattleResultUI(bool bWin, ProPVPFightDropInfo dropInfo, ProDropItemInfo fragmentInfo,Dictionary<string, SpriteInfo> itemSpriteInfoDic = null,bool _isReplay = false)
    {
        if (bWin)
        {
            robResultObj.SetActive(true);
            robKongfuLabel.gameObject.SetActive(true);

            var KongfuData = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(fragmentInfo.Id);
            var KongfuName = KongfuData.Name;

            // KongfuIndex is zero-based while the string table keys start at 1, so index 0 reads
            // RobFragmentPartIndex_1. The part text is appended straight onto the kongfu name with
            // no separator.
            var partIndexData = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(string.Format("RobFragmentPartIndex_{0}", fragmentInfo.KongfuIndex + 1));
            var partIndexInfo = partIndexData.Value;
            var totalData = KongfuName + partIndexInfo;
            robKongfuLabel.text = totalData;


            // A won battle can still yield no fragment. A Num of 0 shows the fail label and sprite
            // and offers the fight-again button; any other count shows the success label and
            // sprite and hides the button.
            if (fragmentInfo.Num == 0)
            {
                buttonFightAgain.gameObject.SetActive(true);
                robSuccessLabel.gameObject.SetActive(false);
                robFailLabel.gameObject.SetActive(true);
                robKongfuSuccessSprite.gameObject.SetActive(false);
                robKongfuFailSprite.gameObject.SetActive(true);

                robKongfuFailSprite.spriteName = GetFragmentSprite(fragmentInfo);

                // For SubStar 2, 3 or 4, the fragment sprite set just above is replaced by one
                // fixed sprite name; any other SubStar keeps the fragment sprite.
                var star = KongfuData.SubStar;
                switch (star)
                {
                    case 2:
                        robKongfuFailSprite.spriteName = "201_shenzhaogong";
                        break;
                    case 3:
                        robKongfuFailSprite.spriteName = "201_shenzhaogong";
                        break;
                    case 4:
                        robKongfuFailSprite.spriteName = "201_shenzhaogong";
                        break;
                    default:
                        break;

                }
                
            }
            else
            {
                buttonFightAgain.gameObject.SetActive(false);
                robSuccessLabel.gameObject.SetActive(true);
                robFailLabel.gameObject.SetActive(false);
                robKongfuSuccessSprite.gameObject.SetActive(true);
                robKongfuFailSprite.gameObject.SetActive(false);

                robKongfuSuccessSprite.spriteName = GetFragmentSprite(fragmentInfo);

                var star = KongfuData.SubStar;
                switch (star)
                {
                    case 2:
                        robKongfuFailSprite.spriteName = "201_shenzhaogong";
                        break;
                    case 3:
                        robKongfuFailSprite.spriteName = "201_shenzhaogong";
                        break;
                    case 4:
                        robKongfuFailSprite.spriteName = "201_shenzhaogong";
                        break;
                    default:
                        break;

                }
            }
        }
        else
        {
            // On a lost battle the whole rob block and both fragment sprites are hidden, and only
            // the fight-again button is offered; fragmentInfo is not touched.
            robResultObj.SetActive(false);
            buttonFightAgain.gameObject.SetActive(true);
            robKongfuSuccessSprite.gameObject.SetActive(false);
            robKongfuFailSprite.gameObject.SetActive(false);
            robKongfuLabel.gameObject.SetActive(false);
        }

        // Runs after the rob widgets in both branches, so the shared PvP result setup happens
        // last.
        InitBattleResultUI(bWin,dropInfo,itemSpriteInfoDic,_isReplay);
    }

    /// <summary>
    /// Maps the kongfu's Star and the fragment's part number to a sprite name: 4 stars have parts 1
    /// to 6, 3 stars parts 1 to 4, and 2 stars parts 1 to 3. For example, Star 3 with KongfuIndex 1
    /// gives part 2, the second 3-star sprite. Any other star, or a part out of range, returns an
    /// empty string.
    /// </summary>
    private string GetFragmentSprite(ProDropItemInfo fragmentInfo)
    {
        var star = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(fragmentInfo.Id).Star;
        string totalSprite = string.Empty;

        switch (star)
        {
            case 4:
                {
                    var index = fragmentInfo.KongfuIndex + 1;
                    switch (index)
                    {
                        case 1:
                            totalSprite = "508_4xingcanpian1";
                            break;
                        case 2:
                            totalSprite = "509_4xingcanpian2";
                            break;
                        case 3:
                            totalSprite = "510_4xingcanpian3";
                            break;
                        case 4:
                            totalSprite = "511_4xingcanpian4";
                            break;
                        case 5:
                            totalSprite = "512_4xingcanpian5";
                            break;
                        case 6:
                            totalSprite = "513_4xingcanpian6";
                            break;
                        default:
                            break;
                    }
                }
                
                break;
            case 3:
                {
                    var index = fragmentInfo.KongfuIndex + 1;
                    switch (index)
                    {
                        case 1:
                            totalSprite = "504_3xingcanpian1";
                            break;
                        case 2:
                            totalSprite = "505_3xingcanpian2";
                            break;
                        case 3:
                            totalSprite = "506_3xingcanpian3";
                            break;
                        case 4:
                            totalSprite = "507_3xingcanpian4";
                            break;
                        default:
                            break;
                    }
                }

                break;
            case 2:
                {
                    var index = fragmentInfo.KongfuIndex + 1;
                    switch (index)
                    {
                        case 1:
                            totalSprite = "501_2xingcanpian1";
                            break;
                        case 2:
                            totalSprite = "502_2xingcanpian2";
                            break;
                        case 3:
                            totalSprite = "503_2xingcanpian3";
                            break;
                        default:
                            break;
                    }
                }
                
                break;
            default:
                break;
        }
        return totalSprite;
    }


    /// <summary>
    /// Compares the clicked object against each known button in turn and takes the first match; an
    /// object that matches none is reported as eConfirm.
    /// </summary>
    protected override void OnButtonTouched(GameObject _obj)
    {
        EButtonType buttonType = EButtonType.eConfirm;
        if (_obj == buttonUpgradeArmy.gameObject)
            buttonType = EButtonType.eUpgradeArmy;
        else if (_obj == buttonUpgradeSkill.gameObject)
            buttonType = EButtonType.eUpgradeSkill;
        else if (_obj == buttonEnhanceEquip.gameObject)
            buttonType = EButtonType.eEnhanceEquip;
        else if (_obj == buttonRecruit.gameObject)
            buttonType = EButtonType.eRecruit;
        else if (_obj == buttonReplay.gameObject)
            buttonType = EButtonType.eReplay;
        else if (_obj == buttonCheckFormation.gameObject)
            buttonType = EButtonType.eCheckFormation;
        else if (_obj == buttonFightAgain.gameObject)
            buttonType = EButtonType.eFightAgain;
        
        if (CloseResultUIEvent != null)
            CloseResultUIEvent(buttonType);
    }

    
    /// <summary>
    /// Stops both particle effects before deactivating the screen's GameObject through NGUITools.
    /// </summary>
    public void Hide()
    {
        mParticleFlicker.Stop(true);
        mParticleCelebrate.Stop(true);
        NGUITools.SetActive(this.gameObject, false);
    }

}
