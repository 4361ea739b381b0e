/*
 * Drives the equipment enhance and reform screen. It is a UI task that loads its layer, binds the
 * controller's button events and keeps the view in one of three string modes: "Enhance", "Reform"
 * and "ReformResult". Each button handler passes the same two guards, ends any pending user guide
 * step and checks locally. It then blocks input and starts one of three network transaction tasks,
 * whose onStop callback unblocks input and refreshes the view with "NoInitEquip". A reform roll
 * moves the screen to "ReformResult" with the server's proposed properties. Accepting saves them
 * through a separate request, while giving up returns to "Reform" without one.
 */
using System;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Works with the EquipEnhanceReformUIController found on the loaded layer. Every view change
    /// goes through UpdateDynamicDataToView, which decides what to draw from the mode string held
    /// in _mode.
    /// </summary>
    internal class EquipEnhanceReformUITask : UITaskBase
    {
        /// <summary>
        /// Every click handler returns early while this is true. It only reads the base member boc
        /// and has no setter here.
        /// </summary>
        bool _blockUI { get { return boc; } }
        /// <summary>
        /// Holds the cleanup to run when the current user guide ends. It is set whenever a guide is
        /// launched, is invoked and cleared by OnUserGuideEnd, and is dropped without running on
        /// stop or pause.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        /// <summary>
        /// Both effect instances are created lazily on first use and then reused for later plays.
        /// This keeps each effect to at most one object per task instance.
        /// </summary>
        private UnityEngine.GameObject EnhanceEffectGameObject;
        private UnityEngine.GameObject ReformEffectGameObject;

        /// <summary>
        /// Expected to be "Enhance", "Reform" or "ReformResult". Any other value still reaches
        /// SwitchMode in the view update, but the mode-specific refresh is skipped.
        /// </summary>
        private string _mode;
        private ClientEquipInfo _equip;
        private Action _returnAction;
        private Action _mainUIButtonClickAction;
        /// <summary>
        /// Read once from configuration in the constructor. It is used to count the player's reform
        /// items for both reform views.
        /// </summary>
        private int _reformItemId;
        /// <summary>
        /// The last proposed reform from a successful EquipReformNetTask. It is shown only in
        /// "ReformResult" mode and is null if that ack carried no property block.
        /// </summary>
        private EquipReformPropertyInfo _reformResult;

        /// <summary>
        /// A typed view of the base _uiCtrl. The as-cast yields null while no controller is set,
        /// and OnLoadResComplete relies on that to bind events only once.
        /// </summary>
        protected EquipEnhanceReformUIController _enhanceUICtrl
        {
            get { return _uiCtrl as EquipEnhanceReformUIController; }
            set { _uiCtrl = value; }
        }

        public EquipEnhanceReformUITask() : base(typeof(EquipEnhanceReformUITask).Name)
        {
            _reformItemId = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EquipReformNeedItemId).Value;
        }

        /// <summary>
        /// Must be called before the task starts, because CollectAllSpriteForLoadDynamicRes
        /// dereferences _equip and the view update reads _mode. Both callbacks are optional. With
        /// null callbacks, the return and main-scene buttons only pause this task (the main-scene
        /// button also opens the main scene).
        /// </summary>
        public void SetupForStart(string mode, ClientEquipInfo equipInfo, Action returnAction = null, Action mainUIButtonClickAction = null)
        {
            _mode = mode;
            _equip = equipInfo;
            _returnAction = returnAction;
            _mainUIButtonClickAction = mainUIButtonClickAction;
        }

        protected override bool OnStart()
        {
            Debug.Log("EquipEnhanceReformUITask::OnStart");

            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("EquipEnhanceReformUITask::OnStop");

            // Result popups are hidden and the guide cleanup is dropped in both OnStop and
            // OnPause. This stops a resumed or restarted task from showing a stale result or
            // running an old guide's callback.
            _enhanceUICtrl.EnhanceResultCritical.Hide();
            _enhanceUICtrl.EnhanceResultNormal.Hide();

            eventOnUserGuideEnd = null;

            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("EquipEnhanceReformUITask::OnResume");

            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("EquipEnhanceReformUITask::OnPause");

            _enhanceUICtrl.EnhanceResultCritical.Hide();
            _enhanceUICtrl.EnhanceResultNormal.Hide();

            eventOnUserGuideEnd = null;

            base.OnPause();
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("EquipEnhanceReformUITask::OnLoadResComplete");

            // The layer is pushed onto the scene stack on every load completion, before the
            // controller lookup.
            SceneManager.instance.PushStack(_uiLayer);

            // Lookup and event binding run only while no controller is set. If _uiCtrl is still
            // set on a later load, the handlers are not subscribed a second time.
            if (_enhanceUICtrl == null)
            {
                // Inactive children are searched too (the true argument). Only the first
                // controller found is used.
                EquipEnhanceReformUIController[] enhanceCtrllerArray = _uiLayer.GetComponentsInChildren<EquipEnhanceReformUIController>(true);
                if (enhanceCtrllerArray.Length == 0)
                {
                    throw new Exception("EquipEnhanceReformUIController can not find");
                }
                _enhanceUICtrl = enhanceCtrllerArray[0];
                _enhanceUICtrl.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _enhanceUICtrl.EventOnReturnButtonClick += OnReturnButtonClick;
                _enhanceUICtrl.EventOnEnhaceTabClick += OnEnhaceTabClick;
                _enhanceUICtrl.EventOnAutoEnhaceButtonClick += OnAutoEnhaceButtonClick;
                _enhanceUICtrl.EventOnEnhaceButtonClick += OnEnhaceButtonClick;
                _enhanceUICtrl.EventOnReformTabClick += OnReformTabClick;
                _enhanceUICtrl.EventOnReform1ButtonClick += OnReform1ButtonClick;
                _enhanceUICtrl.EventOnReform5ButtonClick += OnReform5ButtonClick;
                _enhanceUICtrl.EventOnAcceptButtonClick += OnAcceptButtonClick;
                _enhanceUICtrl.EventOnGiveUpButtonClick += OnGiveUpButtonClick;
            }

            // The empty parameter forces a full InitWithEquip, unlike the handler refreshes that
            // pass "NoInitEquip". Input is unblocked only after the view has been filled.
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;

            // The layer is found or created by name, and the load-finished callback is attached to
            // its events so loading continues when the layer is ready.
            _uiLayer = sceneManager.FindOrCreateLayer("EquipEnhanceReformUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("EquipEnhanceReformUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("EquipEnhanceReformUITask::OnLayerLoadFinished");

            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(System.Collections.Generic.Dictionary<string, SpriteInfo> spriteDict)
        {
            // Only the equipment icon is requested. Dictionary.Add throws when the key is already
            // present, so the dictionary passed in must not already hold this icon path.
            var iconSpriteInfo = new SpriteInfo(_equip.ConfEquipInfo.IconRes);
            spriteDict.Add(_equip.ConfEquipInfo.IconRes, iconSpriteInfo);
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            Debug.Log("EquipEnhanceReformUITask::UpdateDynamicDataToView");

            // Contains is a substring test, so any parameter that includes "NoInitEquip" skips
            // re-initialising the controller with the equipment and sprites. The empty string
            // passed from OnLoadResComplete does not skip it.
            if (!param.Contains("NoInitEquip"))
            {
                _enhanceUICtrl.InitWithEquip(_equip, _spriteDict);
            }

            // The switch happens only when the controller's mode differs. Same-mode refreshes,
            // such as after a successful enhance, therefore do not reset the view.
            if (_enhanceUICtrl.Mode != _mode)
            {
                _enhanceUICtrl.SwitchMode(_mode);
            }

            switch (_mode)
            {
                case "Enhance":
                    // The enhance view is given the player's gameMoney, while the reform views
                    // below use goldMoney.
                    _enhanceUICtrl.UpdateEnhanceInfo(GameClient.instance.playerContext.gameMoney);
                    break;
                case "Reform":
                    // Both reform modes share the lower panel, filled with the reform item count
                    // (cast to int) and the player's gold.
                    _enhanceUICtrl.UpdateReformDownPart((int)GameClient.instance.playerContext.GetItemCountById(_reformItemId), GameClient.instance.playerContext.goldMoney);
                    _enhanceUICtrl.UpdateReformProperty();
                    break;
                case "ReformResult":
                    _enhanceUICtrl.UpdateReformDownPart((int)GameClient.instance.playerContext.GetItemCountById(_reformItemId), GameClient.instance.playerContext.goldMoney);
                    // _reformResult was stored by the reform ack handler just before the mode
                    // changed to this value.
                    _enhanceUICtrl.SetReformResult(_reformResult);
                    break;
                default:
                    break;
            }

            // A guide for this screen that activates on UI loading is launched here with
            // BlockUIInput and UnblockUIInput as its two callbacks. The cleanup added next pauses
            // the guide task the next time OnUserGuideEnd runs.
            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(EquipEnhanceReformUITask).Name));
            if (userGuideData != null && userGuideData.IsActivateByUILoading == true)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, () => BlockUIInput(), () => UnblockUIInput());
                eventOnUserGuideEnd += () => UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
            }
        }

        /// <summary>
        /// Pauses this task and only then runs the return callback, if one was given. The callback
        /// therefore always runs with this screen already paused.
        /// </summary>
        private void OnReturnButtonClick()
        {
            Debug.Log("EquipEnhanceReformUITask::OnReturnButtonClick");

            // Every handler opens with the same two guards: clicks are ignored while _blockUI is
            // set and whenever the task is not in the Running state.
            if (_blockUI)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");

            // Each accepted click first ends the pending guide step. That call may launch the next
            // guide, one that activates on clicks.
            OnUserGuideEnd();

            if (_returnAction != null)
            {
                Pause();
                _returnAction();
            }
            else
            {
                Pause();
            }
        }

        /// <summary>
        /// Unlike the return button, this runs the main-scene callback before Pause and clears it
        /// after a single use. It then starts the main scene UI task.
        /// </summary>
        protected override void OnUIMainUIButtonClick()
        {
            if (_blockUI)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");

            OnUserGuideEnd();

            if (_mainUIButtonClickAction != null)
            {
                _mainUIButtonClickAction();
                _mainUIButtonClickAction = null;
            }

            Pause();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, null);
        }

        private void OnEnhaceTabClick()
        {
            Debug.Log("EquipEnhanceReformUITask::OnEnhaceTabClick");

            if (_blockUI)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // Clicking the tab that is already active only plays the sound and ends the guide
            // step, with no refresh. From "Reform" or "ReformResult", the click switches the view
            // to enhance.
            if (_mode == "Enhance")
            {
                return;
            }
            _mode = "Enhance";
            UpdateDynamicDataToView("NoInitEquip");
        }

        /// <summary>
        /// Same flow as OnEnhaceButtonClick, except the request is sent with isAuto set. The level
        /// increase the server reports decides the normal or critical display in EnhaceSucces.
        /// </summary>
        private void OnAutoEnhaceButtonClick()
        {
            Debug.Log("EquipEnhanceReformUITask::OnAutoEnhaceButtonClick");

            if (_blockUI)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // CheckEnhanceable returns 0 when enhancing is allowed. Any other code is turned into
            // a reason text and shown without contacting the server.
            int enhanceState = _equip.CheckEnhanceable();
            if (enhanceState != 0)
            {
                TipsBoxTask.Show(_equip.GetReasonFormCheckEnhanceable(enhanceState), TipsBoxTask.TipsType.YELLOW);
                return;
            }

            // Input is blocked before the request and unblocked first thing in onStop, on success
            // and failure alike.
            BlockUIInput();

            EquipEnhanceNetTask task = new EquipEnhanceNetTask(_equip, isAuto: true);
            // Failures are split into a relogin message and a generic one from the string table.
            // On failure the view is not refreshed.
            task.onStop += (Task t) =>
                {
                    UnblockUIInput();
                    EquipEnhanceNetTask enhanceTask = t as EquipEnhanceNetTask;
                    if (enhanceTask.isSuccess)
                    {
                        PMCommonUtility.PlaySoundWithID("EquipEnhance");

                        UpdateDynamicDataToView("NoInitEquip");
                        // Follows the same order as the manual enhance: the view is refreshed
                        // first, then the result animation starts, then the effect and panels are
                        // shown.
                        _enhanceUICtrl.StartEnhanceResult(enhanceTask.EnhanceLevelInc, enhanceTask.HPInc, enhanceTask.AttackInc);

                        EnhaceSucces(enhanceTask);
                    }
                    else if (enhanceTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.YELLOW);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.YELLOW);
                    }
                };
            task.Start();
        }

        private void OnEnhaceButtonClick()
        {
            Debug.Log("EquipEnhanceReformUITask::OnEnhaceButtonClick");

            if (_blockUI)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            int enhanceState = _equip.CheckEnhanceable();
            if (enhanceState != 0)
            {
                TipsBoxTask.Show(_equip.GetReasonFormCheckEnhanceable(enhanceState), TipsBoxTask.TipsType.YELLOW);
                return;
            }

            BlockUIInput();

            EquipEnhanceNetTask task = new EquipEnhanceNetTask(_equip, isAuto: false);
            task.onStop += (Task t) =>
            {
                UnblockUIInput();
                EquipEnhanceNetTask enhanceTask = t as EquipEnhanceNetTask;
                if (enhanceTask.isSuccess)
                {
                    PMCommonUtility.PlaySoundWithID("EquipEnhance");

                    UpdateDynamicDataToView("NoInitEquip");
                    // 增强结果要在视图数据更新完之后显示
                    _enhanceUICtrl.StartEnhanceResult(enhanceTask.EnhanceLevelInc, enhanceTask.HPInc, enhanceTask.AttackInc);

                    EnhaceSucces(enhanceTask);
                }
                else if (enhanceTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.YELLOW);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.YELLOW);
                }
            };
            task.Start();
        }

        private void OnReformTabClick()
        {
            Debug.Log("EquipEnhanceReformUITask::OnReformTabClick");

            if (_blockUI)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // Reform mode is gated by the level requirement for the reform function. Below that
            // level, the requirement's text is shown and the mode stays unchanged.
            ConfMainSceneUIFunctionLevelRequirement requirement = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_EquipReform);

            if (GameClient.instance.playerContext.bjLevel < requirement.NeedLevel)
            {
                TipsBoxTask.Show(requirement.LowerLevelInfo, TipsBoxTask.TipsType.YELLOW);

                return;
            }

            // There is no already-in-Reform check here, so every accepted click refreshes the
            // view. A click from "ReformResult" also leaves the result view.
            _mode = "Reform";
            UpdateDynamicDataToView("NoInitEquip");
        }

        /// <summary>
        /// Requests one reform roll, normal or advanced as chosen in the controller. On success the
        /// screen moves to "ReformResult" with the returned properties until the player accepts or
        /// gives up.
        /// </summary>
        private void OnReform1ButtonClick()
        {
            Debug.Log("EquipEnhanceReformUITask::OnReform1ButtonClick");

            if (_blockUI)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // The same count and advance flag go to both the local check and the request. For
            // example, the 5-roll button with advance selected is checked as (5, true) and then
            // sent as type 2 with count 5.
            int reformState = _equip.CheckReformable(1, _enhanceUICtrl.IsAdvanceReform());
            if (reformState != 0)
            {
                TipsBoxTask.Show(_equip.GetReasonFromCheckReformable(reformState), TipsBoxTask.TipsType.YELLOW);
                return;
            }

            BlockUIInput();

            EquipReformNetTask task = new EquipReformNetTask(_equip, 1, _enhanceUICtrl.IsAdvanceReform());
            task.onStop += (Task t) =>
            {
                UnblockUIInput();
                EquipReformNetTask reformTask = t as EquipReformNetTask;
                if (reformTask.isSuccess)
                {
                    // The result is stored before the refresh because the "ReformResult" branch of
                    // the view update reads it.
                    _mode = "ReformResult";
                    _reformResult = reformTask.ReformInfo;
                    UpdateDynamicDataToView("NoInitEquip");
                }
                else if (reformTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.YELLOW);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.YELLOW);
                }
            };
            task.Start();
        }

        /// <summary>
        /// Identical to OnReform1ButtonClick but with a roll count of 5, used both in the local
        /// check and in the request.
        /// </summary>
        private void OnReform5ButtonClick()
        {
            Debug.Log("EquipEnhanceReformUITask::OnReform5ButtonClick");

            if (_blockUI)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            int reformState = _equip.CheckReformable(5, _enhanceUICtrl.IsAdvanceReform());
            if (reformState != 0)
            {
                TipsBoxTask.Show(_equip.GetReasonFromCheckReformable(reformState), TipsBoxTask.TipsType.YELLOW);
                return;
            }

            BlockUIInput();

            EquipReformNetTask task = new EquipReformNetTask(_equip, 5, _enhanceUICtrl.IsAdvanceReform());
            task.onStop += (Task t) =>
            {
                UnblockUIInput();
                EquipReformNetTask reformTask = t as EquipReformNetTask;
                if (reformTask.isSuccess)
                {
                    _mode = "ReformResult";
                    _reformResult = reformTask.ReformInfo;
                    UpdateDynamicDataToView("NoInitEquip");
                }
                else if (reformTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.YELLOW);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.YELLOW);
                }
            };
            task.Start();
        }

        /// <summary>
        /// Commits the pending reform result with a request that takes no arguments. On success the
        /// screen returns to "Reform", the view is refreshed, and then the reform effect and the
        /// controller's reform result animation play.
        /// </summary>
        private void OnAcceptButtonClick()
        {
            Debug.Log("EquipEnhanceReformUITask::OnAcceptButtonClick");

            if (_blockUI)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            BlockUIInput();

            EquipReformSaveNetTask task = new EquipReformSaveNetTask();
            task.onStop += (Task t) =>
            {
                UnblockUIInput();
                EquipReformSaveNetTask reformTask = t as EquipReformSaveNetTask;
                if (reformTask.isSuccess)
                {
                    // The mode changes before the refresh so the view redraws the reform
                    // properties, which now include the saved result.
                    _mode = "Reform";
                    UpdateDynamicDataToView("NoInitEquip");
                    ShowReformEffect(_enhanceUICtrl.EquipEnhanceReformEffectPrefab);
                    _enhanceUICtrl.StartReformResult();
                }
                else if (reformTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.YELLOW);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.YELLOW);
                }
            };
            task.Start();
        }

        /// <summary>
        /// Plays the enhance effect, makes the result root visible and picks one panel. A level
        /// increase of 1 or less uses the normal panel and anything higher uses the critical one.
        /// For example, EnhanceLevelInc 3 hides the normal panel and shows attack, HP and 3 on the
        /// critical panel.
        /// </summary>
        private void EnhaceSucces(EquipEnhanceNetTask retTask)
        {
            ShowEnhanceEffect(_enhanceUICtrl.EquipEnhanceEffectPrefab);

            _enhanceUICtrl.EnhanceResultRoot.gameObject.SetActive(true);
            if (retTask.EnhanceLevelInc <= 1)
            {
                _enhanceUICtrl.EnhanceResultNormal.SetValue(retTask.AttackInc, retTask.HPInc, retTask.EnhanceLevelInc);
                _enhanceUICtrl.EnhanceResultCritical.Hide();
            }
            else
            {
                _enhanceUICtrl.EnhanceResultNormal.Hide();
                _enhanceUICtrl.EnhanceResultCritical.SetValue(retTask.AttackInc, retTask.HPInc, retTask.EnhanceLevelInc);
            }
        }

        /// <summary>
        /// Creates the effect under the controller's effect root on the first call only, then
        /// replays it. A prefab passed on later calls is ignored.
        /// </summary>
        private void ShowEnhanceEffect(UnityEngine.GameObject EffectPrefab)
        {
            if (EnhanceEffectGameObject == null)
            {
                EnhanceEffectGameObject = NGUITools.AddChild(_enhanceUICtrl.EquipEnhanceEffectRoot, EffectPrefab);
            }
            UpdateEffect(EnhanceEffectGameObject);
        }

        /// <summary>
        /// Same lazy creation as ShowEnhanceEffect, kept in its own field so the reform and enhance
        /// effects coexist under the same root.
        /// </summary>
        private void ShowReformEffect(UnityEngine.GameObject ReformEffectPrefab)
        {
            if (ReformEffectGameObject == null)
            {
                ReformEffectGameObject = NGUITools.AddChild(_enhanceUICtrl.EquipEnhanceEffectRoot, ReformEffectPrefab);
            }
            UpdateEffect(ReformEffectGameObject);
        }

        /// <summary>
        /// Uses the particle system on the object itself, or else the first one found among its
        /// children. A stopped system is simply played. A running one is stopped and played again
        /// so every success restarts the effect, and the true arguments include child systems.
        /// </summary>
        private void UpdateEffect(UnityEngine.GameObject EffectGameObject)
        {
            UnityEngine.ParticleSystem particleSystem = EffectGameObject.GetComponent<UnityEngine.ParticleSystem>();
            if (particleSystem == null)
            {
                particleSystem = EffectGameObject.GetComponentInChildren<UnityEngine.ParticleSystem>();
            }

            if (particleSystem.isStopped)
            {
                particleSystem.Play(true);
            }
            else
            {
                particleSystem.Stop(true);
                particleSystem.Play(true);
            }
        }

        /// <summary>
        /// Leaves the result view without any request and returns to "Reform". _reformResult keeps
        /// its value but is no longer shown.
        /// </summary>
        private void OnGiveUpButtonClick()
        {
            Debug.Log("EquipEnhanceReformUITask::OnGiveUpButtonClick");

            if (_blockUI)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            _mode = "Reform";
            UpdateDynamicDataToView("NoInitEquip");
        }

        /// <summary>
        /// Runs and clears the cleanup from the last guide launch, which pauses the guide task. It
        /// then looks up a guide for this screen that activates on UI clicks and, if one exists,
        /// launches it with a new cleanup. Since every click handler calls this, each click can
        /// close one guide step and open the next.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(EquipEnhanceReformUITask).Name));
            if (userGuideData != null && userGuideData.IsActivateByUIClicked == true)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, () => BlockUIInput(), () => UnblockUIInput());
                eventOnUserGuideEnd += () => UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
            }
        }
    }

    /// <summary>
    /// 装备强化网络交互任务。
    /// 会发送EquipEnhanceRequest消息。等待EquipEnhanceAck消息到达。
    /// </summary>
    internal class EquipEnhanceNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Set in the constructor and read only when the request is sent.
        /// </summary>
        private ClientEquipInfo _equipInfo;
        private bool _isAuto;

        /// <summary>
        /// All four properties are filled by OnEquipEnhanceAck before Stop, so they are valid
        /// inside onStop handlers. The increments come from the ack event's arguments, not from the
        /// message.
        /// </summary>
        public Protocol.EquipEnhanceAck Msg { get; private set; }
        public int EnhanceLevelInc { get; private set; }
        public int HPInc { get; private set; }
        public int AttackInc { get; private set; }

        public EquipEnhanceNetTask(ClientEquipInfo equipInfo, bool isAuto) : base(typeof(EquipEnhanceNetTask).Name)
        {
            _equipInfo = equipInfo;
            _isAuto = isAuto;
        }

        /// <summary>
        /// The player context subscription is paired with removal in UnregisterNetworkEvent. The
        /// base registration runs first and is torn down last.
        /// </summary>
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnEquipEnhanceAck += OnEquipEnhanceAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnEquipEnhanceAck -= OnEquipEnhanceAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // Sends the request with the equipment's instance id and the auto flag. The reply
            // arrives through the ack event registered above.
            GameClient.instance.playerContext.OnEquipEnhance(_equipInfo.InstanceId, _isAuto);
        }

        private void OnEquipEnhanceAck(Protocol.EquipEnhanceAck msg, int enhanceLevelInc, int hpInc, int attackInc)
        {
            Debug.Log("EquipEnhanceNetTask::OnEquipEnhanceAck");
            // A result of 0 means success. The increments are copied whatever the result, and Stop
            // ends the task, which is when the UI task's onStop handler runs.
            isSuccess = (msg.Result == 0);
            Msg = msg;
            EnhanceLevelInc = enhanceLevelInc;
            HPInc = hpInc;
            AttackInc = attackInc;

            Stop();
        }
    }

    /// <summary>
    /// 装备改造网络交互任务。
    /// 会发送EquipReformRequest消息。等待EquipReformAck消息到达。
    /// </summary>
    internal class EquipReformNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// The number of rolls (1 or 5 from the UI) and whether the advanced reform is used.
        /// </summary>
        private ClientEquipInfo _equipInfo;
        private int _count;
        private bool _isAdvance;

        public Protocol.EquipReformAck Msg { get; private set; }
        public EquipReformPropertyInfo ReformInfo { get; private set; }

        public EquipReformNetTask(ClientEquipInfo equipInfo, int count, bool isAdvance) : base(typeof(EquipReformNetTask).Name)
        {
            _equipInfo = equipInfo;
            _count = count;
            _isAdvance = isAdvance;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnEquipReformAck += OnEquipReformAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnEquipReformAck -= OnEquipReformAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The advance flag goes out as a type number: 2 for advanced and 1 for normal.
            GameClient.instance.playerContext.OnEquipReform(_equipInfo.InstanceId, _isAdvance ? 2 : 1, _count);
        }

        private void OnEquipReformAck(Protocol.EquipReformAck msg)
        {
            Debug.Log("EquipReformNetTask::OnEquipReformAck");
            isSuccess = (msg.Result == 0);
            Msg = msg;
            // ReformInfo is built only when the ack carries a property block; otherwise it stays
            // null. It copies HP, attack and the two damage modifiers.
            if (msg.ReformProperty != null)
            {
                ReformInfo = new EquipReformPropertyInfo();
                ReformInfo.HP = msg.ReformProperty.HP;
                ReformInfo.Attack = msg.ReformProperty.Attack;
                ReformInfo.DamageRecvAdd = msg.ReformProperty.DamageRecvAdd;
                ReformInfo.DamageAdd = msg.ReformProperty.DamageAdd;
            }

            Stop();
        }
    }

    /// <summary>
    /// 装备改造结果保存网络交互任务。
    /// 等待EquipReformSaveResultAck消息到达。
    /// </summary>
    internal class EquipReformSaveNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Holds the ack once it arrives. Nothing else in it is read here.
        /// </summary>
        public Protocol.EquipReformSaveResultAck Msg { get; private set; }

        public EquipReformSaveNetTask() : base(typeof(EquipReformSaveNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnEquipReformSaveResultAck += OnEquipReformSaveResultAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnEquipReformSaveResultAck -= OnEquipReformSaveResultAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The save request takes no arguments, unlike the enhance and reform requests, which
            // name the equipment.
            GameClient.instance.playerContext.OnEquipReformSave();
        }

        private void OnEquipReformSaveResultAck(Protocol.EquipReformSaveResultAck msg)
        {
            Debug.Log("EquipReformSaveNetTask::OnEquipReformSaveResultAck");
            // Any arriving save ack marks the task successful; the message's content is not
            // inspected before Stop.
            isSuccess = true;
            Msg = msg;

            Stop();
        }
    }
}
