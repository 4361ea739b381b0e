/*
 * Drives the recharge and VIP privilege screen and the purchases made from it. OnStart subscribes
 * to SDK and player-context events, then fetches the mall gift list; only when that request stops
 * does the base class load the "MallRechargeUI" layer and the sprites gathered in
 * CollectAllSpriteForLoadDynamicRes. OnLoadResComplete binds the controller's click events once,
 * then renders the panel chosen by _mode ("Recharge" or "VIPPrivilege"). A recharge takes one of
 * two routes: with the platform SDK it goes order-id query, then SDK payment, then server ack into
 * OnMallRechargeAck; without it, a MallRechargeReqNetTask sends the request and reports back
 * through onStop. UI input is blocked while a recharge or gift purchase is in flight and unblocked
 * on each way it can end. The two network task classes at the bottom each wrap one request/ack
 * pair and stop themselves once the ack arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.SDK;

namespace Quaterex.ProjectM.Tasks
{
    public class RechargeUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Every click handler reads this and returns early while it is true. The BlockUIInput and
        /// UnblockUIInput calls in this class bracket each recharge or gift purchase that is in
        /// flight.
        /// </summary>
        bool _isUIInputBlock { get { return boc; } }
        #region Property
        /// <summary>
        /// The controller is kept in the base field _uiCtrl, and the getter casts it. So this reads
        /// null until OnLoadResComplete finds a RechargeUIController on the layer and assigns it.
        /// </summary>
        protected RechargeUIController _rechargeUIController
        {
            get { return _uiCtrl as RechargeUIController; }
            private set { _uiCtrl = value; }
        }
        #endregion
        #region Method
        /// <summary>
        /// The task name given to the base is the class name. Callers use the same string with
        /// UITaskManager.StartUITask, as this class does for the tasks it opens.
        /// </summary>
        public RechargeUITask() : base(typeof(RechargeUITask).Name) { }

        /// <summary>
        /// Meant to be called from a StartUITask setup delegate before the task runs. Only
        /// "Recharge" and "VIPPrivilege" fill a panel; any other mode still updates the shared
        /// header but leaves both lists untouched. A non-null returnAction replaces the default
        /// return to the mall.
        /// </summary>
        public void SetupForStart( string mode, System.Action returnAction = null)
        {
            _mode = mode;

            _returnAction = returnAction;
        }
        #endregion
        #region Virtual Method

        /// <summary>
        /// Each subscription made here is removed in OnStop under the same preference check. The
        /// method returns true at once, but base.OnStart, and with it the layer load, only runs
        /// once the gift-list request has stopped.
        /// </summary>
        protected override bool OnStart()
        {
            Debug.Log("RechargeUITask::OnStart");

            // The SDK events are hooked in both modes, though only the SDK branch of
            // OnRechargeButtonClick leads to them being raised by this screen's actions.
            SDKManager.instance.EventOnQueryGameServerRechargeOrderIdEnd += OnQueryGameServerRechargeOrderIdEnd;
            SDKManager.instance.EventOnSDKRechargeEnd += OnSDKRechargeEnd;

            // The server ack is heard here only in SDK mode. In the other mode
            // MallRechargeReqNetTask listens for the same event, so if both listened, one success
            // would open the success dialog twice.
            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                GameClient.instance.playerContext.EventOnMallRechargeAck += OnMallRechargeAck;
            }

            // The VIP privilege list shows the VIP gift boxes of the mall's gift list, so that list
            // is fetched before the screen loads.
            MallItemListReqNetTask giftListTask = new MallItemListReqNetTask(MallItemType.MallItemType_GIFT);
            // The delegate ignores isSuccess, so the screen still goes on to load when the
            // gift-list request ends without success.
            giftListTask.onStop += delegate(Task task) { base.OnStart(); };
            giftListTask.Start();
            return true;
        }

        /// <summary>
        /// Undoes OnStart's subscriptions before the base teardown, so no SDK or ack callback
        /// reaches this task after it has stopped.
        /// </summary>
        protected override void OnStop()
        {
            Debug.Log("RechargeUITask::OnStop");

            SDKManager.instance.EventOnQueryGameServerRechargeOrderIdEnd -= OnQueryGameServerRechargeOrderIdEnd;
            SDKManager.instance.EventOnSDKRechargeEnd -= OnSDKRechargeEnd;

            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                GameClient.instance.playerContext.EventOnMallRechargeAck -= OnMallRechargeAck;
            }

            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("RechargeUITask::OnResume");

            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("RechargeUITask::OnPause");

            base.OnPause();
        }

        /// <summary>
        /// The layer is looked up by name and made only if missing, so starting the task again
        /// reuses the loaded layer. Load completion comes back through the layer's events into
        /// OnLayerLoadFinished.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            Debug.Log("RechargeUITask::StartLoadLayerRes");

            SceneManager sceneMng = SceneManager.instance;
            _uiLayer = sceneMng.FindOrCreateLayer("MallRechargeUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("MallRechargeUI") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("RechargeUITask::OnLayerLoadFinished");
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        /// <summary>
        /// No data cache is kept: UpdateDynamicDataToViewImpl reads the player context and config
        /// loader directly each time it runs.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override void UpdateDynamicDataCacheImpl()
        { }

        /// <summary>
        /// Gathers sprite entries from three sources: first-recharge gift box entries, the icon of
        /// each VIP level's gift box item, and the contents of each of those boxes. Each key is
        /// checked with ContainsKey before Add, so a name shared by many entries is added once
        /// instead of throwing on a duplicate key.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (ConfFirstRechargeGiftBox confFirstRechargeGiftBox in GameClient.instance.playerContext.FirstConfRechargeGiftBoxList)
            {
                string atlasName = null;
                string spriteName = null;
                bool isItem = false;
                 // Only the atlas name is used here, giving one SpriteInfo per atlas however many
                 // sprites come from it. spriteName and isItem are filled but not read.
                 PlayerContext.GetDetailFromItemIdAndType(confFirstRechargeGiftBox.ItemType, confFirstRechargeGiftBox.ItemId, out atlasName, out spriteName, ref isItem);
                if (!string.IsNullOrEmpty(atlasName) && !spriteDict.ContainsKey(atlasName))
                {
                    spriteDict.Add(atlasName, new SpriteInfo(atlasName));
                }
            }

            // Box contents from all VIP levels are pooled first and resolved in the loop below.
            // The pool may repeat items, which costs only extra lookups because of the ContainsKey
            // check.
            List<StaticBoxContent> vipBoxContentList = new List<StaticBoxContent>();

            foreach (KeyValuePair<int, ConfVIPPrivilege> kvp in LogicDataHelper.ConfigDataLoader.GetVIPPrivilegeMap())
            {
                // The gift box item's UseParam is then used as a static box id. Unlike the other
                // loops, the item icon name itself becomes the key here, not an atlas from
                // GetDetailFromItemIdAndType.
                ConfItem confItem = LogicDataHelper.ConfigDataLoader.GetItemInfo(kvp.Value.VIPGiftBoxID);
                if (!string.IsNullOrEmpty(confItem.Icon) && !spriteDict.ContainsKey(confItem.Icon))
                {
                    spriteDict.Add(confItem.Icon, new SpriteInfo(confItem.Icon));
                }

                ConfStaticBox confStaticBox = LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(confItem.UseParam);
                vipBoxContentList.AddRange(confStaticBox.Content);
            }

            foreach (StaticBoxContent vipBoxContent in vipBoxContentList)
            {
                string atlasName = null;
                string spriteName = null;
                bool isItem = false;
                PlayerContext.GetDetailFromItemIdAndType(vipBoxContent.Type, vipBoxContent.Id, out atlasName, out spriteName, ref isItem);
                if (!string.IsNullOrEmpty(atlasName) && !spriteDict.ContainsKey(atlasName))
                {
                    spriteDict.Add(atlasName, new SpriteInfo(atlasName));
                }
            }
        }

        /// <summary>
        /// Runs once resources are loaded. It pushes the layer onto the scene stack, binds the
        /// controller, renders, and only then lets input through. Because binding sits behind the
        /// null check, a later load that finds the controller already set does not add a second
        /// handler to each event.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("RechargeUITask::OnLoadResComplete");

            SceneManager.instance.PushStack(_uiLayer);

            if (_rechargeUIController == null)
            {
                // Passing true also finds controllers on inactive objects. Only the first match is
                // used, and an empty result stops loading with an exception.
                RechargeUIController[] ctrls = _uiLayer.GetComponentsInChildren<RechargeUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new System.Exception("ShopUIController can not find");
                }

                _rechargeUIController = ctrls[0];
                _rechargeUIController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _rechargeUIController.EventOnReturnButtonClick += OnReturnButtonClick;
                _rechargeUIController.EventOnCheckVIPWndButtonClick += OnCheckVIPWndButtonClick;
                _rechargeUIController.EventOnRechargeWndButtonClick += OnRechargeWndButtonClick;
                _rechargeUIController.EventOnRechargeButtonClick += OnRechargeButtonClick;
                _rechargeUIController.EventOnRechargeBonusItemClick += OnRechargeBonusItemClick;
                _rechargeUIController.EventOnVIPGiftBoxBuyButtonClick += OnVIPGiftBoxBuyButtonClick;
                _rechargeUIController.EventOnVIPGiftBoxItemSpriteClick += OnVIPGiftBoxItemSpriteClick;
            }
            UpdateDynamicDataToView();

            UnblockUIInput();
        }

        /// <summary>
        /// Brings the controller to _mode first, then fills the header, then the panel for that
        /// mode. Each list is built with Init the first time and refreshed with Update after that.
        /// Example: switching to "VIPPrivilege" for the first time calls InitVIPPrivilegeList with
        /// the sprite dictionary; the next refresh calls UpdateVIPPrivilegeList with only the list.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            if (_rechargeUIController.Mode != _mode)
            {
                _rechargeUIController.SwithMode(_mode);
            }

            // The header gets the current VIP level, that level's privilege config, and the total
            // recharged so far, plus the gold balance.
            ConfVIPPrivilege confVIPPrivilege = GameClient.instance.configLoader.GetVIPPrivilege(GameClient.instance.playerContext.VIPLevel);

            // 最外面固定数据

            _rechargeUIController.SetVipLevel(GameClient.instance.playerContext.VIPLevel, confVIPPrivilege, GameClient.instance.playerContext.MallRechargeNumTotal);

            _rechargeUIController.SetTotalGoldValueLabel(GameClient.instance.playerContext.goldMoney);

            switch (_mode)
            {
                case "Recharge":
                    {
                        // 构建充值数据
                        if (!_rechargeUIController.IsRechargeInfoListInited)
                        {
                            _rechargeUIController.InitRechargeInfoList(GameClient.instance.playerContext.MallRechargeInfoList);
                        }
                        else
                        {
                            _rechargeUIController.UpdateRechargeInfoList();
                        }

                        // 构建充值赠送场景的VIP礼包显示

                        if (GameClient.instance.playerContext.MallRechargeNumTotal <= 0)
                        {
                            _rechargeUIController.SetFirstRechargeGiftItemList(GameClient.instance.playerContext.FirstConfRechargeGiftBoxList, _spriteDict);
                        }
                        else
                        {
                            ConfStaticBox confStaticBox = GameClient.instance.playerContext.GetVIPPrivilegeGiftBox(GameClient.instance.playerContext.VIPLevel);

                            _rechargeUIController.SetVIPGiftItemList(GameClient.instance.playerContext.VIPLevel, confStaticBox.Content, _spriteDict);
                        }

                    }
                    break;

                case "VIPPrivilege":
                    {
                        // 构建VIP特权表数据

                        if (!_rechargeUIController.IsVIPPrivilegeListInited)
                        {
                            _rechargeUIController.InitVIPPrivilegeList(GameClient.instance.playerContext.VIPPrivilageList, _spriteDict);
                        }
                        else
                        {
                            _rechargeUIController.UpdateVIPPrivilegeList(GameClient.instance.playerContext.VIPPrivilageList);
                        }
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Leaves for the main scene: the task pauses itself and then starts MainSceneUITask with
        /// no setup delegate.
        /// </summary>
        protected override void OnUIMainUIButtonClick()
        {
            Debug.Log("RechargeUiTaks :: OnUIMainUIButtonClick");
            if (_isUIInputBlock || (state != TaskState.Running))
            {
                return;
            }

            if(state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            Pause();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, null);
        }

        /// <summary>
        /// With a return action, the task pauses and then runs it once. The action is then cleared,
        /// so a later return falls back to opening the mall in "GambleCharacter" mode.
        /// </summary>
        void OnReturnButtonClick()
        {
            Debug.Log("RechargeUiTaks :: OnReturnButtonClick");
            if (_isUIInputBlock || (state != TaskState.Running))
                return;

            PMCommonUtility.PlaySoundWithID("CancelButton");
            if (_returnAction != null)
            {
                Pause();
                _returnAction.Invoke();
                _returnAction = null;
            }
            else
            {
                Pause();
                UITaskManager.Instance.StartUITask<MallUITask>(typeof(MallUITask).Name, delegate(MallUITask uiTask)
                {
                    uiTask.SetupForStart("GambleCharacter");
                });
            }
        }

        /// <summary>
        /// Switches the panel without leaving the task. The new _mode is applied through
        /// UpdateDynamicDataAndView, whose render step calls SwithMode when the controller's Mode
        /// differs.
        /// </summary>
        void OnCheckVIPWndButtonClick()
        {
            Debug.Log("RechargeUiTaks :: OnCheckVIPWndButtonClick");
            if (_isUIInputBlock || (state != TaskState.Running))
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            this._mode = "VIPPrivilege";
            UpdateDynamicDataAndView();
        }

        void OnRechargeWndButtonClick()
        {
            Debug.Log("RechargeUiTaks :: OnRechargeWndButtonClick");
            if (_isUIInputBlock || (state != TaskState.Running))
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            this._mode = "Recharge";
            UpdateDynamicDataAndView();
        }

        /// <summary>
        /// Shows the drop info for the clicked bonus item. The task does not pause or change mode.
        /// </summary>
        void OnRechargeBonusItemClick(RechargeItemUIController ctrl)
        {
            if (_isUIInputBlock || (state != TaskState.Running))
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            UITaskManager.ShowProDropItem(ctrl.VipGiftItemInfo);
        }

        /// <summary>
        /// Input is blocked before either route starts. In the non-SDK route, the onStop delegate
        /// unblocks it. In the SDK route, it is unblocked by a failed order-id query, by the SDK's
        /// end event, or by the server ack.
        /// </summary>
        void OnRechargeButtonClick(RechargeInfoUIController ctrl)
        {
            Debug.Log("RechargeUITask :: OnRechargeButtonClick");

            if (_isUIInputBlock || (state != TaskState.Running))
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
           ConfMallRecharge confMallRecharge = ctrl.ConfRechargeInfo;
           BlockUIInput();

           if (GameClient.instance.preferences.WorkWithPlatformSDK)
           {
               // The chosen recharge is kept in a field because the order-id result arrives later
               // through an event that does not carry it. OnQueryGameServerRechargeOrderIdEnd
               // reads it from here.
               _currRechargeInfo = ctrl.ConfRechargeInfo;
               SDKManager.instance.StartQueryGameServerRechargeOrderId();
           }
           else
           {
               // The completion delegate is attached and RechargeID is set before Start, because
               // StartNetWorking sends RechargeID as soon as the task starts.
               MallRechargeReqNetTask rechargeTask = new MallRechargeReqNetTask();
               rechargeTask.onStop += delegate(Task task)
               {
                   MallRechargeReqNetTask castedTask = task as MallRechargeReqNetTask;
                   UnblockUIInput();
                   if (castedTask.isSuccess)
                   {
                       UpdateDynamicDataToView();

                       Dictionary<string, string> labelName2TextDic = new Dictionary<string, string>();
                       // The first-recharge flag is cleared before the dialog opens, so only the
                       // first success gets the FirstRechargeSucceed text. Only that first dialog
                       // has a button handler: ConfirmButton pauses this task and opens the main
                       // scene set up for the first-recharge mail, and any other button name does
                       // nothing here.
                       if (GameClient.instance.playerContext.IsNextRechargeFirstRecharge)
                       {
                           GameClient.instance.playerContext.IsNextRechargeFirstRecharge = false;
                           labelName2TextDic["RechargeInfoLabel"]
                              = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("FirstRechargeSucceed", string.Empty).Value;
                           UITaskManager.Instance.StartUITask<SimpleFunctionalDlgUITask>(typeof(SimpleFunctionalDlgUITask).Name,
                                                                          delegate(SimpleFunctionalDlgUITask dlgTask)
                                                                          {
                                                                              dlgTask.SetupForStart(SimpleFunctionalDlgUITask.FunctionalDlgType.RechargeSuccessDlg,
                                                                                                    delegate(string buttonName)
                                                                                                    {
                                                                                                        switch (buttonName)
                                                                                                        {
                                                                                                            case "ConfirmButton":
                                                                                                                {
                                                                                                                    Pause();
                                                                                                                    UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name,
                                                                                                                                                                delegate(MainSceneUITask mainUITask)
                                                                                                                                                                {
                                                                                                                                                                mainUITask.SetupForStartFromGettingFirstRechargeMail();
                                                                                                                       
                                                                                                                                                                });

                                                                                                                }
                                                                                                                break;
                                                                                                            default:
                                                                                                                break;
                                                                                                        }

                                                                                                    },
                                                                                                labelName2TextDic);
                                                                          });

                       }
                       else
                       {
                           // Later recharges show RechargeSucceed with no button handler, so the
                           // dialog never sends the player to another screen.
                           labelName2TextDic["RechargeInfoLabel"]
                               = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("RechargeSucceed", string.Empty).Value;
                           UITaskManager.Instance.StartUITask<SimpleFunctionalDlgUITask>(typeof(SimpleFunctionalDlgUITask).Name,
                                                                          delegate(SimpleFunctionalDlgUITask dlgTask)
                                                                          {
                                                                              dlgTask.SetupForStart(SimpleFunctionalDlgUITask.FunctionalDlgType.RechargeSuccessDlg,
                                                                                                    null,
                                                                                                    labelName2TextDic);
                                                                          });

                       }
                   }
                   else
                   {
                       // On failure the message depends on isRelogin: NetTaskFailRelogin when it
                       // is set, RechargeFail otherwise. The view is not refreshed on this path.
                       if (castedTask.isRelogin)
                       {
                           TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                       }
                       else
                       {
                           TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("RechargeFail", string.Empty).Value, 2);
                       }
                   }
               };
               rechargeTask.RechargeID = confMallRecharge.ID;
               rechargeTask.Start();
           }
        }

        /// <summary>
        /// Checks run in order: VIP level, then gold, then a request to buy one unit of the mall
        /// item. The view is left unchanged by the two early exits.
        /// </summary>
        void OnVIPGiftBoxBuyButtonClick(int mallID, int gold, int vipLevel)
        {
            Debug.Log("RechargeUITask :: OnVIPGiftBoxBuyButtonClick");
            if (_isUIInputBlock)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Example: at VIP level 1, a box that needs level 3 shows NotEnoughVIPLevel and sends
            // no request.
            if (GameClient.instance.playerContext.VIPLevel < vipLevel)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NotEnoughVIPLevel", string.Empty).Value, 2);
                return;
            }

            if (GameClient.instance.playerContext.goldMoney < gold)
            {
                // When gold is short, a lack-money box opens with two callbacks. The first sets
                // the mode to "Recharge", opens the gift list task in that mode and re-renders
                // this view; the second only pauses this task.
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, 
                                                                        delegate(LackMoneyMsgBoxUITask task)
                                                                        {
                                                                            task.SetupForStart(
                                                                                            delegate
                                                                                            {
                                                                                                _mode = "Recharge";
                                                                                                UITaskManager.Instance.StartUITask<MallItemGiftListUITask>(typeof(MallItemGiftListUITask).Name,
                                                                                                                                                           delegate(MallItemGiftListUITask uiTask)
                                                                                                                                                           {
                                                                                                                                                               uiTask.SetupForStart(_mode);
                                                                                                                                                           });
                                                                                                UpdateDynamicDataToViewImpl(_mode);
                                                                                            },
                                                                                            delegate
                                                                                            {
                                                                                                Pause();
                                                                                            });
                                                                        });


                return;
            }

            // Input is blocked only after both checks pass, so the early returns above never leave
            // it blocked.
            BlockUIInput();

            MallItemBuyReqNetTask netTask = new MallItemBuyReqNetTask();
            netTask.MallItemID = mallID;
            netTask.PurchaseCount = 1;
            // Both outcomes unblock input and refresh the data and view. Success also shows
            // MallItemGiftBuySucceed, and failure shows a relogin or general network message.
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();
                MallItemBuyReqNetTask castedTask = task as MallItemBuyReqNetTask;
                if (castedTask.isSuccess)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MallItemGiftBuySucceed", string.Empty).Value, 2);
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (castedTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                    UpdateDynamicDataAndView();
                    return;
                }
            };
            netTask.Start();
        }

        /// <summary>
        /// The preview list is built inside the setup delegate, one ProDropItemInfo per box entry,
        /// copying type (as int), id and count.
        /// </summary>
        void OnVIPGiftBoxItemSpriteClick(List<StaticBoxContent> staticBoxList)
        {
            Debug.Log("RechargeUITask :: OnVIPGiftBoxItemSpriteClick");
            if (_isUIInputBlock)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            UITaskManager.Instance.StartUITask<GiftPreviewUITask>(typeof(GiftPreviewUITask).Name, delegate(GiftPreviewUITask task)
            {
                List<ProDropItemInfo> previewGiftInfoList = new List<ProDropItemInfo>();
                foreach (StaticBoxContent box in staticBoxList)
                {
                    previewGiftInfoList.Add(new ProDropItemInfo(){Type = (int)box.Type, Id = box.Id, Num = box.Num});
                }
                task.SetupForStart(previewGiftInfoList);
            });
        }

        /// <summary>
        /// A ret of 0 means the game server issued an order id, which is then passed to the SDK
        /// payment together with the stored recharge's id, gold amount and cost. Input stays
        /// blocked until OnSDKRechargeEnd. Any other ret unblocks input and shows a tip.
        /// </summary>
        void OnQueryGameServerRechargeOrderIdEnd(int ret, string gameOrderId)
        {
            if (ret == 0)
            {
                Debug.Log(string.Format("OnQueryGameServerRechargeOrderIdEnd ok {0} {1}", ret, gameOrderId));
                SDKManager.instance.StartSDKRecharge(_currRechargeInfo.ID, _currRechargeInfo.RechargeGoldNum, _currRechargeInfo.RMBCostNum, gameOrderId);
            }
            else
            {
                UnblockUIInput();

                Debug.LogError(string.Format("OnQueryGameServerRechargeOrderIdEnd fail {0} {1}", ret, gameOrderId));
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnQueryGameServerRechargeOrderIdEndFail", "OnQueryGameServerRechargeOrderIdEndFail").Value, 2);
            }
        }

        /// <summary>
        /// Input is unblocked for every result. No success message is shown here: for Ok and
        /// Submitted the player only sees a result once the server ack reaches OnMallRechargeAck.
        /// NotLogin shows a tip, and the error results are only logged.
        /// </summary>
        void OnSDKRechargeEnd(SDKManager.SDKRechargeRet ret)
        {
            Debug.Log(string.Format("OnSDKRechargeEnd {0}", ret));

            UnblockUIInput();

            switch (ret)
            {
                case SDKManager.SDKRechargeRet.Ok:
                    {
                        // 在收到游戏服务器返回的信件包通知才提示成功
                    }
                    break;
                case SDKManager.SDKRechargeRet.CancelByPlayer:
                    {
                        // 玩家取消了充值
                    }
                    break;
                case SDKManager.SDKRechargeRet.NetworkError:
                    {
                        // 网络错误
                        Debug.LogError(string.Format("OnSDKRechargeEnd {0}", ret));
                    }
                    break;
                case SDKManager.SDKRechargeRet.ServerReturnError:
                    {
                        //服务器返回了错误信息,如签名不正确之类
                        Debug.LogError(string.Format("OnSDKRechargeEnd {0}", ret));
                    }
                    break;
                case SDKManager.SDKRechargeRet.Submitted:
                    {
                        // 充值已提交，等待服务器回应
                        // 在收到游戏服务器返回的信件包通知才提示成功
                    }
                    break;
                case SDKManager.SDKRechargeRet.NotLogin:
                    {
                        // 未登录
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NotLoginToPay", "NotLoginToPay").Value, 2);
                    }
                    break;
                case SDKManager.SDKRechargeRet.OthersError:
                    {
                        // 其他错误
                        Debug.LogError(string.Format("OnSDKRechargeEnd {0}", ret));
                    }
                    break;
            }
        }

        /// <summary>
        /// In SDK mode the server's ack finishes the recharge. It unblocks input, refreshes the
        /// view only while Running, and opens the same first-recharge or normal success dialog as
        /// the non-SDK route; a non-zero Result shows RechargeFail.
        /// </summary>
        void OnMallRechargeAck(MallRechargeAck msg)
        {
            Debug.Log(string.Format("OnMallRechargeAck {0}", msg.Result, msg.VIPLevel, msg.RechargeNum));

            UnblockUIInput();

            if (msg.Result == 0)
            {
                // 充值有的可能会弹网络通讯任务，所以加这个判断
                if (state == TaskState.Running)
                {
                    UpdateDynamicDataToView();
                }

                Dictionary<string, string> labelName2TextDic = new Dictionary<string, string>();
                if (GameClient.instance.playerContext.IsNextRechargeFirstRecharge)
                {
                    GameClient.instance.playerContext.IsNextRechargeFirstRecharge = false;
                    labelName2TextDic["RechargeInfoLabel"]
                      = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("FirstRechargeSucceed", string.Empty).Value;
                    UITaskManager.Instance.StartUITask<SimpleFunctionalDlgUITask>(typeof(SimpleFunctionalDlgUITask).Name,
                                                                    delegate(SimpleFunctionalDlgUITask dlgTask)
                                                                    {
                                                                        dlgTask.SetupForStart(SimpleFunctionalDlgUITask.FunctionalDlgType.RechargeSuccessDlg,
                                                                                              delegate(string buttonName)
                                                                                              {
                                                                                                  switch (buttonName)
                                                                                                  {
                                                                                                      case "ConfirmButton":
                                                                                                          {

                                                                                                              Pause();
                                                                                                              UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name,
                                                                                                                                                          delegate(MainSceneUITask mainUITask)
                                                                                                                                                          {
                                                                                                                                                              mainUITask.SetupForStartFromGettingFirstRechargeMail();
                                                                                                                                                          });

                                                                                                          }
                                                                                                          break;
                                                                                                      default:
                                                                                                          break;
                                                                                                  }

                                                                                              },
                                                                                          labelName2TextDic);
                                                                    });
                }
                else
                {
                    labelName2TextDic["RechargeInfoLabel"]
                        = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("RechargeSucceed", string.Empty).Value;
                    UITaskManager.Instance.StartUITask<SimpleFunctionalDlgUITask>(typeof(SimpleFunctionalDlgUITask).Name,
                                                                        delegate(SimpleFunctionalDlgUITask dlgTask)
                                                                        {
                                                                            dlgTask.SetupForStart(SimpleFunctionalDlgUITask.FunctionalDlgType.RechargeSuccessDlg,
                                                                                                    null,
                                                                                                    labelName2TextDic);
                                                                        });
                }
            }
            else
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("RechargeFail", string.Empty).Value, 2);
            }

        }


        /// <summary>
        /// The panel being shown. It is set by SetupForStart, by the two window buttons and by the
        /// lack-money callback, and compared with the controller's Mode on each render.
        /// </summary>
        private string _mode;
        /// <summary>
        /// Runs at most once: OnReturnButtonClick clears it right after invoking it.
        /// </summary>
        private System.Action _returnAction;
        /// <summary>
        /// Written only on the SDK route, just before the order-id query whose result reads it.
        /// </summary>
        private ConfMallRecharge _currRechargeInfo;
        #endregion 
    }

    /// <summary>
    /// Wraps one recharge request on connection index 0 with a waiting timeout of 8. It listens for
    /// the mall recharge ack while registered, sends RechargeID when networking starts, and treats
    /// only Result 0 as success.
    /// </summary>
    class MallRechargeReqNetTask : NetworkTransactionTask
    {
        public MallRechargeReqNetTask() : base(typeof(MallRechargeReqNetTask).Name,
                                                0/*_connIdx=0*/,
                                                8 /*waitingTimeout*/)
        { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMallRechargeAck += OnMallRechargeAck;
        }

        /// <summary>
        /// The ack listener is removed before the base teardown, the reverse of the order it was
        /// added in RegisterNetworkEvent.
        /// </summary>
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMallRechargeAck -= OnMallRechargeAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMallRechargeReq(RechargeID);
        }

        /// <summary>
        /// The ack is kept in Ack, and success is set before Stop, so onStop callbacks such as the
        /// one in OnRechargeButtonClick read the final isSuccess.
        /// </summary>
        void OnMallRechargeAck(MallRechargeAck ack)
        {
            this.Ack = ack;
            this.isSuccess = (this.Ack.Result == 0);
            this.Stop();
        }

        public int RechargeID { get; set; }
        public MallRechargeAck Ack { get; private set; }

    }

    /// <summary>
    /// Wraps one mall item list request for a single item type, with the same connection index and
    /// timeout as the recharge request.
    /// </summary>
    class MallItemListReqNetTask : NetworkTransactionTask
    {
        public MallItemListReqNetTask(MallItemType type)
            : base(typeof(MallItemListReqNetTask).Name,
                   0/*_connIdx=0*/,
                   8 /*waitingTimeout*/)
        {
            Type = type;
        }

        public MallItemType Type { get; private set; }

        public MallItemListAck Ack { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMallItemListAck += OnMallItemListAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMallItemListAck -= OnMallItemListAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMallItemListReq(Type);
        }

        /// <summary>
        /// Any ack counts as success: its contents are stored in Ack but not checked.
        /// RechargeUITask waits only for the stop and reads neither Ack nor isSuccess.
        /// </summary>
        void OnMallItemListAck(MallItemListAck ack)
        {
            this.Ack = ack;
            this.isSuccess = true;
            this.Stop();
        }

    }

}
