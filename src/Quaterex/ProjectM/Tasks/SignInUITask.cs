/*
 * Shows a seven-day sign-in reward panel built from the player's sign-in list and the sign-in
 * config, and claims the current day's reward. Loading follows the base task flow:
 * StartLoadLayerRes opens the layer, CollectAllSpriteForLoadDynamicRes gathers every reward sprite
 * into the shared sprite dictionary, and OnLoadResComplete wires the controller events and fills
 * the view, which reads those sprites back by name. A get-button press runs
 * PlayerSignInRewardReqNetTask, whose acknowledgement marks today as signed before this task
 * refreshes the view and opens GetItemUITask with the drops. User guides tied to this task are
 * launched on load or on click, and a one-shot end handler pauses the guide task.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    public class SignInUITask : UITaskBase
    {
        /// <summary>
        /// Mirrors the base member boc; the click handlers ignore presses while it is true.
        /// </summary>
        bool blockButton { get { return boc; } }
        /// <summary>
        /// Set during a view update when a day is offered for claiming, so at most one day is
        /// offered; only OnPause resets it, so later refreshes before a pause offer no day.
        /// </summary>
        private bool signInOnce;
        
        #region public event

        /// <summary>
        /// Raised after a successful reward claim, before the reward popup opens and the view
        /// refreshes.
        /// </summary>
        public event Action EventOnSignInStateUpdate;

        #endregion

        /// <summary>
        /// One-shot handler that OnUserGuideEnd runs and clears; it is armed after a guide is
        /// launched and dropped on pause or stop so it does not outlive the view.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        public SignInUITask()
            : base(typeof(SignInUITask).Name)
        { }
        
        protected override bool OnStart()
        {
            Debug.Log("SignInUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("SignInUITask::OnStop");
            base.OnStop();

            // The controller is assigned in OnLoadResComplete, so it can still be null if the task
            // stops before its layer finished loading.
            if(_signInUIController != null)
            {
                _signInUIController.ClearContext();
            }
            eventOnUserGuideEnd = null;
        }

        protected override bool OnResume()
        {
            Debug.Log("SignInUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("SignInUITask::OnPause");
            // Cleared so the next refresh after resuming can offer an unclaimed day again.
            signInOnce = false;
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            Debug.Log("SignInUITaskMallUITask::StartLoadLayerRes");
            
            SceneManager sceneManager = SceneManager.instance;
            // The layer is reused if it already exists; OnLayerLoadFinished removes this
            // subscription once loading succeeds.
            _uiLayer = sceneManager.FindOrCreateLayer("SignInItemUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("SignInItemUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // Expects at least seven sign-in entries; each entry's day selects a config record
            // whose rewards supply the sprite names.
            List<ProSignInInfo> infoList = GameClient.instance.playerContext.SigInInfoList;
            if (infoList != null)
            {
                //签到信息
                for (int i = 1; i <= 7; i++)
                {
                    // i runs from 1 to 7, so entries 0 through 6 are read.
                    ConfSignInInfo confInfo = LogicDataHelper.ConfigDataLoader.GetSignInInfo(infoList[i - 1].SignInDay);
                    List<SignInInfoContent> contentList = confInfo.Content;
                    foreach (SignInInfoContent content in contentList)
                    {
                        string spriteName = null;
                        string desc = null;
                        bool isFragmentItem = false;
                        if (content.Type == ItemType.ItemType_Card)
                        {
                            // Cards need two sprites: the long picture for the day slot and the
                            // normal picture for the gift preview; UpdateDynamicDataToViewImpl
                            // reads both from _spriteDict, so every name used there must be added
                            // here.
                            PlayerContext.GetDetailLongPicFromCardID(content.Id, out spriteName, out desc);
                            // ContainsKey keeps Add from throwing when two rewards share a sprite;
                            // empty names are skipped.
                            if (!string.IsNullOrEmpty(spriteName) && !spriteDict.ContainsKey(spriteName))
                            {
                                spriteDict.Add(spriteName, new SpriteInfo(spriteName));
                            }
                            PlayerContext.GetDetailNormalPicFromCardID(content.Id, out spriteName, out desc);
                            if (!string.IsNullOrEmpty(spriteName) && !spriteDict.ContainsKey(spriteName))
                            {
                                spriteDict.Add(spriteName, new SpriteInfo(spriteName));
                            }
                        }
                        else
                        {
                            // Other item types yield a single sprite name, the same one the view
                            // later looks up.
                            PlayerContext.GetDetailFromItemIdAndType(content.Type, content.Id, out spriteName, out desc, ref isFragmentItem);
                            if (!string.IsNullOrEmpty(spriteName) && !spriteDict.ContainsKey(spriteName))
                            {
                                spriteDict.Add(spriteName, new SpriteInfo(spriteName));
                            }
                        }
                    }
                }
            }
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("SignInUITaskMallUITask::OnLayerLoadFinished");
            // Only a successful load of this layer while the task is not stopped detaches the
            // handler; every event still reaches the base class.
            if (layerName == _uiLayer.name && (eventName == ScreenLayerEvent.LoadOk) && state != TaskState.Stopped)
            {
                // Removes a handler equal to this task's OnLayerLoadFinished, since delegates
                // compare by target and method.
                _uiLayer.events -= new ScreenLayerDelegate(OnLayerLoadFinished);
            }
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("SignInUITask::OnLoadResComplete");

            SceneManager sceneManager = SceneManager.instance;
            // The layer is pushed onto the scene stack on every load completion, before the view
            // is filled.
            sceneManager.PushStack(_uiLayer);

            // Controller lookup and event wiring happen only the first time, so a later load does
            // not attach the handlers twice.
            if (_signInUIController == null)
            {
                // Passing true includes inactive children in the search; the first match is used.
                SignInUIController[] controllers = _uiLayer.GetComponentsInChildren<SignInUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new Exception("ShopUIController can not find");
                }

                _signInUIController = controllers[0];
                _signInUIController.EventOnCloseButtonClik += OnCloseButtonClick;
                // Every day slot forwards its get button and its three item icons to this task.
                for (int i = 0; i < _signInUIController.SignInItemUIControllerList.Count; i++)
                {
                    _signInUIController.SignInItemUIControllerList[i].EventOnGetButtonClick += OnGetButtonClick;
                    _signInUIController.SignInItemUIControllerList[i].ItemSprite1.EventOnItemButtonClick += OnItemButtonClick;
                    _signInUIController.SignInItemUIControllerList[i].ItemSprite2.EventOnItemButtonClick += OnItemButtonClick;
                    _signInUIController.SignInItemUIControllerList[i].ItemSprite3.EventOnItemButtonClick += OnItemButtonClick;
                }
            }

            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        /// <summary>
        /// Rebuilds the seven day slots and the precious gift panel, then checks for a user guide
        /// tied to this task. Sprites are read from _spriteDict by the names
        /// CollectAllSpriteForLoadDynamicRes stored, so both must take the same branches per reward
        /// type. OnGetButtonClick also calls this directly after a successful claim.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _signInUIController.EnableAllScrollView();

            List<ProSignInInfo> levelInfoList = GameClient.instance.playerContext.SigInInfoList;
            if (levelInfoList != null)
            {
                // Slot i shows entry i, so the list must hold at least seven entries.
                for (int i = 0; i < 7; i++)
                {
                    ConfSignInInfo confInfo = LogicDataHelper.ConfigDataLoader.GetSignInInfo(levelInfoList[i].SignInDay);
                    if (confInfo == null)
                    {
                        Debug.LogError("Get SignInInfo Conf Fail");
                    }
                    List<SignInInfoContent> contentList = confInfo.Content;

                    int lastIndex = 0;
                    // Icons are filled from the reward list in order and icons beyond the reward
                    // count are hidden. Example: two rewards and three icons show icons 0 and 1
                    // and hide icon 2.
                    for (int j = 0; j < _signInUIController.SignInItemUIControllerList[i].ItemSpriteList.Length; j++)
                    {
                        SignInItemInfoUIController signInItemInfoUIController = _signInUIController.SignInItemUIControllerList[i].ItemSpriteList[j];
                        if (j < contentList.Count)
                        {
                            SignInInfoContent content = contentList[j];
                            string spriteName = null;
                            string desc = null;
                            bool isFragmentItem = false;
                            // A card reward switches the slot to the Day7 layout and shows the
                            // card's long picture; other rewards use the Day layout with an icon,
                            // count and fragment flag.
                            if (content.Type == ItemType.ItemType_Card)
                            {
                                _signInUIController.SignInItemUIControllerList[i].SwitchMode("Day7");
                                PlayerContext.GetDetailLongPicFromCardID(content.Id, out spriteName, out desc);
                                _signInUIController.SignInItemUIControllerList[i].SetCardInfo(desc, _spriteDict[spriteName]);
                            }
                            else
                            {
                                _signInUIController.SignInItemUIControllerList[i].SwitchMode("Day");
                                PlayerContext.GetDetailFromItemIdAndType(content.Type, content.Id, out spriteName, out desc, ref isFragmentItem);
                                signInItemInfoUIController.gameObject.SetActive(true);
                                // This item info is what OnItemButtonClick later passes to
                                // ShowProDropItem.
                                ProDropItemInfo itemInfo = new ProDropItemInfo();
                                itemInfo.Id = content.Id;
                                itemInfo.Type = (int)content.Type;
                                signInItemInfoUIController.UpdateItemInfo(confInfo.Day, desc, _spriteDict[spriteName], (int)content.Num, itemInfo, isFragmentItem);
                            }
                        }
                        else
                        {
                            signInItemInfoUIController.gameObject.SetActive(false);
                        }
                    }

                    // A slot is claimable only if the player has not signed in today, its entry is
                    // unsigned, and no earlier slot was marked claimable. Example: entries 0 and 1
                    // signed, 2 to 6 unsigned, not signed today: only slot 2 gets true.
                    bool canSignInToday = false;
                    if (GameClient.instance.playerContext.HasSignInToday)
                    {
                        canSignInToday = false;
                    }
                    else if (!levelInfoList[i].HasSignIn && !signInOnce)
                    {
                        canSignInToday = true;
                        signInOnce = true;
                    }
                    else
                    {
                        canSignInToday = false;
                    }
                    if (levelInfoList[i].HasSignIn)
                    {
                        lastIndex = i;
                    }
                    // lastIndex is reset to 0 for every slot, so lastSignIn is true when this
                    // entry is signed and also for slot 0. Example: unsigned slot 3 gives 0 >= 3,
                    // false; unsigned slot 0 gives 0 >= 0, true.
                    bool lastSignIn = (lastIndex >= i);
                    _signInUIController.SignInItemUIControllerList[i].ActiveGet(canSignInToday, lastSignIn);

                    //神秘大礼领取
                    if (confInfo.IsPreciousGift)
                    {
                        // For a precious-gift day only the last reward fills the gift panel;
                        // earlier rewards pass through this loop without effect.
                        for (int j = 0; j < contentList.Count; j++)
                        {
                            SignInInfoContent content = contentList[j];
                            string spriteName = null;
                            string desc = null;
                            bool isFragmentItem = false;
                            if (j == contentList.Count - 1)//最后一个为神秘大礼
                            {
                                if (content.Type == ItemType.ItemType_Card)
                                {
                                    // Card gift: the panel switches to Card mode and gets a level
                                    // 1 card wrapped as a ClientCardInfo plus the normal picture,
                                    // while the day slot gets the long picture.
                                    _signInUIController.UpdateMode("Card");
                                    PlayerContext.GetDetailLongPicFromCardID(content.Id, out spriteName, out desc);
                                    _signInUIController.SignInItemUIControllerList[i].SetCardInfo(desc, _spriteDict[spriteName]);
                                    ProCardInfo proCardInfo = new ProCardInfo();
                                    proCardInfo.CardId = content.Id;
                                    proCardInfo.Level = 1;
                                    ClientCardInfo clientCardInfo = new ClientCardInfo(proCardInfo);
                                    PlayerContext.GetDetailNormalPicFromCardID(content.Id, out spriteName, out desc);
                                    _signInUIController.UpdateSupperGift(clientCardInfo, _spriteDict[spriteName]);
                                }
                                else
                                {
                                    //物品
                                    string itemName = string.Empty;
                                    string itemDesc = string.Empty;
                                    // Name and description come from the kongfu, equip or general
                                    // item config, chosen by type; if the general item record is
                                    // missing, both stay empty.
                                    if (content.Type == ItemType.ItemType_Kongfu)
                                    {
                                        ConfKongfu confItem = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(content.Id);
                                        itemName = confItem.Name;
                                        itemDesc = confItem.DetailDesc;
                                    }
                                    else if (content.Type == ItemType.ItemType_Equip)
                                    {
                                        ConfEquip confItem = LogicDataHelper.ConfigDataLoader.GetEquipInfo(content.Id);
                                        itemName = confItem.Name;
                                        itemDesc = confItem.DetailDesc;
                                    }
                                    else
                                    {
                                        ConfItem confItem = LogicDataHelper.ConfigDataLoader.GetItemInfo(content.Id);
                                        if (confItem != null)
                                        {
                                            itemName = confItem.Name;
                                            itemDesc = confItem.DetailDesc;
                                        }
                                    }

                                    _signInUIController.UpdateMode("Item");
                                    PlayerContext.GetDetailFromItemIdAndType(content.Type, content.Id, out spriteName, out desc, ref isFragmentItem);
                                    _signInUIController.UpdateSupperGift(itemName, itemDesc, _spriteDict[spriteName]);
                                }
                            }
                        }
                    }
                }
            }

            // The guide location is derived from this task's type name; a guide flagged to start
            // on UI loading is launched with callbacks that disable the scroll views, block input
            // and unblock input.
            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(SignInUITask).Name));
            if (userGuideData != null && userGuideData.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData,
                        () =>
                        {
                            _signInUIController.DisableAllScrollView();
                        },
                        () =>
                        {
                            BlockUIInput();
                        },
                        () =>
                        {
                            UnblockUIInput();
                        });

                // Uses +=, so each refresh that launches the guide adds another handler;
                // OnUserGuideEnd runs them all once and then clears them.
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        #region private
        /// <summary>
        /// Counts entries with HasSignIn. Example: flags true, true, false, false, false, false,
        /// false give 2.
        /// </summary>
        private int GetSignInDay()
        {
            int day = 0;

            List<ProSignInInfo> infoList = GameClient.instance.playerContext.SigInInfoList;
            foreach (ProSignInInfo signInInfo in infoList)
            {
                if (signInInfo.HasSignIn)
                {
                    day++;
                }
            }
            return day;
        }

        private void OnCloseButtonClick()
        {
            Debug.Log("SignInUITask :: OnCloseButtonClick");
            // Presses are ignored when blockButton is set or the task is not running.
            if (blockButton || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");
            // Ends any active guide step before pausing; the pause then also clears signInOnce and
            // the guide handler.
            OnUserGuideEnd();
            Pause();
        }
        
        private void OnGetButtonClick(int day)
        {
            if (blockButton || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Input stays blocked until the request task stops, whatever its outcome, since the
            // stop handler unblocks first.
            BlockUIInput();

            PlayerSignInRewardReqNetTask netTask = new PlayerSignInRewardReqNetTask();
            // The handler reads isSuccess and DropInfoList, which OnPlayerSignInRewardAck sets
            // before calling Stop.
            netTask.onStop += (Task task) =>
            {
                UnblockUIInput();
                PlayerSignInRewardReqNetTask returnTask = task as PlayerSignInRewardReqNetTask;
                if (returnTask.isSuccess)
                {
                    // Listeners hear of the claim before the reward popup starts and the view
                    // refreshes; HasSignInToday is already true by then, so the refresh offers no
                    // day.
                    if (EventOnSignInStateUpdate != null)
                    {
                        EventOnSignInStateUpdate();
                    }

                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getitemTask) =>
                    {
                        getitemTask.SetupForStart(returnTask.DropInfoList);
                    });
                    UpdateDynamicDataToViewImpl();
                }
                else if (returnTask.isRelogin)
                {
                    // A relogin result and any other failure show different string-table messages.
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                }
            };
            netTask.Start();
        }

        void OnItemButtonClick(SignInItemInfoUIController siginInItemInfoUICtrl)
        {
            // Shows details for the item info stored on the icon during the view update.
            UITaskManager.ShowProDropItem(siginInItemInfoUICtrl.ItemInfo);
        }

        /// <summary>
        /// Pauses the guide task when the guide parameter is GetItemForSignInUI, runs and clears
        /// the one-shot end handler, then launches a click-activated guide for this location if one
        /// is configured and arms the handler again. Clearing before the new launch keeps the new
        /// handler from firing at once.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (UserGuideUITask.GetUserGuideParamInfo() == "GetItemForSignInUI")
            {
                UITaskManager.Instance.PauseUITask("UserGuideUITask");
            }

            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData confUserGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(SignInUITask).Name));
            if (confUserGuideData != null && confUserGuideData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(confUserGuideData,
                        null,
                        () =>
                        {
                            BlockUIInput();
                        },
                        () =>
                        {
                            UnblockUIInput();
                        });

                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }
        #endregion

        /// <summary>
        /// Backed by the base _uiCtrl; reads as null when that holds another controller type.
        /// </summary>
        protected SignInUIController _signInUIController
        {
            get { return _uiCtrl as SignInUIController; }
            set { _uiCtrl = value; }
        }
    }

    #region protocol
    /// <summary>
    /// Claims today's sign-in reward: it listens for the acknowledgement while registered, sends
    /// the request on start, and stops once the reply arrives.
    /// </summary>
    internal class PlayerSignInRewardReqNetTask : NetworkTransactionTask
    {
        public List<ProDropItemInfo> DropInfoList;

        public PlayerSignInRewardReqNetTask()
            : base(typeof(PlayerSignInRewardReqNetTask).Name)
        { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPlayerSignInRewardAck += OnPlayerSignInRewardAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            base.UnregisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPlayerSignInRewardAck -= OnPlayerSignInRewardAck;
        }
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSignInRewardReq();
        }

        void OnPlayerSignInRewardAck(PlayerSignInRewardAck ack)
        {
            // Only RESULT_OK counts as success and marks today as signed in the player context;
            // the drop list is stored either way.
            isSuccess = ack.Result == (int)ResultCode.RESULT_OK;
            if (isSuccess)
            {
                GameClient.instance.playerContext.HasSignInToday = true;
            }
            DropInfoList = ack.DropInfo;
            // Stop runs after both fields are set, so the caller's stop handler sees the final
            // result.
            Stop();
        }
    }
    #endregion
}
