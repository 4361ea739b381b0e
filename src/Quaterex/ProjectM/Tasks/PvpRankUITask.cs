/*
 * Shows the PVP arena ranking list. The caller passes in the player's rank and the ranked players
 * through SetupForStart. The loading base class then calls UpdateDynamicDataCacheImpl to turn each
 * player's battle team into card icon names, and CollectAllSpriteForLoadDynamicRes to request
 * those sprites. Once the layer is loaded, OnLoadResComplete binds the controller and pushes the
 * rank, the players and their sprites to the view. The icon cache _rankPlayerTeamIcons, keyed by
 * player rank and then by team slot, is the state these steps share. Tab and item clicks pause
 * this task and start the arena, credit shop or team viewer task.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    public class PvpRankUITask : UITaskBaseWithLoading
    {
        bool Flag { get { return boc; } }
        private int _rankValue;
        private List<ProArenaPlayerRankInfo> _rankPlayerList;
        /// <summary>
        /// Maps player rank to a map of team slot index to icon resource name. It is rebuilt on
        /// every cache update and read by both the sprite collection and the view update.
        /// </summary>
        private Dictionary<int, Dictionary<int, string>> _rankPlayerTeamIcons = new Dictionary<int, Dictionary<int, string>>();
        private PvpRankUIController baseController
        {
            get
            {
                return _uiCtrl as PvpRankUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        public PvpRankUITask() : base(typeof(PvpRankUITask).Name) { }

        /// <summary>
        /// Must run before the task starts, because UpdateDynamicDataCacheImpl enumerates
        /// _rankPlayerList with no null check. The list is stored by reference.
        /// </summary>
        public void SetupForStart(int rankValue, List<ProArenaPlayerRankInfo> playerList)
        {
            _rankValue = rankValue;
            _rankPlayerList = playerList;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager uiManager = SceneManager.instance;
            _uiLayer = uiManager.FindOrCreateLayer("PvpRankUIPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PvpRankUIPrefab") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            // Cleared first so that ranks missing from a new player list do not keep stale icons.
            _rankPlayerTeamIcons.Clear();

            foreach (var info in _rankPlayerList)
            {
                Dictionary<int, string> icons = new Dictionary<int, string>();

                foreach (var slot in info.BattleTeam)
                {
                    // Slots with Index 5 or above are left out. icons.Add throws if two kept slots
                    // share the same index.
                    if (slot.Index < 5)
                    {
                        // Each lookup result is dereferenced directly, so every card must have a
                        // card config and a picture config.
                        int cardId = slot.Card.Card.CardId;
                        ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId);
                        ConfCardPictureInfo picData = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId);

                        icons.Add((int)slot.Index, picData.IconRes);
                    }
                }

                // Keyed by rank, so if two players share a Rank, only the later player's icons are
                // kept.
                _rankPlayerTeamIcons[info.Rank] = icons;
            }
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (var icons in _rankPlayerTeamIcons)
            {
                foreach (var icon in icons.Value)
                {
                    // Empty names are skipped and each name is requested only once. Several
                    // players can field the same card, and spriteDict.Add would throw on a
                    // repeated key.
                    if ( !string.IsNullOrEmpty(icon.Value) &&
                         !spriteDict.ContainsKey(icon.Value) )
                    {
                        spriteDict.Add(icon.Value, new SpriteInfo(icon.Value));
                    }
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            UnityEngine.Debug.Log("PvpRankUITask::OnLoadResComplete");

            SceneManager uiManager = SceneManager.instance;
            uiManager.PushStack(_uiLayer);

            // The controller is looked up and its events subscribed only the first time, so a
            // later reload does not add duplicate handlers. Throws if the layer has no
            // PvpRankUIController.
            if (baseController == null)
            {
                PvpRankUIController[] comps = _uiLayer.GetComponentsInChildren<PvpRankUIController>(true);
                if (comps.Length == 0)
                {
                    throw new Exception("PvpRankUIController can not find");
                }

                baseController = comps[0];
                baseController.eventOnCompetitionTabClick += OnCompetitionTabClick;
                baseController.eventOnExchangeTabClick += OnExchangeTabClick;
                baseController.eventOnHomeSceneButtonClick += OnUIMainUIButtonClick;
            }

            UpdateDynamicDataToView();
            // Input is unblocked only after the view has been filled.
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            baseController.SetRankValue(_rankValue);

            Dictionary<int, Dictionary<int, SpriteInfo>> rankPlayerTeamSpriteInfos = new Dictionary<int, Dictionary<int, SpriteInfo>>();
            foreach (var info in _rankPlayerTeamIcons)
            {
                Dictionary<int, SpriteInfo> teamIcons = new Dictionary<int, SpriteInfo>();
                foreach (var iconPair in info.Value)
                {
                    SpriteInfo spriteInfo;
                    // Icons whose sprite is not in _spriteDict, including empty names that were
                    // never requested, map to null. This way every slot still reaches the
                    // controller.
                    if (_spriteDict.TryGetValue(iconPair.Value, out spriteInfo))
                    {
                        teamIcons.Add(iconPair.Key, spriteInfo);
                    }
                    else
                    {
                        teamIcons.Add(iconPair.Key, null);
                    }
                }

                rankPlayerTeamSpriteInfos.Add(info.Key, teamIcons);
            }

            baseController.UpdatePvpRankItems(_rankPlayerList, rankPlayerTeamSpriteInfos);
            baseController.RegEventOnRankItemCheckButtonClick(OnItemCheckButtonClick);
        }

        /// <summary>
        /// Both overrides return true, so every start rebuilds the icon cache and reloads the
        /// sprites for the current player list.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        private void OnCompetitionTabClick()
        {
            // Clicks are ignored unless the task is running and Flag is unset.
            if (state != TaskState.Running)
            {
                return;
            }

            if (Flag)
            {
                return;
            }

            // Input stays blocked until the arena info request stops, whatever its outcome, so the
            // tab cannot send a second request in the meantime.
            BlockUIInput();

            PVPArenaInfoReqNetTask task = new PVPArenaInfoReqNetTask();
            task.onStop += (Task task_) =>
            {
                PVPArenaInfoReqNetTask t_ = task_ as PVPArenaInfoReqNetTask;
                
                UnblockUIInput();
                
                // On success this task is paused and the arena task receives the response message.
                // A relogin failure and any other failure each show a different string-table tip.
                if (t_.isSuccess)
                {
                    Pause();
                    UITaskManager.Instance.StartUITask<PvpArenaUITask>(typeof(PvpArenaUITask).Name, (uiTask) =>
                        {
                            uiTask.SetupForStart(t_.Msg);
                        });
                }
                else if (t_.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                }
            };

            task.Start();
        }

        private void OnExchangeTabClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }

            if (Flag)
            {
                return;
            }

            // The shop list is requested only when playerContext reports it is needed. Otherwise
            // the shop task opens at once with the same "PvpCreditShop" setup.
            if ( GameClient.instance.playerContext.NeedSendPvpCreditShopListReq() )
            {
                BlockUIInput();

                PvpCreditShopListReqNetTask task = new PvpCreditShopListReqNetTask();
                task.onStop += (Task task_) =>
                {
                    UnblockUIInput();

                    PvpCreditShopListReqNetTask t_ = task_ as PvpCreditShopListReqNetTask;
                    if (t_.isSuccess)
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name, (shopTask) =>
                            {
                                shopTask.SetupForStart("PvpCreditShop");
                            });
                    }
                    else if (t_.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                };

                task.Start();
            }
            else
            {
                Pause();
                UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name, (shopTask) =>
                    {
                        shopTask.SetupForStart("PvpCreditShop");
                    });
            }
        }

        private void OnItemCheckButtonClick(PvpRankItemUIController sender)
        {
            if (state != TaskState.Running)
            {
                return;
            }

            if (Flag)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Pauses this task and opens the team view on the clicked player's team.
            Pause();

            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (task) =>
            {
                task.SetupForStartByAnotherTeam(sender.playerInfo.BattleTeam, () =>
                {
                    // The callback starts a fresh PvpRankUITask with the rank re-read from
                    // playerContext and the same _rankPlayerList, so leaving the team view
                    // rebuilds this screen.
                    UITaskManager.Instance.StartUITask<PvpRankUITask>(typeof(PvpRankUITask).Name, (newTask) =>
                                {
                                    newTask.SetupForStart(GameClient.instance.playerContext.currentArenaRank, _rankPlayerList);
                                });
                });
            });
            
        }
    }
}
