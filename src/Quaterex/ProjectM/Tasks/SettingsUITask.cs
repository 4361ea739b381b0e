/*
 * Drives the settings screen: it loads the SettingsUI layer, binds to the SettingsUIController
 * found under it, shows saved preferences and reacts to the controller's button and toggle events.
 * Once the layer's resources load, OnLoadResComplete pushes the layer, wires the handlers once and
 * fills the view through UpdateDynamicDataToView. Toggle handlers store each choice in PlayerPrefs
 * as 1 or 0 and echo it back to the controller, and the view refresh reads the same keys. Coupon
 * redemption checks the code locally, runs a CouponExchangeReqNetTask with input blocked, and
 * turns the reply into either an item screen or a message.
 */
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.SDK;
using System.Collections.Generic;
using UnityEngine;


namespace Quaterex.ProjectM.Tasks
{
    public class SettingsUITask : UITaskBase
    {
        /// <summary>
        /// While this is true, every handler below returns at once, ignoring taps and toggles.
        /// </summary>
        bool _blockInput { get { return boc; } }
        public SettingsUITask()
            : base(typeof(SettingsUITask).Name)
        {
        }

        protected override bool OnStart()
        {
            Debug.Log("SettingsUITask::OnStart");
            return base.OnStart();
        }
        protected override void OnStop()
        {
            Debug.Log("SettingsUITask::OnStop");
            base.OnStop();
        }
        protected override bool OnResume()
        {
            Debug.Log("SettingsUITask::OnResume");
            return base.OnResume();
        }
        protected override void OnPause()
        {
            Debug.Log("SettingsUITask::OnPause");
            base.OnPause();
        }

        #region UITask Logic Implements
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            // Finds the SettingsUI layer or creates it from its resource path, then subscribes the
            // delegate passed in so the load result comes back through the layer's events.
            _uiLayer = sceneMgr.FindOrCreateLayer("SettingsUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("SettingsUI"));

            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("CardListUITask::OnLayerLoadFinished");
            // Only events from this task's own layer are examined; events from other layers go
            // straight to the base handling.
            if (layerName == _uiLayer.name)
            {
                if (eventName == ScreenLayerEvent.LoadOk)
                {
                    // On LoadOk the subscription is dropped so later layer events are not handled
                    // again, unless the task has already stopped; the base call below runs in
                    // every case.
                    if (state != TaskState.Stopped)
                    {
                        _uiLayer.events -= OnLayerLoadFinished;
                    }
                }
            }
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("SettingsUITask::OnLoadResComplete");
            // The layer is pushed on every completion, but the controller lookup below runs only
            // while no controller is held, so the event handlers are attached once and not doubled
            // on later loads.
            SceneManager.instance.PushStack(_uiLayer);

            if (_settingsUICtrl == null)
            {
                // Inactive children are searched too; the first controller found is used, and a
                // layer without one raises an exception.
                SettingsUIController[] controllerGroup = _uiLayer.GetComponentsInChildren<SettingsUIController>(true);
                if (controllerGroup.Length == 0)
                {
                    throw new System.Exception("CardListUIController can not find");
                }

                _settingsUICtrl = controllerGroup[0];
                _settingsUICtrl.ClearContext();

                _settingsUICtrl.EventOnAnnouncementButtonClick += OnAnnouncementButtonClick;
                _settingsUICtrl.EventOnCouponButtonClick += OnCouponButtonClick;
                _settingsUICtrl.EventOnForumButtonClick += OnForumButtonClick;
                _settingsUICtrl.EventOnMainUIButtonClick += OnMainUIButtonClick;
                _settingsUICtrl.EventOnRLoginButtonClick += OnReloginButtonClick;

                _settingsUICtrl.EventOnMusicToggleChange += OnMusicToggleChange;
                _settingsUICtrl.EventOnShopToggleChange += OnShopToggleChange;
                _settingsUICtrl.EventOnSoundToggleChange += OnSoundToggleChange;
                _settingsUICtrl.EventOnStrengthToggleChange += OnStrengthToggleChange;
                _settingsUICtrl.EventOnStrengthFullToggleChange += OnStrengthFullToggleChange;

                _settingsUICtrl.EventOnCouponCommitBottonClick += OnCouponCommitBottonClick;
                _settingsUICtrl.EventOnCouponCancelBottonClick += OnCouponCancelBottonClick;
            }

            // The view is filled from saved preferences before input is unblocked, so the first
            // taps act on a screen that already shows the stored values.
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        /// <summary>
        /// Reads each setting from PlayerPrefs with a default of 1, so a key that was never saved
        /// shows as on. Only a stored 1 counts as on, so 0 or any other number shows as off.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            Debug.Log("SettingsUITask::UpdateDynamicDataToView");
            // 音乐
            int musicOn = PlayerPrefs.GetInt("GameMusic", 1);
            _settingsUICtrl.SetMusicValue(musicOn == 1);
            // 音效
            int gameSound = PlayerPrefs.GetInt("GameSound", 1);
            _settingsUICtrl.SetSoundValue(gameSound == 1);
            int strengthFullActive = PlayerPrefs.GetInt("StrengthFull", 1);
            _settingsUICtrl.SetStrengthFullValue(strengthFullActive == 1);
            // 体力满值提示
            int energyFull = PlayerPrefs.GetInt("EnergyFull", 1);
            _settingsUICtrl.SetEnergyFullValue(energyFull == 1);

            int strength = PlayerPrefs.GetInt("Strength", 1);
            _settingsUICtrl.SetStrengthValue(strength == 1);

            // The version shown comes from the download manager; when that is null or empty, the
            // sequence stored in the client preferences is used instead.
            string seqId = LavaDownloadManager.Instance.GetDownloadClientVersionSeq();
            seqId = string.IsNullOrEmpty(seqId) ? GameClient.instance.preferences.ClientVersionSeq : seqId;
            _settingsUICtrl.SetClientVersionSeq(seqId);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }
        #endregion

