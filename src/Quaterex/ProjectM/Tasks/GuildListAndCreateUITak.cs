/*
 * The guild list and create screen of a player with no guild runs as a UI task. StartLoadLayerRes
 * finds or creates its layer, then OnLoadResComplete pushes the layer on the scene stack, wires
 * the controller's button events and fills the list from GuildCtx. Each click handler returns at
 * once while boc is set or the task isn't Running. Search, join and create block UI input, start a
 * network task and, in its onStop, unblock input before acting on isSuccess: search redraws the
 * list, join and create open the detail screen, and any failure shows a tip.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;
namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The guild screen of a player in no guild: the guild list with search and join, and guild
    /// creation. Joining or creating a guild opens the guild's detail screen.
    /// </summary>
    public class GuildListAndCreateUITak : PipePoweredUITaskBase
    {
        /// <summary>
        /// Only the playerContext getter writes it, overwriting it from GameClient on every read,
        /// so it holds just the last value read.
        /// </summary>
        private PlayerContext _playerContext;

        public GuildListAndCreateUITak() : base(typeof(GuildListAndCreateUITak).Name)
        {

        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneManager = SceneManager.instance;
            // Writing _guildListUILayer stores into the base's _uiLayer, the layer that
            // OnLoadResComplete later pushes and takes the controller from.
            _guildListUILayer = sceneManager.FindOrCreateLayer("GuildListAndCreateUIPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("GuildListAndCreateUIPrefab") });
            // The base's callback is attached to the layer's events rather than called here, so
            // the layer itself signals when loading is done.
            _guildListUILayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Handlers are wired only the first time the controller is found.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("GuildListAndCreateUITak::OnLoadResComplete");
            SceneManager.instance.PushStack(_uiLayer);
            if (_guildListAndCreateUIController == null)
            {
                _guildListAndCreateUIController = GetController<GuildListAndCreateUIController>(_uiLayer.gameObject);
                _guildListAndCreateUIController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                // The list root's main button and the controller's own main button both go to the
                // same handler.
                _guildListAndCreateUIController.GuildListUIRoot.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _guildListAndCreateUIController.GuildListUIRoot.EventOnCreateGuildButtonClick += OnCreateGuildButtonClick;
                _guildListAndCreateUIController.GuildListUIRoot.EventOnSearchButtonClick += OnSearchButtonClick;
                _guildListAndCreateUIController.GuildListUIRoot.EventOnGuildItemJoinButtonClick += OnGuildItemJoinButtonClick;
                _guildListAndCreateUIController.GuildCreatUIRoot.EventOnCreateButtonClick += OnCreateButtonClick;
                _guildListAndCreateUIController.GuildCreatUIRoot.EventOnCloseButtonClick += OnCreateCloseButtonClick;
            }
            // Fills the view with the parameter the base stored; unlike the wiring above, this
            // runs on every load.
            UpdateDynamicDataToView(_storedUpdateViewParam);
            // Input is released only after the view has been filled.
            UnblockUIInput();
        }

        /// <summary>
        /// This override and the next both return false: no dynamic resources are reloaded and no
        /// data cache is updated, because UpdateDynamicDataToViewImpl reads the guild list straight
        /// from GuildCtx.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Shows whatever brief list GuildCtx holds at this moment; after a successful search
            // that list is the search result.
            _guildListAndCreateUIController.UpdateGuildList(playerContext.GuildCtx.proGuildBriefInfoList);
        }

        private void OnCreateGuildButtonClick()
        {
            Debug.Log("GuildListAndCreateUITak::OnCreateGuildButtonClick");
            // Every click handler begins with this guard, so clicks are dropped while boc is set
            // or while the task is in any state but Running.
            if (boc || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The creation cost and the VIP level needed are read from the configurable constants
            // on each click and only handed to the create panel to show; nothing here checks them
            // against the player.
            int money = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_GuildCreateCost).Value;
            int vipLevel = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_GuildCreateVIPNeed).Value;
            _guildListAndCreateUIController.ShowGuildCreate(money, vipLevel);
        }

        private void OnCreateCloseButtonClick()
        {
            if (boc || state != TaskState.Running)
            {
                return;
            }
            _guildListAndCreateUIController.HideGuildCreate();
        }

        private void OnSearchButtonClick(string strSearch)
        {
            Debug.Log("GuildListAndCreateUITak::OnSearchButtonClick");
            if (boc || state != TaskState.Running)
            {
                return;
            }
            // Input stays blocked until onStop runs, and onStop unblocks it first on both
            // outcomes.
            BlockUIInput();
            var taskReq = new OnGuildSearchReqNetTask(strSearch);
            taskReq.onStop += delegate(Task task)
            {
                UnblockUIInput();
                // onStop passes the stopped task as a Task; the cast gives back this same request
                // so that isSuccess can be read.
                var tmpTask = task as OnGuildSearchReqNetTask;
                if (tmpTask.isSuccess)
                {
                    // Called with no parameter, so the list is redrawn from GuildCtx, which now
                    // holds the search result.
                    UpdateDynamicDataToView();
                }
                else
                {
                    ShowNetTaskFail(tmpTask);
                }
            };
            taskReq.Start();
        }

        private void OnGuildItemJoinButtonClick(string guildId)
        {
            Debug.Log("GuildListAndCreateUITak::OnGuildItemJoinButtonClick");
            if (boc || state != TaskState.Running)
            {
                return;
            }
            BlockUIInput();
            // On success the player is in the guild and OpenGuildDetailInfo moves on to the detail
            // screen; on failure this screen stays as it was.
            var taskReq = new OnGuildApplyReqNetTask(guildId);
            taskReq.onStop += delegate(Task task)
            {
                UnblockUIInput();
                var tmpTask = task as OnGuildApplyReqNetTask;
                if (tmpTask.isSuccess)
                {
                    OpenGuildDetailInfo();
                }
                else
                {
                    ShowNetTaskFail(tmpTask);
                }
            };
            taskReq.Start();
        }

        /// <summary>
        /// An empty name is ignored; a name with characters that aren't allowed is refused.
        /// </summary>
        private void OnCreateButtonClick(string guildName)
        {
            Debug.Log("GuildListAndCreateUITak::OnCreateButtonClick");
            if (boc || state != TaskState.Running)
            {
                return;
            }
            // A null or empty name returns without a tip and without a request.
            if (string.IsNullOrEmpty(guildName))
            {
                return;
            }
            // A name that fails the config's character check gets the IllegalName text from the
            // string table, and no request is sent.
            if (!LogicDataHelper.ConfigDataLoader.NameCharacterValidCheck(guildName))
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("IllegalName", "IllegalName").Value, 2);
                return;
            }
            BlockUIInput();
            var taskReq = new OnGuildCreateReqNetTask(guildName);
            taskReq.onStop += delegate(Task task)
            {
                UnblockUIInput();
                var tmpTask = task as OnGuildCreateReqNetTask;
                if (tmpTask.isSuccess)
                {
                    OpenGuildDetailInfo();
                }
                else
                {
                    ShowNetTaskFail(tmpTask);
                }
            };
            taskReq.Start();
        }

        /// <summary>
        /// The joined or created guild's members are new to a detail screen paused earlier, so it
        /// loads their pictures again when it resumes.
        /// </summary>
        private void OpenGuildDetailInfo()
        {
            // Pause rather than stop, so this task is kept while the detail task runs.
            Pause();
            playerContext.GuildCtx.needLoadRes = true;
            // The detail task is started by its class name, and the callback receives it and sets
            // it up with "DetailInfo".
            UITaskManager.Instance.StartUITask<GuildDetailInfoUITak>(typeof(GuildDetailInfoUITak).Name, (GuildDetailInfoUITak guildTask) =>
            {
                guildTask.SetupForStart("DetailInfo");
            });
        }

        private void ShowNetTaskFail(NetworkTransactionTask task)
        {
            // isRelogin selects the relogin text, and every other failure gets the general
            // NetTaskFail text; both come from the string table and pass the same second argument.
            if (task.isRelogin)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
            }
            else
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
            }
        }

        /// <summary>
        /// Reads GameClient.instance.playerContext on every access; on null it logs an error and
        /// returns the null as is.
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
        }

        /// <summary>
        /// Typed view of the base's _uiCtrl: the as-cast yields null while nothing, or a controller
        /// of another type, is stored, and the null test in OnLoadResComplete depends on that.
        /// </summary>
        private GuildListAndCreateUIController _guildListAndCreateUIController
        {
            get
            {
                return _uiCtrl as GuildListAndCreateUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        /// <summary>
        /// Alias of the base's _uiLayer, written only when the layer is created.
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
