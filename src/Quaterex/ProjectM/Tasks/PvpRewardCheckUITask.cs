/*
 * Shows the arena reward for the player's current rank, the reward returned for the next rank, and
 * the rewards for ranks 1 to 10. UpdateDynamicDataCacheImpl fills the top-ten list, and
 * OnLayerLoadFinished waits for the single prefab layer to report that it is loaded.
 * OnLoadResComplete then binds the controller and fills the view from playerContext. There are no
 * dynamic sprites, so the layer alone decides when loading is complete.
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
    public class PvpRewardCheckUITask : UITaskBase
    {
        bool Flag { get { return boc; } }
        /// <summary>
        /// Pairs of rank and reward config for ranks 1 to 10, in rank order.
        /// </summary>
        private List<KeyValuePair<int, ConfArenaReward>> _topRewardInfo = new List<KeyValuePair<int, ConfArenaReward>>();
        private PvpRewardCheckUIController baseController
        {
            get
            {
                return _uiCtrl as PvpRewardCheckUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        public PvpRewardCheckUITask() : base(typeof(PvpRewardCheckUITask).Name) { }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager uiManager = SceneManager.instance;
            _uiLayer = uiManager.FindOrCreateLayer("PvpRewardCheckUIPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PvpRewardCheckUIPrefab") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            _topRewardInfo.Clear();

            // Ranks 1 to 10 are queried one at a time, and ranks with no reward config are left
            // out. For example, if only ranks 1 to 6 return a config, the list holds six entries.
            for (int i = 1; i <= 10; ++i)
            {
                ConfArenaReward info = GameClient.instance.playerContext.GetArenaRewardByRank(i);
                if (info != null)
                {
                    _topRewardInfo.Add(new KeyValuePair<int, ConfArenaReward>(i, info));
                }
            }
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            //do nothing
        }

        protected override void OnLoadResComplete()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnLoadResComplete");

            SceneManager uiManager = SceneManager.instance;
            uiManager.PushStack(_uiLayer);

            if (baseController == null)
            {
                // The controller is bound and the close handler subscribed only the first time.
                // Throws if the layer has no PvpRewardCheckUIController.
                PvpRewardCheckUIController[] ctrls = _uiLayer.GetComponentsInChildren<PvpRewardCheckUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("PvpRewardCheckUIController can not find");
                }

                baseController = ctrls[0];
                baseController.eventOnButtonCloseClick += OnButtonCloseClick;
            }

            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            // The handler is detached once the layer reports LoadOk, unless the task has already
            // stopped. Completion is checked on every event, since isLoaded is the only condition.
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk)
            {
                if (state != TaskState.Stopped)
                {
                    _uiLayer.events -= OnLayerLoadFinished;
                }
            }

            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        protected override bool CheckLoadResComplete()
        {
            return _uiLayer.isLoaded;
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // rankInfo is used without a null check, so the current rank must have a reward
            // config; only the next reward may be missing.
            ConfArenaReward rankInfo = GameClient.instance.playerContext.GetArenaRewardByRank(GameClient.instance.playerContext.currentArenaRank);
            ConfArenaReward nextRankInfo = GameClient.instance.playerContext.GetNextRankArenaReward();

            baseController.SetSelfCoinsValue(rankInfo.GameMoney);
            baseController.SetSelfGoldValue(rankInfo.GlodMoney);
            baseController.SetSelfPrestigeValue(rankInfo.Credit);
            baseController.SetSelfRankRange(rankInfo.RankMin, rankInfo.RankMax);

            if (nextRankInfo != null)
            {
                baseController.SetNextCoinsValue(nextRankInfo.GameMoney);
                baseController.SetNextGoldValue(nextRankInfo.GlodMoney);
                baseController.SetNextPrestigeValue(nextRankInfo.Credit);
                baseController.SetNextRankRange(nextRankInfo.RankMin, nextRankInfo.RankMax);
            }
            else
            {
                // When there is no next reward, the top-ten block takes the next-reward block's
                // position and that block is hidden, so no empty gap is left.
                baseController.top10RewardInfoRootObj.transform.localPosition = baseController.nextRewardRootObj.transform.localPosition;
                baseController.nextRewardRootObj.SetActive(false);
            }

            baseController.UpdateTopRewardList(_topRewardInfo);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        /// <summary>
        /// Only Flag blocks closing, with no running-state check. Stop ends this task after the
        /// cancel sound plays.
        /// </summary>
        private void OnButtonCloseClick()
        {
            if (Flag)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");

            Stop();
        }
    }
}
