/*
 * Drives the guild detail screen as a UI task: it loads a layer, finds one
 * GuildDetailInfoUIController in it, subscribes to that controller's buttons, and fills the view
 * from the guild data held in GameClient.instance.playerContext.GuildCtx. Input only flows while
 * the task is Running and the UI block flag is clear; handlers that send a network request clear
 * the flag again in the request's onStop callback. Member actions run in two steps: a detail
 * button records the wanted GuildTitle in mGuildTitle and opens the confirmation tip, and the
 * tip's confirm handler reads it back to build the request. Successful requests either redraw the
 * view or pause this task and start the next screen, such as the guild list, the shop or a
 * member's battle team.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
namespace Quaterex.ProjectM.Tasks
{
    public class GuildDetailInfoUITak : PipePoweredUITaskBase
    {
        /// <summary>
        /// Every button handler below returns early while this is true or the task is not Running;
        /// the network callbacks set it back to false.
        /// </summary>
        bool isUIBlocked { get { return boc; } set { boc = value; } }
        /// <summary>
        /// Selects what UpdateDynamicDataToViewImpl draws: "DetailInfo" or "ShowMemberInfo". Any
        /// other value, including null when SetupForStart was never called, reaches the default
        /// branch and only logs an error.
        /// </summary>
        private string _mode;
        /// <summary>
        /// Member taken from the last member-row click, and shown again when the view is redrawn in
        /// "ShowMemberInfo" mode.
        /// </summary>
        private ProGuildMemberInfo _proGuildMemberInfo;
        /// <summary>
        /// Title chosen by the last promotion, demotion, demise or fire button. It stays set while
        /// the confirmation tip is open and is read by the confirm handler, so every path that
        /// opens that tip for a member action must assign it first.
        /// </summary>
        private GuildTitle mGuildTitle;
        private PlayerContext _playerContext;


        public GuildDetailInfoUITak():base(typeof(GuildDetailInfoUITak).Name)
        {

        }

        /// <summary>
        /// Static, so it is shared by every instance of this task. Nothing in this class fills it;
        /// the member-check flow passes it to BattleTeamUITask after the observe request succeeds.
        /// </summary>
        public static List<ProBattleSlotInfo> proBattleSlotInfoList = new List<ProBattleSlotInfo>();

        /// <summary>
        /// Used as the setup callback of StartUITask in this file, so the mode is in place before
        /// the task starts and loads its view.
        /// </summary>
        public void SetupForStart(string mode)
        {
            _mode = mode;
        }

        protected override bool OnStart()
        {
            Debug.Log("GuildUITak::OnStart");
            return base.OnStart();
        }
        
        protected override void OnStop()
        {
            Debug.Log("GuildUITak::OnStop");
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("GuildUITak::OnResume");
            return base.OnResume();
        }

        /// <summary>
        /// Clears the controller's view when another task takes over, which happens before every
        /// screen switch made here through Pause().
        /// </summary>
        protected override void OnPause()
        {
            Debug.Log("GuildUITak::OnPause");
            if (_guildDetailInfoUIController != null)
            {
                _guildDetailInfoUIController.HideAndClean();
            }
            base.OnPause();
        }
        
        /// <summary>
        /// The layer is assigned through _guildListUILayer, which writes the base _uiLayer that
        /// OnLoadResComplete later pushes and searches.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneManager = SceneManager.instance;
            _guildListUILayer = sceneManager.FindOrCreateLayer("GuildDetailInfoUIPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("GuildDetailInfoUIPrefab") });
            // The base task's callback is attached to the layer's event, so it learns when the
            // prefab has finished loading.
            _guildListUILayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Runs after the layer resources are ready. It pushes the layer, binds the controller
        /// once, draws the data, then unblocks input, in that order, so no click reaches a handler
        /// before the view is filled.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("GuildUITak::OnLoadResComplete");
            SceneManager.instance.PushStack(_uiLayer);
            // The null check keeps the handlers from being subscribed twice when resources
            // complete again for the same task instance.
            if (_guildDetailInfoUIController == null)
            {
                // Inactive children are searched too (argument true), and only the first
                // controller found is used.
                GuildDetailInfoUIController[] controllerArray = _uiLayer.GetComponentsInChildren<GuildDetailInfoUIController>(true);
                if (controllerArray.Length == 0)
                {
                    // A missing controller stops the load with an exception instead of leaving a
                    // task that has no view.
                    throw new Exception("GuildUIController can not find");
                }
                _guildDetailInfoUIController = controllerArray[0];
                _guildDetailInfoUIController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _guildDetailInfoUIController.EventOnExplainButtonClick += OnExplainButtonClick;
                _guildDetailInfoUIController.GuildExplainRoot.EventOnCloseButtonClick +=
                    GuildExplainRoot_EventOnCloseButtonClick;
                _guildDetailInfoUIController.EventOnGuildAnnouncementButtonClick += OnGuildAnnouncementButtonClick;
                _guildDetailInfoUIController.EventOnGuildDismissButtonClick += OnGuildDismissButtonClick;
                _guildDetailInfoUIController.EventOnGuildLogButtonClick += OnGuildLogButtonClick;
                _guildDetailInfoUIController.EventOnGuildMemberInfoUIButtonClick += OnGuildMemberInfoUIButtonClick;
                _guildDetailInfoUIController.EventOnGuildResignButtonClick += OnGuildResignButtonClick;
                _guildDetailInfoUIController.EventOnGuildTabItemClick += OnGuildTabItemClick;
                _guildDetailInfoUIController.EventOnShopTabItemClick += OnShopTabItemClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnBFireButtonClick += OnMemberDetailInfoBFireButtonClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnCheckButtonClick += OnMemberDetailInfoCheckButtonClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnCloseButtonClick += OnMemberDetailInfoCloseButtonClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnDemiseButtonClick += OnMemberDetailInfoDemiseButtonClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnDemotionButtonClick += OnMemberDetailInfoDemotionButtonClick;
                _guildDetailInfoUIController.GuildMemberDetailInfoRoot.EventOnPromotionButtonClick += OnMemberDetailInfoPromotionButtonClick;
                _guildDetailInfoUIController.GuildMemberPromotionTipRoot.EventOnConfirmButtonClick += GuildMemberPromotionTipRoot_EventOnConfirmButtonClick;
                _guildDetailInfoUIController.GuildMemberPromotionTipRoot.EventOnCancelButtonClick += GuildMemberPromotionTipRoot_EventOnCancelButtonClick;
                _guildDetailInfoUIController.GuildAnnouncementChangerUIRoot.EventOnConfirmButton += GuildAnnouncementChangerUIRoot_EventOnConfirmButton;
                _guildDetailInfoUIController.GuildAnnouncementChangerUIRoot.EventOnCloseButtonClick += GuildAnnouncementChangerUIRoot_EventOnCloseButtonClick;
                _guildDetailInfoUIController.GuildLogRoot.EventOnCloseButtonClick += GuildLogRoot_EventOnCloseButtonClick;
            }
            // _storedUpdateViewParam comes from the base class and is passed through unchanged to
            // the view update.
            UpdateDynamicDataToView(_storedUpdateViewParam);
            UnblockUIInput();
        }

        /// <summary>
        /// Treats GuildCtx.needLoadRes as a one-shot flag: the first call after it is set returns
        /// true and clears it, and later calls return false until something sets it again.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            if (GameClient.instance.playerContext.GuildCtx.needLoadRes)
            {
                GameClient.instance.playerContext.GuildCtx.needLoadRes = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always false, so the base class never refreshes a data cache for this task.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        /// <summary>
        /// Gathers one sprite per distinct detail icon of the members' battle-team cards. With no
        /// guild detail loaded it adds nothing.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            if (playerContext.GuildCtx.proGuildDetailInfo != null)
            {
                foreach (var info in playerContext.GuildCtx.proGuildDetailInfo.MemberList)
                {
                    int cardId = info.BattleTeamCardId;
                    // Only the normal picture is used; iconDetailPicList is filled by the call but
                    // never read.
                    string iconDetailNormalPic=null,iconDetailPicList=null;
                    PlayerContext.GetDetailIconPicFromCardID(cardId,out iconDetailNormalPic,out iconDetailPicList);
                    if (iconDetailNormalPic != null) {
                        // Two members whose cards share an icon produce the same key, and the
                        // second is skipped rather than added twice, which Dictionary.Add would
                        // reject.
                        if (!spriteDict.ContainsKey(iconDetailNormalPic))
                        {
                            spriteDict.Add(iconDetailNormalPic, new SpriteInfo(iconDetailNormalPic));
                        }
                    }
                    else
                    {
                        // A card with no icon is logged and skipped, and the rest of the members
                        // are still collected.
                        Debug.LogError("GuildUITask::CollectAllSpriteForLoadDynamicRes GetDetailNormalPicFromCardID fail BattleTeamCardId = " + cardId);
                    }
                    
                }
            }
        }

        /// <summary>
        /// The param argument is not used; _mode alone decides the content.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            switch (_mode)
            {
                case "ShowMemberInfo":
                    ShowDetailAndMemberList();
                    // "ShowMemberInfo" first draws the full list and then opens the stored
                    // member's detail on top of it.
                    _guildDetailInfoUIController.ShowMemberInfo(_proGuildMemberInfo,_spriteDict);
                    // The panel on the controller is refreshed after the member info is shown.
                    _guildDetailInfoUIController.transform.GetComponent<UIPanel>().Refresh();
                    break;
                case "DetailInfo":
                    ShowDetailAndMemberList();
                    break;
                default:
                    Debug.LogError("GuildDetailInfoUITask::UpdateDynamicDataToViewImpl   mode Error");
                    break;
            }
            
        }

        /// <summary>
        /// Sorts the member list in place, so the order also changes in the shared GuildCtx list
        /// that other code reads.
        /// </summary>
        private void ShowDetailAndMemberList()
        {
            playerContext.GuildCtx.proGuildDetailInfo.MemberList.Sort(sortProGuildMemberInfo);
            _guildDetailInfoUIController.UpdateGuildDetailInfo(playerContext.GuildCtx.proGuildDetailInfo,_spriteDict);
            _guildDetailInfoUIController.SetGuildMemberContributeInfo(playerContext.guildContribute);
            // The red-dot tag on the guild tab follows the player's pending prayer count each time
            // the list is redrawn.
            ActiveNewEventTag(_guildDetailInfoUIController.GuildTabItem.transform, GameClient.instance.playerContext.HasNewTag_GuildPrayCount());
        }

        /// <summary>
        /// Transform.Find with a plain name only looks at direct children. A transform without a
        /// "NewEventTag" child is left unchanged.
        /// </summary>
        private void ActiveNewEventTag(Transform transform, bool hasNew)
        {
            Transform newEventTagGO = transform.Find("NewEventTag");
            if (newEventTagGO != null)
            {
                newEventTagGO.gameObject.SetActive(hasNew);
            }
        }

        /// <summary>
        /// Comparison for List.Sort: TitleId ascending, then TotalProvideExp descending, then
        /// FightPower ascending. Example: two members with TitleId 2 and exp 500 and 300 compare as
        /// -1 and +1 on the first key, so their order depends only on exp, and the 500-exp member
        /// sorts first.
        /// </summary>
        private static int sortProGuildMemberInfo(ProGuildMemberInfo info1, ProGuildMemberInfo info2)
        {
            int val = info1.TitleId > info2.TitleId ? 1 : info1.TitleId == info2.TitleId ? 0 : -1;
            if (val == 0)
            {
                // The operands are reversed here compared with the other two keys: the larger
                // contribution returns -1 and so comes earlier.
                val = info1.TotalProvideExp < info2.TotalProvideExp ? 1 : info1.TotalProvideExp == info2.TotalProvideExp ? 0 : -1;
            }
            if (val == 0)
            {
                val = info1.FightPower > info2.FightPower ? 1 : info1.FightPower == info2.FightPower ? 0 : -1;
            }
            return val;
        }

        /// <summary>
        /// timeLog is read as DateTime ticks. The result is the elapsed time since then in its
        /// largest whole unit, followed by that unit's string-table text. Example: a log 90 minutes
        /// old gives Days 0 and Hours 1, so the result is "1 " plus the "Hour" entry.
        /// </summary>
        public static string GetTimeString(long timeLog)
        {
            string re = string.Empty;
            string key = string.Empty;
            DateTime date = new DateTime(timeLog);
            // A time after the current server time is logged as an error and gives an empty
            // string.
            if (date > GameClient.instance.playerContext.CurrentServerTime)
            {
                Debug.LogError("GuildDetailInfoUiTask::GetTimeString    TimeError");
            }
            else
            {
                TimeSpan temp = GameClient.instance.playerContext.CurrentServerTime - date;
                // TimeSpan.Hours, Minutes and Seconds are components and not totals, so checking
                // the largest unit first gives the right one. Example: 1 day 5 hours shows only
                // the days.
                if (temp.Days >= 1)
                {
                    key = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Day", "Day").Value;
                    re = string.Format("{0} {1}",temp.Days.ToString(), key);
                }
                else if (temp.Hours >= 1)
                {
                    key = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Hour", "Hour").Value;
                    re = string.Format("{0} {1}", temp.Hours.ToString(), key);
                }
                else if (temp.Minutes >= 1)
                {
                    key = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Minute", "Minute").Value;
                    re = string.Format("{0} {1}", temp.Minutes.ToString(), key);
                }
                else if (temp.Seconds >= 1)
                {
                    key = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Second", "Second").Value;
                    re = string.Format("{0} {1}", temp.Seconds.ToString(), key);
                }
                
            }
            // An age under one second matches no branch, so the empty string is returned.
            return re;
        }

        /// <summary>
        /// Resigning only opens the shared confirmation tip. The request is sent from
        /// GuildMemberPromotionTipRoot_EventOnConfirmButtonClick, which chooses between resign and
        /// dismiss.
        /// </summary>
        private void OnGuildResignButtonClick()
        {
            Debug.Log("GuildDetailInfoUITask::OnGuildResignButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            _guildDetailInfoUIController.GuildMemberPromotionTipRoot.ShowTip();

        }

        /// <summary>
        /// Input stays blocked on this task until the guild-info request inside the delegate
        /// finishes.
        /// </summary>
        private void OnGuildTabItemClick()
        {
            Debug.Log("GuildDetailInfoUITask::OnGuildTabItemClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }

            BlockUIInput();
            // The delegate is handed to GuildPrayUITask.DoNetworkBeforeSetup with this task as the
            // source. When it is called, it requests guild info and then opens the screen that
            // matches whether the player is in a guild.
            GuildPrayUITask.DoNetworkBeforeSetup(this, delegate(UITaskBase srcTask)
            {
                var taskReq = new OnGuildInfoReqNetTask();
                taskReq.onStop += delegate(Task task)
                {
                    // Both this task and the source task are unblocked whatever the result, so a
                    // failure does not leave either one frozen.
                    UnblockUIInput();
                    srcTask.UnblockUIInput();
                    var tmpTask = task as OnGuildInfoReqNetTask;
                    if (tmpTask.isSuccess)
                    {
                        // srcTask is the prayer task that invoked this callback. It is paused before
                        // the next screen starts so that only one UI task is running at a time; on
                        // failure it stays running with a tip.
                        srcTask.Pause();
                        // An empty guild id or the id "0" both count as having no guild, which
                        // leads to the list-and-create screen.
                        if (!string.IsNullOrEmpty(GameClient.instance.playerContext.GuildCtx.guildId)
                            && GameClient.instance.playerContext.GuildCtx.guildId != "0")
                        {
                            UITaskManager.Instance.StartUITask<GuildDetailInfoUITak>(typeof(GuildDetailInfoUITak).Name,(GuildDetailInfoUITak guildTask) =>
                            {
                                guildTask.SetupForStart("DetailInfo");
                            });

                        }
                        else
                        {
                            UITaskManager.Instance.StartUITask<GuildListAndCreateUITak>(typeof(GuildListAndCreateUITak).Name);
                        }
                    }
                    else if (tmpTask.isRelogin)
                    {
                        // The second argument of TipsBoxTask.Show is passed as 2 at every call in
                        // this file.
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
                    }
                };
                taskReq.Start();
            });
        }

        /// <summary>
        /// Fetches the guild shop list first and opens the shop only if the fetch succeeds, so the
        /// shop never opens without its data.
        /// </summary>
        private void OnShopTabItemClick()
        {
            Debug.Log("GuildDetailInfoUITask::OnShopTabItemClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            
            BlockUIInput();

            var taskReq = new GuildShopListReqNetTask();
            taskReq.onStop += delegate(Task task)
            {
                UnblockUIInput();
                var tmpTask = task as GuildShopListReqNetTask;
                if (tmpTask.isSuccess)
                {
                    // This task is paused before the shop task starts, so its view is cleaned by
                    // OnPause first.
                    Pause();
                    UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name, (ShopListUITask shopTask) =>
                    {
                        shopTask.SetupForStart("GuildShop");
                    });
                    
                }
                else if (tmpTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
                }
            };
            taskReq.Start();
        }

        /// <summary>
        /// Opens the same tip as resign. The confirm handler later decides, from the player's title
        /// and the member count, whether to dismiss, resign or refuse.
        /// </summary>
        private void OnGuildDismissButtonClick()
        {
            Debug.Log("GuildDetailInfoUITask::OnGuildDismissButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            _guildDetailInfoUIController.GuildMemberPromotionTipRoot.ShowTip();

        }

        /// <summary>
        /// Sends the resign request. On success the guild info is fetched again, and its result
        /// decides the next screen.
        /// </summary>
        private void GuildResignImpl()
        {
            var taskReq = new OnGuildResignReqNetTask();
            taskReq.onStop += delegate(Task task)
            {
                isUIBlocked = false;
                var tmpTask = task as OnGuildResignReqNetTask;
                if (tmpTask.isSuccess)
                {
                    GetGuildInfoListAndOpenGuildSystem();
                }
                else if (tmpTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
                }
                else if(tmpTask.Result == -1)
                {
                    // Result -1 is only logged; the player gets no tip for it.
                    Debug.LogError("GuildDetailInfoUITask::OnGuildResignButtonClick  CEO can not quit");
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
                }
                
            };
            taskReq.Start();
        }

        /// <summary>
        /// Same flow as GuildResignImpl, with two result codes that are only logged.
        /// </summary>
        private void GuildDismissImpl()
        {
            var taskReq = new OnGuildDismissReqNetTask();
            taskReq.onStop += delegate(Task task)
            {
                isUIBlocked = false;
                var tmpTask = task as OnGuildDismissReqNetTask;
                if (tmpTask.isSuccess)
                {
                    GetGuildInfoListAndOpenGuildSystem();
                }
                else if (tmpTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
                }
                else if (tmpTask.Result == -1)
                {
                    // Result -1 is logged as the guild still having members; the confirm handler
                    // already filters this case before the request is sent.
                    Debug.LogError("GuildDetailInfoUITask::GuildDismissImpl  Guild have some body");
                }
                else if (tmpTask.Result == -2)
                {
                    Debug.LogError("GuildDetailInfoUITask::GuildDismissImpl  Not have Jurisdiction");
                }
                else 
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
                }
                
            };
            taskReq.Start();
        }

        /// <summary>
        /// Shared follow-up after a resign or dismiss: the flag stays set until the guild info
        /// returns, then the task is paused and the guild detail or the guild list screen is
        /// started.
        /// </summary>
        private void GetGuildInfoListAndOpenGuildSystem()
        {
            isUIBlocked = true;
            var taskReq = new OnGuildInfoReqNetTask();
            taskReq.onStop += delegate(Task task)
            {
                isUIBlocked = false;
                var tmpTask = task as OnGuildInfoReqNetTask;
                if (tmpTask.isSuccess)
                {
                    // After a successful resign or dismiss, GuildCtx.guildId is expected to be
                    // empty or "0", which starts the list-and-create task; any other id starts a
                    // new detail task in "DetailInfo" mode.
                    if (!string.IsNullOrEmpty(GameClient.instance.playerContext.GuildCtx.guildId)
                        && GameClient.instance.playerContext.GuildCtx.guildId != "0")
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<GuildDetailInfoUITak>(typeof(GuildDetailInfoUITak).Name,(GuildDetailInfoUITak guildTask) =>
                        {
                            guildTask.SetupForStart("DetailInfo");
                        });
                                        
                    }
                    else
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<GuildListAndCreateUITak>(typeof(GuildListAndCreateUITak).Name);
                    }
                }
                else if (tmpTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
                }
                return;
            };
            taskReq.Start();
        }

        /// <summary>
        /// Remembers the clicked member, then opens that member's detail panel.
        /// </summary>
        private void OnGuildMemberInfoUIButtonClick(GuildMemberInfoUIController ctrl)
        {
            Debug.Log("GuildDetailInfoUITask::OnGuildMemberInfoUIButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            _proGuildMemberInfo = ctrl.proGuildMemberInfo;
            // Clicking the player's own row does nothing more, because the name matches
            // playerContext.bjName, but _proGuildMemberInfo has already been set to that row.
            if (_proGuildMemberInfo.Name == playerContext.bjName)
            {
                return;
            }
            _guildDetailInfoUIController.ShowMemberInfo(_proGuildMemberInfo,_spriteDict);

        }

        /// <summary>
        /// Requests the guild event list and passes it to the controller's log panel when the
        /// request succeeds.
        /// </summary>
        private void OnGuildLogButtonClick()
        {
            Debug.Log("GuildDetailInfoUITask::OnGuildMemberInfoUIButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }

            var taskReq = new OnGuildEventReqNetTask();
            taskReq.onStop += delegate(Task task) {
                // The callback clears the block flag even though this handler never sets it.
                isUIBlocked = false;
                var tmpTask = task as OnGuildEventReqNetTask;
                if (tmpTask.isSuccess)
                {
                    _guildDetailInfoUIController.ShowGuildLog(tmpTask.proGuildEventInfoList);
                }
                else if (tmpTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
                }
                return;
            };
            taskReq.Start();
        }

        /// <summary>
        /// Closes the log panel without checking the block flag or the task state, unlike most
        /// handlers here.
        /// </summary>
        private void GuildLogRoot_EventOnCloseButtonClick()
        {
            _guildDetailInfoUIController.HideGuildLog();
        }

        /// <summary>
        /// Only opens the announcement editor; the request is sent from its confirm handler.
        /// </summary>
        private void OnGuildAnnouncementButtonClick()
        {
            Debug.Log("GuildDetailInfoUITask::OnGuildAnnouncementButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            _guildDetailInfoUIController.ShowAnnouncementChangeUI();
        }

        private void OnExplainButtonClick()
        {
            Debug.Log("GuildDetailInfoUITask::OnExplainButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            _guildDetailInfoUIController.GuildExplainRoot.Show();

        }
        /// <summary>
        /// Closing the explain panel is ignored while input is blocked or the task is not running.
        /// </summary>
        private void GuildExplainRoot_EventOnCloseButtonClick()
        {

            Debug.Log("GuildDetailInfoUITask::GuildExplainRoot_EventOnCloseButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            _guildDetailInfoUIController.GuildExplainRoot.Hide();
            
        }

        /// <summary>
        /// The editor is closed before the request is sent, so a rejected text has to be typed
        /// again.
        /// </summary>
        private void GuildAnnouncementChangerUIRoot_EventOnConfirmButton(string newAnnouncement)
        {
            Debug.Log("GuildDetailInfoUITask::GuildAnnouncementChangerUIRoot_EventOnConfirmButton");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            _guildDetailInfoUIController.HideAllModeAndShowMemberInfo();
            var taskReq = new OnGuildNotcieSetReqNetTask(newAnnouncement);
            taskReq.onStop += delegate(Task task)
            {
                isUIBlocked = false;
                var tmpTask = task as OnGuildNotcieSetReqNetTask;
                if (tmpTask.isSuccess)
                {
                    // The mode is forced to "DetailInfo" so the redraw shows the list and not a
                    // member panel that was open before.
                    _mode = "DetailInfo";
                    UpdateDynamicDataAndView();
                }
                else if (tmpTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
                }
                else if (tmpTask.Result == -1)
                {
                    // Result -1 shows the illegal-chat tip, while -2 (too long) and -3 (not CEO or
                    // VP) are only logged.
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ChatIllegal", "ChatIllegal").Value, 2);
                }
                else if (tmpTask.Result == -2)
                {
                    Debug.LogError("GuildAnnouncementChangerUIRoot_EventOnConfirmButton: Message is too long");
                }
                else if (tmpTask.Result == -3)
                {
                    Debug.LogError("GuildAnnouncementChangerUIRoot_EventOnConfirmButton: Player is not CEO or VP");
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
                }
                
            };
            taskReq.Start();
        }

        /// <summary>
        /// Closes the announcement editor and returns to the member view without any request.
        /// </summary>
        private void GuildAnnouncementChangerUIRoot_EventOnCloseButtonClick()
        {
            Debug.Log("GuildDetailInfoUITask::GuildAnnouncementChangerUIRoot_EventOnCloseButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            _guildDetailInfoUIController.HideAllModeAndShowMemberInfo();
        }

        /// <summary>
        /// Promotion always targets the VP title; the member comes from ctrl when the tip is
        /// confirmed.
        /// </summary>
        private void OnMemberDetailInfoPromotionButtonClick(GuildMemberDetailInfoUIController ctrl)
        {
            Debug.Log("GuildDetailInfoUITask::OnMemberDetailInfoPromotionButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            mGuildTitle = GuildTitle.GuildTitle_VP;
            _guildDetailInfoUIController.GuildMemberPromotionTipRoot.ShowTip(mGuildTitle, ctrl, false);
        }

        /// <summary>
        /// Demotion sets the Staff title before the tip opens.
        /// </summary>
        private void OnMemberDetailInfoDemotionButtonClick(GuildMemberDetailInfoUIController ctrl)
        {
            Debug.Log("GuildDetailInfoUITask::OnMemberDetailInfoDemotionButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            mGuildTitle = GuildTitle.GuildTitle_Staff;
            _guildDetailInfoUIController.GuildMemberPromotionTipRoot.ShowTip(mGuildTitle, ctrl, false);
        }

        /// <summary>
        /// Passing the CEO title makes the confirm request a transfer of the CEO role.
        /// </summary>
        private void OnMemberDetailInfoDemiseButtonClick(GuildMemberDetailInfoUIController ctrl)
        {
            Debug.Log("GuildDetailInfoUITask::OnMemberDetailInfoPromotionButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            mGuildTitle = GuildTitle.GuildTitle_CEO;
            _guildDetailInfoUIController.GuildMemberPromotionTipRoot.ShowTip(mGuildTitle, ctrl, false);

        }

        /// <summary>
        /// Firing is encoded as GuildTitle_Invalid, which GuildPromotionImp turns into the isBlur
        /// flag.
        /// </summary>
        private void OnMemberDetailInfoBFireButtonClick(GuildMemberDetailInfoUIController ctrl)
        {
            Debug.Log("GuildDetailInfoUITask::OnMemberDetailInfoBFireButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            mGuildTitle = GuildTitle.GuildTitle_Invalid;
            _guildDetailInfoUIController.GuildMemberPromotionTipRoot.ShowTip(mGuildTitle, ctrl, false);
        }

        /// <summary>
        /// Cancel only hides the tip and leaves mGuildTitle as it was; the next detail button
        /// overwrites it.
        /// </summary>
        private void GuildMemberPromotionTipRoot_EventOnCancelButtonClick()
        {
            Debug.Log("GuildDetailInfoUITask::GuildMemberPromotionTipRoot_EventOnCancelButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            _guildDetailInfoUIController.GuildMemberPromotionTipRoot.Hide();

        }

        /// <summary>
        /// isDismiss comes from the tip: false means a member title change using mGuildTitle, and
        /// true means the player leaving or closing the guild.
        /// </summary>
        private void GuildMemberPromotionTipRoot_EventOnConfirmButtonClick(GuildMemberDetailInfoUIController ctrl, bool isDismiss)
        {
            Debug.Log("GuildDetailInfoUITask::GuildMemberPromotionTipRoot_EventOnConfirmButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            if (isDismiss == false)
            {
                GuildPromotionImp(ctrl.proGuildMemberInfo.UserId, mGuildTitle);
            }
            else
            {
                // A player who is not CEO always resigns. A CEO may dismiss only when one member
                // or none remains. Example: a CEO in a three-member guild gets the
                // GuildDismissGuildHaveSomeBody tip and no request is sent.
                if (playerContext.GuildCtx.guildTitle != GuildTitle.GuildTitle_CEO)
                {
                    GuildResignImpl();
                }
                else if (playerContext.GuildCtx.proGuildDetailInfo.MemberList.Count <= 1)
                {
                    GuildDismissImpl();
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildDismissGuildHaveSomeBody", "GuildDismissGuildHaveSomeBody").Value, 2);
                }
            }
            
        }

        /// <summary>
        /// Maps one title to the four flags of the promotion request, so exactly one flag is true.
        /// </summary>
        private void GuildPromotionImp(string userID,GuildTitle guildTitle)
        {
            string memberIDString = userID;
            bool isCEO = false, isVP = false, isStaff = false, isBlur = false;
            switch (guildTitle)
            {
                case GuildTitle.GuildTitle_CEO:
                    isCEO = true;
                    break;
                case GuildTitle.GuildTitle_VP:
                    isVP = true;
                    break;
                case GuildTitle.GuildTitle_Staff:
                // Staff and any title not named here share the isStaff branch, so an unexpected
                // title becomes a demotion to Staff.
                default:
                    isStaff = true;
                    break;
                // A case label after default is legal in C#; Invalid still matches here and sets
                // isBlur.
                case GuildTitle.GuildTitle_Invalid:
                    isBlur = true;
                    break;
            }
            OnGuildPromotionReqNetTask taskReq = new OnGuildPromotionReqNetTask(memberIDString, isCEO, isVP, isStaff, isBlur);
            taskReq.onStop += delegate (Task task) {
                isUIBlocked = false;
                var tmpTask = task as OnGuildPromotionReqNetTask;
                if (tmpTask.isSuccess)
                {
                    // A successful change redraws with the current _mode, so the refreshed member
                    // list comes from the base data update.
                    UpdateDynamicDataAndView();
                }
                else if (tmpTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
                }
                else if (tmpTask.Result == -1)
                {
                    Debug.LogError("GuildDetailInfoUITask;;GuildPromotionImp    OnGuildPromotionFail");
                }
                else if (tmpTask.Result == -2)
                {
                    // Result -2 shows the VP-limit tip, while -1 is only logged.
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildPromotionVPCountOut", "GuildPromotionVPCountOut").Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
                }
            };
            taskReq.Start();
        }

        /// <summary>
        /// Closes the member panel and returns to the member list.
        /// </summary>
        private void OnMemberDetailInfoCloseButtonClick()
        {
            Debug.Log("GuildDetailInfoUITask::OnMemberDetailInfoCloseButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            _guildDetailInfoUIController.HideAllModeAndShowMemberInfo();
        }

        /// <summary>
        /// Asks the server for the member's team. On success this task is paused and the battle
        /// team screen opens with proBattleSlotInfoList.
        /// </summary>
        private void OnMemberDetailInfoCheckButtonClick(GuildMemberDetailInfoUIController ctrl)
        {
            Debug.Log("GuildDetailInfoUITask::OnMemberDetailInfoCheckButtonClick");
            if (isUIBlocked || state != TaskState.Running)
            {
                return;
            }
            string memberIDString = ctrl.proGuildMemberInfo.UserId;
            var taskReq = new OnGuildMemberObserveReqNetTask(memberIDString);
            taskReq.onStop += delegate (Task task) {
                isUIBlocked = false;
                var tmpTask = task as OnGuildMemberObserveReqNetTask;
                if (tmpTask.isSuccess)
                {
                    Pause();
                    UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (BattleTeamUITask battleTask) =>
                    {
                        // The callback given to BattleTeamUITask pauses that task and starts a
                        // guild detail task in "ShowMemberInfo" mode, so leaving the team view
                        // reopens the member panel.
                        battleTask.SetupForStartByAnotherTeam(proBattleSlotInfoList, () =>
                        {
                            battleTask.Pause();
                            UITaskManager.Instance.StartUITask<GuildDetailInfoUITak>(
                                typeof(GuildDetailInfoUITak).Name, (GuildDetailInfoUITak detailTask) =>
                                {
                                   
                                    detailTask.SetupForStart("ShowMemberInfo");
                                });
                        });
                    });
                    
                }
                else if (tmpTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
                }
                else if (tmpTask.Result == -1)
                {
                    // Result -1 shows the member-is-out tip; the member has left the guild since
                    // the list was loaded.
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildMemberIsOut", "GuildMemberIsOut").Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
                }
                return;
            };
            taskReq.Start();

        }


        /// <summary>
        /// The getter reads GameClient.instance.playerContext on every access and overwrites
        /// _playerContext with it, so a value stored through the setter lasts only until the next
        /// read. A null context is logged and still returned.
        /// </summary>
        private PlayerContext playerContext
        {
            get
            {
                _playerContext = GameClient.instance.playerContext;
                if (_playerContext == null)
                {
                    Debug.LogError("GuildListAndCreateUITask:: PlayerContext Fail  is Null");
                }
                return _playerContext;
            }
            set
            {
                _playerContext = value;
            }
        }

        /// <summary>
        /// Typed view of the base _uiCtrl. The "as" cast gives null if the base holds a controller
        /// of another type.
        /// </summary>
        private GuildDetailInfoUIController _guildDetailInfoUIController
        {
            get
            {
                return _uiCtrl as GuildDetailInfoUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        /// <summary>
        /// Second name for the base _uiLayer, used by StartLoadLayerRes to store the loaded layer.
        /// </summary>
        private QuaterexScreenLayer _guildListUILayer
        {
            get
            {
                return _uiLayer;
            }
            set
            {
                _uiLayer = value;
            }
        }
    }
}
