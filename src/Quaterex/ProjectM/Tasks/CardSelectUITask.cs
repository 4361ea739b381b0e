/*
 * Shows the one-in-three card choice screen. It loads the card select layer and gathers the cut-in
 * sprites of three cards whose ids come from configurable constants. It then fills the controller
 * with each card's sprite, character name and id. When the player confirms, it sends
 * CardSelectReqNetTask. On success it stops itself and starts MainSceneUITask; on failure it shows
 * a tip. A callback given through SetupForStart runs after the base stop logic.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    public class CardSelectUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Optional callback run from OnStop; when it is null, stopping does nothing extra.
        /// </summary>
        protected System.Action _stopAction;
        
        public CardSelectUITask() : base(typeof(CardSelectUITask).Name)
        {
            
        }
        
        /// <summary>
        /// Calling this again replaces the earlier callback, since only one action is kept.
        /// </summary>
        public void SetupForStart(System.Action stopAction)
        {
            _stopAction = stopAction;
        }
        
        protected override void OnStop()
        {
            base.OnStop();
            if (_stopAction != null)
            {
                _stopAction();
            }
        }

        // 开始加载图层资源
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneMgr = SceneManager.instance;
            // The layer is found or created by its prefab name, and the caller's load-finished
            // handler is attached to its events.
            _uiLayer = sceneMgr.FindOrCreateLayer("CardSelectUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("CardSelectUIPrefab"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("CardListUITask::OnLayerLoadFinished");
            // The handler detaches only on LoadOk for this layer while the task is not stopped.
            // Other events leave it subscribed. The base handler runs in every case.
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }
            
            base.OnLayerLoadFinished(layerName, eventName, param);
        }
        
        /// <summary>
        /// Each configured card id resolves to a card, then to its picture info, whose
        /// BattleCutInRes path is both the sprite key and its resource. Dictionary.Add throws
        /// ArgumentException on a duplicate key, so two cards sharing one BattleCutInRes would fail
        /// here.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            var cardID1 = LogicDataHelper.ConfigDataLoader.
                GetConfigableConst(Config.ConfigableConstId.ConfigableConstId_CardSelectOneInThreeCardId1).Value;
            var cardID2 = LogicDataHelper.ConfigDataLoader.
                GetConfigableConst(Config.ConfigableConstId.ConfigableConstId_CardSelectOneInThreeCardId2).Value;
            var cardID3 = LogicDataHelper.ConfigDataLoader.
                GetConfigableConst(Config.ConfigableConstId.ConfigableConstId_CardSelectOneInThreeCardId3).Value;
            var card1 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardID1);
            var cardPic1 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card1.CardPictureId);
            var sp1 = new SpriteInfo(cardPic1.BattleCutInRes);
            spriteDict.Add(cardPic1.BattleCutInRes, sp1);

            var card2 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardID2);
            var cardPic2 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card2.CardPictureId);
            var sp2 = new SpriteInfo(cardPic2.BattleCutInRes);
            spriteDict.Add(cardPic2.BattleCutInRes, sp2);
            
            var card3 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardID3);
            var cardPic3 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card3.CardPictureId);
            var sp3 = new SpriteInfo(cardPic3.BattleCutInRes);
            spriteDict.Add(cardPic3.BattleCutInRes, sp3);
        }
        
        protected override void OnLoadResComplete()
        {
            Debug.Log("CardSelectUITask::OnLoadResComplete");

            var sceneMgr = SceneManager.instance;
            sceneMgr.PushStack(_uiLayer);
            
            if (_uiLayer != null)
            {
                // Passing true includes inactive children, so the controller is found even on a
                // disabled object. The first match is used, and finding none throws.
                var ctrls = _uiLayer.GetComponentsInChildren<CardSelectUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new System.Exception("CardSelectUIController can not find");
                }

                _cardSelectCtrl = ctrls[0];
            }
            // The view's confirm event delivers the chosen card index to OnCardSelectConfirm.
            _cardSelectCtrl.EventOnCardSelectConfirm += OnCardSelectConfirm;
            // The three cards are written to the view before input is unblocked.
            UpdateDynamicDataToView("");
            UnblockUIInput();
        }

        /// <summary>
        /// Repeats the id-to-picture lookups from CollectAllSpriteForLoadDynamicRes and reads
        /// sprites from _spriteDict under the same BattleCutInRes keys. A key that was not
        /// collected makes the indexer throw KeyNotFoundException. The controller receives sprite,
        /// character name and id for slots 1, 2 and 3 in that order.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            var cardID1 = LogicDataHelper.ConfigDataLoader.
                GetConfigableConst(Config.ConfigableConstId.ConfigableConstId_CardSelectOneInThreeCardId1).Value;
            var cardID2 = LogicDataHelper.ConfigDataLoader.
                GetConfigableConst(Config.ConfigableConstId.ConfigableConstId_CardSelectOneInThreeCardId2).Value;
            var cardID3 = LogicDataHelper.ConfigDataLoader.
                GetConfigableConst(Config.ConfigableConstId.ConfigableConstId_CardSelectOneInThreeCardId3).Value;
            
            var card1 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardID1);
            var cardPic1 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card1.CardPictureId);
            var sp1 = _spriteDict[cardPic1.BattleCutInRes];
            
            var card2 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardID2);
            var cardPic2 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card2.CardPictureId);
            var sp2 = _spriteDict[cardPic2.BattleCutInRes];
            
            var card3 = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardID3);
            var cardPic3 = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card3.CardPictureId);
            var sp3 = _spriteDict[cardPic3.BattleCutInRes];
            
            _cardSelectCtrl.InitCardSelectUI(_spriteDict[cardPic1.BattleCutInRes], card1.CharacterName, cardID1, 
                _spriteDict[cardPic2.BattleCutInRes], card2.CharacterName, cardID2,
                _spriteDict[cardPic3.BattleCutInRes], card3.CharacterName, cardID3);
        }
        
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }
        
        // 是否需要加载动态资源
        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        // 保存UI Ctrl的字段
        protected CardSelectUIController _cardSelectCtrl
        {
            get { return _uiCtrl as CardSelectUIController; }
            set { _uiCtrl = value;  }
        }
        
        /// <summary>
        /// The view's card index goes straight into the request. On stop, input is unblocked first.
        /// Success stops this UI and starts MainSceneUITask. A relogin failure shows the relogin
        /// tip. Any other failure shows the general failure tip, whether or not a reply arrived.
        /// </summary>
        public void OnCardSelectConfirm(int cardIdx)
        {
            var task = new CardSelectReqNetTask(cardIdx);
            task.onStop += (Quaterex.ProjectM.Core.Task task1) =>
            {
                UnblockUIInput();
                var task2 = task1 as CardSelectReqNetTask;

                if (task2.isSuccess)
                {
                    Stop();
                    UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
                }
                else
                {
                    if (task2.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else
                    {
                        if (task2.Msg == null)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                        }
                    }
                }
            };
            // Start is called only after the onStop handler is attached, so the handler is in
            // place before any reply.
            task.Start();
        }
    }
}
