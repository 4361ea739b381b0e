/*
 * Shows a PVP battle's win or loss and offers three buttons: view the opponent's team, replay the
 * battle, or confirm to leave. SetupForStart stores the fight data and must run before the task
 * starts. The data is then shown once the layer loads and the controller is bound. Viewing the
 * team pauses this task and reopens a fresh result task with the same data afterwards. Replaying
 * starts a PvpBattleTask that names this type as its return screen. Confirming requests arena or
 * DaoChang info, depending on mode, then opens that menu.
 */
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    class PvpBattleReplayResultUITask : UITaskBase
    {
        /// <summary>
        /// Every button handler checks this and ignores clicks while it is true.
        /// </summary>
        bool isInputBlocked { get { return boc; } }
        protected ProPVPFightInfo _fightInfo;
        protected ProPVPFightDropInfo _dropInfo;
        protected int _selfTeamIndex;
        protected string _team0Name;
        protected string _team1Name;
        protected string _mode;

        public PvpBattleReplayResultUITask()
            : base(typeof(PvpBattleReplayResultUITask).Name)
        {
        }

        /// <summary>
        /// Lets subclasses register under their own type name.
        /// </summary>
        protected PvpBattleReplayResultUITask(Type actualType)
            : base(actualType.Name)
        {
        }

        /// <summary>
        /// Mode picks the destination of the confirm button; only NormalPvp and DaoChangPvp lead
        /// anywhere.
        /// </summary>
        public void SetupForStart(ProPVPFightInfo fightInfo, ProPVPFightDropInfo dropInfo, int selfTeamId, string team0Name, string team1Name, string mode = "NormalPvp")
        {
            _fightInfo = fightInfo;
            _dropInfo = dropInfo;
            _selfTeamIndex = selfTeamId;
            _team0Name = team0Name;
            _team1Name = team1Name;
            _mode = mode;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer("PvpBattleReplayResultUI", ScreenLayerType.UI,
                new string[] { ResourcePathHelper.GetResPath("PvpBattleReplayResultUI") });
            // OnLayerLoadFinished is called through the layer's event once its resources have
            // loaded.
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> _spriteDict)
        {
            // The screen loads no dynamic sprites.
            return;
        }

        protected override void ClearDynamicRes()
        {
            if (_uiCtrl != null)
            {
                _uiCtrl.ClearContext();
                // Nulling the controller makes OnLoadResComplete look it up and subscribe its
                // button events again.
                _uiCtrl = null;
            }
            _spriteDict.Clear();
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);

            // Binds the button events only when no controller is held, so each controller instance
            // is subscribed once.
            if (_uiCtrl == null)
            {
                var controllers = _uiLayer.GetComponentsInChildren<PvpBattleReplayResultUIController>(true);
                if (controllers.Length == 0)
                {
                    // The loaded layer must contain the controller, even on an inactive object,
                    // since the search includes inactive children.
                    throw new System.Exception("PvpBattleReplayResultController can not find");
                }
                _uiCtrl = controllers[0];
                (_uiCtrl as PvpBattleReplayResultUIController).eventOnButtonBattleTeamClick += OnButtonBattleTeamClick;
                (_uiCtrl as PvpBattleReplayResultUIController).eventOnButtonConfirmClick += OnButtonConfirmClick;
                (_uiCtrl as PvpBattleReplayResultUIController).eventOnButtonReplayClick += OnButtonReplayClick;
            }

            UpdateDynamicDataToView(string.Empty);
            // Input is unblocked only after the view has been filled.
            this.UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            (_uiCtrl as PvpBattleReplayResultUIController).SetBattleResult(_fightInfo.Result == _selfTeamIndex);
        }

        protected virtual void OnButtonBattleTeamClick()
        {
            if (isInputBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Pauses this task; the closing callback starts a new result task with the same stored
            // fields instead of resuming.
            Pause();

            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate (BattleTeamUITask task)
            {
                // Shows the opponent's team: Team1 when the player is team 0, otherwise Team0.
                var team = ((_selfTeamIndex == 0) ? _fightInfo.Team1 : _fightInfo.Team0);
                task.SetupForStartByAnotherTeam(team, new System.Action(() =>
                {
                    UITaskManager.Instance.StartUITask<PvpBattleReplayResultUITask>(typeof(PvpBattleReplayResultUITask).Name, delegate (PvpBattleReplayResultUITask returnTask)
                    {
                        returnTask.SetupForStart(_fightInfo, _dropInfo, _selfTeamIndex, _team0Name, _team1Name, _mode);
                    });
                }));

            });
        }

        protected virtual void OnButtonConfirmClick()
        {
            if (isInputBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // 返回竞技场或者王座之战菜单
            switch (_mode)
            {
                case "NormalPvp":
                    // Input stays blocked while the request is in flight; onStop unblocks it
                    // whether or not the request succeeded.
                    this.BlockUIInput();
                    var task = new PVPArenaInfoReqNetTask();
                    task.onStop += new System.Action<Core.Task>((_task) =>
                    {
                        this.UnblockUIInput();
                        var enterTask = _task as PVPArenaInfoReqNetTask;

                        if (enterTask.isSuccess)
                        {
                            // This task stops only on success; on failure the result screen stays
                            // and a tip is shown.
                            Stop();
                            UITaskManager.Instance.StartUITask<PvpArenaUITask>(typeof(PvpArenaUITask).Name, delegate (PvpArenaUITask uiTask)
                            {
                                // Once the arena view finishes filling, its record view is opened.
                                uiTask.eventOnDynamicDataToViewFinished += delegate (PvpArenaUITask newTask)
                                {
                                    newTask.OnRecordButtonClick();
                                };
                                uiTask.SetupForStart(enterTask.Msg);
                            });
                        }
                        else
                        {
                            // A relogin failure and other failures show different string table
                            // messages.
                            if (enterTask.isRelogin)
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxParam.ShowTimeLevel.Short);
                            }
                            else
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxParam.ShowTimeLevel.Short);
                            }
                        }
                    });
                    task.Start();
                    break;
                case "DaoChangPvp":
                    this.BlockUIInput();
                    var task1 = new DaoChangInfoReqNetTask();
                    task1.onStop += new System.Action<Core.Task>((_task) =>
                    {
                        this.UnblockUIInput();
                        var enterTask = _task as DaoChangInfoReqNetTask;

                        if (enterTask.isSuccess)
                        {
                            Stop();
                            UITaskManager.Instance.StartUITask<DaoChangUITask>(typeof(DaoChangUITask).Name, delegate (DaoChangUITask uiTask)
                            {
                                // The DaoChang screen starts from the state held in the player
                                // context.
                                uiTask.SetupForStart(GameClient.instance.playerContext.clientDaoChangInfo.State);
                            });
                        }
                        else
                        {
                            if (enterTask.isRelogin)
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxParam.ShowTimeLevel.Short);
                            }
                            else
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxParam.ShowTimeLevel.Short);
                            }
                        }
                    });
                    task1.Start();
                    break;
                // Any other mode makes the confirm button play its sound and do nothing else.
                default:
                    break;
            }
        }

        protected virtual void OnButtonReplayClick()
        {
            if (isInputBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            /// 回放战斗
            UITaskManager.Instance.StartUITask<PvpBattleTask>(typeof(PvpBattleTask).Name, delegate (PvpBattleTask task)
            {
                // Passing this task's type makes the replayed battle return to this result screen,
                // with the same mode.
                task.SetupForStart(_fightInfo, _dropInfo, _team0Name, _team1Name, _selfTeamIndex, typeof(PvpBattleReplayResultUITask), _mode);
            });
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            // Returning true for both checks rebuilds resources and the data cache every time the
            // task starts.
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }
    }
}
