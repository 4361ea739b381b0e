/*
 * Shows the mystery-merchant notice with the cards it offers, and either closes it or moves the
 * player to the activity screen's merchant tab. The card list comes from the player context's
 * MysteryBussinessmanCtx and feeds both sprite collection and the view. Entering first fetches
 * activity info with a network task. Only on success does the task pause or stop the screen named
 * in SetupForStart, pause itself, and start GameActivityUITask on the merchant tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using SceneManager = Quaterex.ProjectM.Core.SceneManager;

namespace Quaterex.ProjectM.Tasks
{
    public class MysteryBussinessmanNotifyUITask : UITaskBase
    {
        // 从哪个界面打开这个提示界面..
        private String _needPauseUITask;
        /// <summary>
        /// Time of the last tick at which at least one second had passed since the previous update.
        /// </summary>
        private float _lastTickTime;
        /// <summary>
        /// Both properties are aliases over the base _uiLayer and _uiCtrl; the controller one
        /// returns null until a controller of that type is assigned.
        /// </summary>
        private QuaterexScreenLayer _guildListUILayer
        {
            get { return _uiLayer; }
            set { _uiLayer = value; }
        }

        private GameActivityMysteryBussinessmanIntoUIController _guildListUIController
        {
            get { return _uiCtrl as GameActivityMysteryBussinessmanIntoUIController; }
            set { _uiCtrl = value; }
        }



        public MysteryBussinessmanNotifyUITask()
            : base(typeof(MysteryBussinessmanNotifyUITask).Name)
        {
        }

        /// <summary>
        /// Name of the screen this notice was opened from; null or empty leaves every other screen
        /// untouched when entering the activity.
        /// </summary>
        public void SetupForStart(String needPauseUITask)
        {
            _needPauseUITask = needPauseUITask;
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

        protected override void OnPause()
        {
            Debug.Log("GuildUITak::OnPause");
            base.OnPause();
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("GuildUITak::OnLoadResComplete");
            SceneManager.instance.PushStack(_uiLayer);

            // The lookup and handler binding run only while no controller is cached, so reloads do
            // not bind the close and enter handlers twice.
            if (_guildListUIController == null)
            {
                var components = _uiLayer.GetComponentsInChildren<GameActivityMysteryBussinessmanIntoUIController>(true);
                if (components.Length == 0)
                {
                    throw new Exception("GuildUIController can not find");
                }
                _guildListUIController = components[0];
                _guildListUIController.EventOnCloseButtonClick += OnCloseButtonClick;
                _guildListUIController.EventOnIntoButtonClick += OnIntoButtonClick;
            }
            UpdateDynamicDataToView(_storedUpdateViewParam);
            UnblockUIInput();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneMgr = SceneManager.instance;
            _guildListUILayer = sceneMgr.FindOrCreateLayer("MysteryBussinessmanIntoUI", ScreenLayerType.UI,
                                                         new [] { ResourcePathHelper.GetResPath("MysteryBussinessmanIntoUI") });
            _guildListUILayer.events += OnLayerLoadFinished;
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // Each card ID contributes its icon path once; a null path is logged and skipped, so a
            // card with no icon does not stop collection for the rest.
            foreach (var battleTeamCardId in GameClient.instance.playerContext.MysteryBussinessmanCtx.ShowCardIDList)
            {
                String spritePath = null;
                String spriteName = null;
                PlayerContext.GetDetailIconPicFromCardID(battleTeamCardId, out spritePath, out spriteName);
                // spritePath如果为null，表示出错..所有需要做这个判断..
                if (spritePath != null)
                {
                    if (spriteDict.ContainsKey(spritePath) == false)
                    {
                        //在链表中找不到相应的Path就添加进去
                        SpriteInfo oneSpInfo = new SpriteInfo(spritePath);
                        spriteDict.Add(spritePath, oneSpInfo);
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("MysteryBussinessmanNotifyUITask::CollectAllSpriteForLoadDynamicRes GetDetailNormalPicFromCardID fail BattleTeamCardId = " + battleTeamCardId);
                }
            }
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _guildListUIController.UpdateShowCard(GameClient.instance.playerContext.MysteryBussinessmanCtx.ShowCardIDList, _spriteDict);
        }

        protected override bool OnTick()
        {
            // The stamp advances only after a full second: with _lastTickTime at 10.0, a tick at
            // 10.6 leaves it unchanged, and a tick at 11.2 sets it to 11.2.
            var time = UnityEngine.Time.time;
            var deltaTime = time - _lastTickTime;
            if (deltaTime >= 1.0f)
            {
                _lastTickTime = time;
            }
            return base.OnTick();
        }

        private void OnCloseButtonClick()
        {
            Debug.Log("GameActivityUITaskMysteryBussinessman::OnCloseButtonClick");
            // Clicks are ignored while boc is true or the task is not running, so a click that
            // lands after a pause does nothing.
            if(boc || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            Pause();
        }

        private void OnIntoButtonClick()
        {
            Debug.Log("GameActivityUITaskMysteryBussinessman::OnIntoButtonClick");
            if (boc || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // The activity screen reads the activity info: it is fetched first, as the main
            // scene's activity button does.
            BlockUIInput();
            // Input stays blocked until the info task stops. The stop handler unblocks it whether
            // or not the request succeeded, and a failed fetch leaves the notice open.
            GameActivityInfoReqNetTask infoTask = new GameActivityInfoReqNetTask();
            infoTask.onStop += (task_) =>
            {
                UnblockUIInput();
                if ((task_ as GameActivityInfoReqNetTask).isSuccess)
                    OnActivityInfoFetched();
            };
            infoTask.Start();
        }

        private void OnActivityInfoFetched()
        {
            // Only a named source screen is affected, and the notice pauses itself afterwards
            // either way.
            if (String.IsNullOrEmpty(_needPauseUITask) == false)
            {
                if (_needPauseUITask== "PveBattleResultTask")
                {
                    // 不能暂停直接关闭关闭..关掉的原因是界面之间有混乱的奇怪的开关顺序，会导致出现奇怪逻辑..
                    // 但是PveBattleResultTask 有bug 有调用如果在后台就会导致他终止..
                    // 被删除之后导致数据混乱最后跳入pve选关场景出错了..
                    UITaskManager.Instance.StopUITask(_needPauseUITask);
                }
                else
                {
                    UITaskManager.Instance.PauseUITask(_needPauseUITask);
                }
            }
            // The notice is paused before GameActivityUITask starts, and the setup callback
            // selects the merchant tab on the new task.
            Pause();
            UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name, returnTask =>
            {
                returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.MysteryBussinessman);
            });
        }
    }
}