        #region UI Logic
        private void OnAnnouncementButtonClick()
        {
            Debug.Log("SettingsUITask::OnAnnouncementButtonClick");
            if (_blockInput) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The click sound plays before this check, so with no login announcements the tap
            // still sounds but opens nothing.
            if (GameClient.instance.playerContext.proLoginAnnouncementInfo.Count <= 0) return;
            UITaskManager.Instance.StartUITask<AnnouncementUITask>(typeof(AnnouncementUITask).Name, (uiTask) =>
            {
                // The callback given to StartUITask clears canShowAnnouncement on the player
                // context.
                GameClient.instance.playerContext.canShowAnnouncement = false;
            });
        }

        private void OnCouponButtonClick()
        {
            Debug.Log("SettingsUITask::OnCouponButtonClick");
            if (_blockInput) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            _settingsUICtrl.ShowCouponDialog(true); 
        }

        private void OnForumButtonClick()
        {
            Debug.Log("SettingsUITask::OnForumButtonClick");
            if (_blockInput) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");

            SDKManager.instance.EnterGameForum();
        }

        private void OnI4UserCenterButtonClick()
        {
            Debug.Log("SettingsUITask::OnI4UserCenterButtonClick");
            if (_blockInput) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            SDKManager.instance.ShowUserCenter();
        }

        private void OnMainUIButtonClick()
        {
            Debug.Log("SettingsUITask::OnMainUIButtonClick");
            if (_blockInput) return;
            // Ignored unless the task is Running; the task stops itself before the main scene task
            // is started.
            if (state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CancelButton");

            this.Stop();

            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
        }

        private void OnReloginButtonClick()
        {
            Debug.Log("SettingsUITask::OnRLoginButtonClick");
            if (_blockInput) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Returns to the login flow through LoginTask, with no confirmation step here.
            LoginTask.ReturnToLogin();
        }

        private void OnMusicToggleChange(bool _musicOn)
        {
            Debug.Log("SettingsUITask::OnMusicToggleONClick");
            if (_blockInput) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Stored as 1 or 0, the form UpdateDynamicDataToViewImpl reads back, before the music
            // is stopped or the main background track is started.
            PlayerPrefs.SetInt("GameMusic", _musicOn ? 1 : 0);
            if (_musicOn == false)
            {
                AudioManager.Instance.StopBackGroundMusic();
            }
            else
            {
                PMCommonUtility.PlayBackgroundMusicWithID("MainBG");
            }
            _settingsUICtrl.SetMusicValue(_musicOn);
        }

        private void OnShopToggleChange(bool _shopOn)
        {
            Debug.Log("SettingsUITask::OnShopToggleChange");
            if (_blockInput) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // This toggle is persisted under EnergyFull, the key that UpdateDynamicDataToViewImpl
            // shows through SetEnergyFullValue.
            PlayerPrefs.SetInt("EnergyFull", _shopOn ? 1 : 0);
            _settingsUICtrl.SetEnergyFullValue(_shopOn);
        }

        private void OnSoundToggleChange(bool _soundOn)
        {
            Debug.Log("SettingsUITask::OnSoundToggleChange");
            if (_blockInput) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            PlayerPrefs.SetInt("GameSound", _soundOn ? 1 : 0);
            PMCommonUtility.PlaySoundWithID("CommonButton");
            _settingsUICtrl.SetSoundValue(_soundOn);
        }

        private void OnStrengthToggleChange(bool _strengthOn)
        {
            Debug.Log("SettingsUITask::OnStrengthToggleChange");
            if (_blockInput) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            PlayerPrefs.SetInt("Strength", _strengthOn ? 1 : 0);
            _settingsUICtrl.SetStrengthValue(_strengthOn);
        }

        private void OnStrengthFullToggleChange(bool _strengthFullOn)
        {
            Debug.Log("SettingsUITask::OnStrengthFullToggleChange");
            if (_blockInput) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            PlayerPrefs.SetInt("StrengthFull", _strengthFullOn ? 1 : 0);
            _settingsUICtrl.SetStrengthFullValue(_strengthFullOn);
        }

        private void OnCouponCommitBottonClick(string couponString)
        {
            Debug.Log("SettingsUITask::OnCouponCommitBottonClick");
            if (_blockInput) return;

            // Codes shorter than 6 characters are rejected before any request, and there is no
            // upper limit: "AB12C" (5 characters) fails here, while a 40-character code passes
            // this check.
            if (string.IsNullOrEmpty(couponString) || couponString.Length < 6)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponStringInvalid", "CouponStringInvalid").Value, 2);
                return;
            }

            // Only ASCII digits and letters pass, and the first other character shows the same
            // invalid-code tip and stops. For example, "ABC-123" fails at '-', and accented or
            // full-width letters fail too.
            for(int i = 0; i < couponString.Length; ++i)
            {
                char c = couponString[i];
                if(c >= '0' && c <= '9') continue;
                if(c >= 'a' && c <= 'z') continue;
                if(c >= 'A' && c <= 'Z') continue;
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponStringInvalid", "CouponStringInvalid").Value, 2);
                return;
            }

            // Input stays blocked from here until the task's onStop handler unblocks it. The
            // dialog is closed before the request, so it is not shown again after a failure.
            BlockUIInput();
            _settingsUICtrl.ShowCouponDialog(false);
            var task = new CouponExchangeReqNetTask(couponString);
            task.onStop += (Task t) =>
            {
                UnblockUIInput();
                var returnTask = t as CouponExchangeReqNetTask;
                // Success opens the item screen with the reply's item list; a relogin case shows
                // the NetTaskFailRelogin tip; any other failure maps the server's Result code to a
                // message.
                if (returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, getitemTask =>
                    {
                        getitemTask.SetupForStart(returnTask.Msg.ItemList);
                    });
                }
                else if(returnTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                }
                else
                {
                    // Codes -2 to -7 each select their own string table entry; any other code,
                    // such as -1 or -8, falls to the unknown-error message.
                    switch(returnTask.Msg.Result)
                    {
                        case -2:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorWrongCode", "CouponErrorWrongCode").Value, 2);
                            break;
                        case -3:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorTimeOut", "CouponErrorTimeOut").Value, 2);
                            break;
                        case -4:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorWrongChannel", "CouponErrorWrongChannel").Value, 2);
                            break;
                        case -5:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorAlreadyUsed", "CouponErrorAlreadyUsed").Value, 2);
                            break;
                        case -6:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorAlreadyUsedSameType", "CouponErrorAlreadyUsedSameType").Value, 2);
                            break;
                        case -7:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorBusy", "CouponErrorBusy").Value, 2);
                            break;
                        default:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CouponErrorUnkonwn", "CouponErrorUnkonwn").Value, 2);
                            break;
                    }
                }
            };
            // The onStop handler is attached before Start() so it is in place however soon the
            // task stops.
            task.Start();
        }

        private void OnCouponCancelBottonClick()
        {
            Debug.Log("SettingsUITask::OnCouponCancelBottonClick");
            if (_blockInput) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            _settingsUICtrl.ShowCouponDialog(false);
        }

        #endregion

        #region Private Property
        /// <summary>
        /// Views the base _uiCtrl as a SettingsUIController. The as-cast gives null when no
        /// controller is held or it is of another type, and OnLoadResComplete tests for that null
        /// before binding.
        /// </summary>
        protected SettingsUIController _settingsUICtrl
        {
            get { return _uiCtrl as SettingsUIController; }
            set { _uiCtrl = value; }
        }
        #endregion
    }
}
